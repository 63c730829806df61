using UnityEngine;
using Assets.Script;

public class DebugScript : MonoBehaviour
{

    public GameObject effect_;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // 1 is the right mouse button. Each press spawns another copy at the prefab's own
        // position.
        if (Input.GetMouseButtonDown(1))
        {
            Instantiate(effect_);
        }
    }

    public void EffectDebugButton()
    {

    }
}
