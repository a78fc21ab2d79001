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
        Vector3 offset = new Vector3(Random.value, Random.value, Random.value);
        // A moveSize of (2,4,0) gives a new offset each frame between (0,0,0) and (2,4,0).
        offset = Vector3.Scale(moveSize, offset);
        transform.localPosition = offset + basePosition;
    }
}
