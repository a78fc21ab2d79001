// Stand-in for the standard FollowTransform script that the game uses but does not hold: while
// enabled, it keeps its transform on the target's position each frame.
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;

	void LateUpdate()
	{
		if (targetTransform) transform.position = targetTransform.position;
	}
}
