/*
 * Plays Open whenever a Player-tagged collider enters and Close when it leaves. Only the first
 * entry hands out the item: it shows the optional item prefab and sets the hero's drink flag for
 * 2.5 seconds, with the item sound at the 1-second mark. It then sets the hero's master HP to 1000
 * and removes the prefab.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ItemChest : MonoBehaviour
{
	public GameObject item;

	public Transform item_position;

	private bool item_flag;

	private GameObject item_instance;

	private FatHeroController fatHeroController;

	public AudioClip sound_item;

	public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Animation) ((Component) this).gameObject.GetComponent(typeof(Animation))).Play("Open");
			// item_flag is never cleared, so later visits only replay the animations.
			if (item_flag)
			{
				yield break;
			}
			item_flag = true;
			if ((bool) item)
			{
				item_instance = (GameObject) Instantiate(item, ((Component) item_position).transform.position, ((Component) item_position).transform.rotation);
			}
			fatHeroController = (FatHeroController) ((Component) other).gameObject.GetComponent(typeof(FatHeroController));
			fatHeroController.SetDrinkFlag(true);
			yield return new WaitForSeconds(1f);
			if ((bool) sound_item)
			{
				((Component) this).audio.PlayOneShot(sound_item);
			}
			yield return new WaitForSeconds(1.5f);
			fatHeroController.SetDrinkFlag(false);
			fatHeroController.SetMaster_HP(1000f);
			if ((bool) item)
			{
				Destroy(item_instance);
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Animation) ((Component) this).gameObject.GetComponent(typeof(Animation))).Play("Close");
		}
	}

	public virtual void Main()
	{
	}
}
