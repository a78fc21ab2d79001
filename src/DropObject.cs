using UnityEngine;

[System.Serializable]
public class DropObject : MonoBehaviour
{

    public float target_distance;
    public Transform target_;

    private float dist;

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

        dist = Vector3.Distance(target_.position, transform.position);

        // Gravity turns on once the target comes within target_distance and is never turned off.
        if (dist <= target_distance)
            this.gameObject.rigidbody.useGravity = true;

    }
}
