/*
 * Spawns the prefabs in enemy at this object's position in array order, waiting 30 seconds after
 * each, and sends every new instance SetLevel and a SetwatchDistance of 30.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Create_Monster_LevelUp_Zone : MonoBehaviour
{
	public GameObject[] enemy;

	public virtual void Start()
	{
		StartCoroutine_Auto(Create());
	}

	public virtual System.Collections.IEnumerator Create()
	{
		checked
		{
			for (int i = 0; i < Extensions.get_length((Array) enemy); i++)
			{
				GameObject gameObject = (GameObject) Instantiate(enemy[i], ((Component) this).transform.position, ((Component) this).transform.rotation);
				// A saved LEVEL of 3 gives SetLevel 4, and a missing key reads as 0, giving 1.
				int num = PlayerPrefs.GetInt("LEVEL");
				GameObject gameObject2 = gameObject;
				gameObject2.SendMessage("SetLevel", num + 1);
				GameObject gameObject3 = gameObject;
				gameObject3.SendMessage("SetwatchDistance", 30);
				yield return new WaitForSeconds(30f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
