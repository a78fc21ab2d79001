/*
 * A destructible object. Each ApplyDamage spawns a blow particle at body_center and subtracts from
 * hp. When hp reaches zero or below, it spawns the optional object prefab, sends SetEvent 1 to the
 * Player-tagged object and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class Event_Object : MonoBehaviour
{

    public bool event_flag;

    public float hp = 10.0f;
    public GameObject @object;

    public ParticleEmitter particle_blow;
    public Transform body_center;

    private Collider target;

    bool death_flag;
    // Use this for initialization
    public virtual void Start()
    {
        death_flag = false;
    }

    public virtual void ApplyDamage( float damage )
    {
        if (death_flag)
            return;

        Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);
        hp -= damage;
        // death_flag blocks further hits in the same frame, because Destroy takes effect only at
        // the end of the frame.
        if( hp <= 0 )
        {
            death_flag = true;
            if( @object )
                Instantiate(@object,transform.position,transform.rotation);
            GameObject obj = GameObject.FindWithTag("Player");
            obj.gameObject.SendMessage("SetEvent", 1);

            Destroy(gameObject);
        }
    }
}
