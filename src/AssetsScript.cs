// The scripts' folder namespace (Unity's Assets/Script), named by their using directives.
namespace Assets.Script
{
}
