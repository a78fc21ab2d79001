/*
 * Moves an object back and forth along its local forward axis between world heights 0 and -1, and
 * sends ApplyDamage with its damage value to any Player-tagged collider entering its trigger.
 */
using UnityEngine;

[System.Serializable]
public class DrillStone : MonoBehaviour
{
    public float damage = 100;

    private bool direction = false;

    // Update is called once per frame
    public virtual void Update()
    {
        // object move up or down ;;
        if (!direction)
            this.transform.Translate(Vector3.forward * Time.deltaTime * -Random.value);
        else
            this.transform.Translate(Vector3.forward * Time.deltaTime * 2);

        // Direction flips only at the bounds: at y 0 it switches to the leg with a random speed of
        // up to 1 per second, and at -1 to the steady leg of 2 units per second.
        if (this.transform.position.y >= 0)
            direction = false;
        else if (this.transform.position.y <= -1.0f)
            direction = true;


    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.SendMessage("ApplyDamage", damage);
        }
    }

    public virtual void ApplyDamage(float damage)
    {
    }
}
