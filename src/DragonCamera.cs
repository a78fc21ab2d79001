/*
 * On start, moves this object to the position and rotation of position_[0], so the array needs at
 * least one entry.
 */
using System;
using UnityEngine;

[Serializable]
public class DragonCamera : MonoBehaviour
{
	public Transform[] position_;

	public virtual void Start()
	{
		((Component) this).transform.position = position_[0].position;
		((Component) this).transform.rotation = position_[0].rotation;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
