using UnityEngine;

[AddComponentMenu("Noise/Transform Position")]
public class NoiseMove : MonoBehaviour {
    public Vector3 moveSize = Vector3.one;

    private Vector3 basePosition;

    // Use this for initialization
    void Start () {
        // Captured once so each frame's offset starts from this pose instead of accumulating.
        basePosition = transform.localPosition;
    }
    
    // Update is called once per frame
    void Update () {
        Vector3 offset = new Vector3(0.5f, 0.5f, 0.5f);
        // A moveSize of (2,4,0) gives an offset of (1,2,0).
        offset = Vector3.Scale(moveSize, offset);
        transform.localPosition = offset + basePosition;
    }
}
