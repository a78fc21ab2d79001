/*
 * Shakes the camera for shake_time seconds. ShakeCamera turns off the CameraPivot follow and sets
 * FatHeroController.key_flag, Update jitters the position each frame until the deadline, and
 * EndShakeCamera removes the summed jitter, turns following back on, sends SetstompFlag false to
 * FatBoss and clears key_flag.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraEffect : MonoBehaviour
{
	private float shake_time = 1.0f;

	private bool shake_flag;

	private float next_shake_time = 1.0f;

	private float x_;

	private float y_;

	/// <summary>
	/// Running sum of all jitter applied, so EndShakeCamera can put the camera back exactly where
	/// the shake started.
	/// </summary>
	private float x_tot;

	private float y_tot;

	public virtual void Start()
	{
	}

	public virtual void ShakeCamera()
	{
		// A call during a shake is ignored, so the deadline is not pushed back and the totals are
		// not reset midway.
		if (shake_flag)
		{
			return;
		}
		shake_flag = true;
		next_shake_time = Time.time + shake_time;
		FollowTransform follow = (FollowTransform)GameObject.Find("CameraPivot").GetComponent(typeof(FollowTransform));
		follow.enabled = false;
		FatHeroController.key_flag = true;
		x_tot = 0f;
		y_tot = 0f;
	}

	public virtual void Update()
	{
		if (!shake_flag)
		{
			return;
		}
		if (Time.time < next_shake_time)
		{
			// The integer Range excludes its max, so each offset runs from -0.010 to 0.009 in
			// steps of 0.001; a roll of 7 gives 0.007.
			x_ = UnityEngine.Random.Range(-10, 10) * 0.001f;
			y_ = UnityEngine.Random.Range(-10, 10) * 0.001f;
			x_tot += x_;
			y_tot += y_;
			float newX = transform.position.x + x_;
			Vector3 position = transform.position;
			position.x = newX;
			transform.position = position;
			float newY = transform.position.y + y_;
			position = transform.position;
			position.y = newY;
			transform.position = position;
		}
		else
		{
			EndShakeCamera();
		}
	}

	public virtual void EndShakeCamera()
	{
		shake_flag = false;
		float newX = transform.position.x - x_tot;
		Vector3 position = transform.position;
		position.x = newX;
		transform.position = position;
		float newY = transform.position.y - y_tot;
		position = transform.position;
		position.y = newY;
		transform.position = position;
		FollowTransform follow = (FollowTransform)GameObject.Find("CameraPivot").GetComponent(typeof(FollowTransform));
		follow.enabled = true;
		GameObject.Find("FatBoss").SendMessage("SetstompFlag", false);
		FatHeroController.key_flag = false;
	}

	public virtual void Main()
	{
	}
}
