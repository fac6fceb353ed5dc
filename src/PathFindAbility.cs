using UnityEngine;

/// <summary>
/// Leads the animal to target along a straight line on the ground plane, recomputed each frame.
/// </summary>
public class PathFindAbility : Ability
{
	[Header("Path find")]
	public Transform target;
	public float stopDistance = 2f;

	/// <summary>
	/// World-space direction (unit length, level) towards the target; zero when there is no
	/// target or it is reached.
	/// </summary>
	[HideInInspector]
	public Vector3 moveDirection;

	public bool TargetReached { get; private set; }

	void Update()
	{
		if (target == null)
		{
			TargetReached = false;
			moveDirection = Vector3.zero;
			return;
		}
		Vector3 toTarget = (target.position - animal.transform.position).XZ();
		TargetReached = toTarget.magnitude <= stopDistance;
		moveDirection = TargetReached ? Vector3.zero : toTarget.normalized;
	}
}
