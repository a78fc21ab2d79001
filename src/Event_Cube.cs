/*
 * When a Player-tagged collider enters this trigger, sends it Setdragon_ground_only_flag with
 * false.
 */
using UnityEngine;

[System.Serializable]
public class Event_Cube : MonoBehaviour
{

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.SendMessage("Setdragon_ground_only_flag", false);
        }
    }
}
