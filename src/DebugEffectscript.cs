using UnityEngine;
using Assets.Script;

public class DebugEffectscript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
