using UnityEngine;

/// <summary>
/// Background light that grows in after 2 s and spins 1 degree per frame about z.
/// </summary>
public class ReleaseMoyashiLight : MonoBehaviour {
    private float angle = 1f;

    // Use this for initialization
    void Start()
    {
        transform.localScale = new Vector3(0, 0, 0);

        // z scale goes to 1 while x and y reach 1.3, keeping the flat light at depth 1.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1, "time", 1f, "delay", 2.0f));
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 1), angle);
    }
}
