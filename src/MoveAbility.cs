/*
 * Moves an animal by rigidbody velocity and keeps it aligned to the ground. PassiveAbility's
 * refresh loop calls Act, which limits moveDirection, sets velocity and yaw in Move, and drives
 * the animator, which also banks the model in RotateModel. FixedUpdate tilts the body toward the
 * surface below, and Update scales the move sound by speed.
 */
using UnityEngine;

public class MoveAbility : PassiveAbility
{
	[Header("Move")]
	public float moveSpeed = 1f;
	public float speedMultiplyer = 1f;
	public float rotateSpeed = 90f;
	public Vector3 moveDirection;
	public bool rotateToGround;
	public LayerMask layerMask;
	public bool rotateZ;
	public float zRotateAngle = 30f;
	public float zRotateOffset = 2f;
	public bool rotationSlowsAnimation;
	public float maxMoveBackSpeed = 0.3f;
	public float maxUpCoefficient = 0.6f;
	public AudioClip moveSound;
	public AudioSource moveSoundSource;
	private Vector3 lastPosition;
	protected Vector3 totalVelocity;
	private float velocity;
	private bool moveSoundPlaying;

	protected virtual void FixedUpdate()
	{
		if(this.rotateToGround)
		{
			RaycastHit hit;

			// Casts 10 units along the body's own down from a point 0.2 above it; if that misses,
			// a 100-unit cast straight down in world space is tried.
			Ray r = new Ray(this.animal.transform.position + this.animal.transform.up * .2f, -this.animal.transform.up);
			if(Physics.Raycast(r, out hit, 10, this.layerMask.value, QueryTriggerInteraction.Ignore))
			{
				Vector3 normal = Vector3.Lerp(animal.transform.up, hit.normal, Time.deltaTime * 8f);
				Vector3 forward = Vector3.Lerp(this.animal.transform.forward,
					Vector3.Cross(this.animal.transform.right, hit.normal), Time.deltaTime * 8f);
				if(forward.y > maxUpCoefficient) forward.y = maxUpCoefficient;
				if(forward.y < -maxUpCoefficient) forward.y = -maxUpCoefficient;
				this.animal.transform.LookAt(this.animal.transform.position + forward, normal);
				this.animal.transform.eulerAngles = this.animal.transform.eulerAngles.XY();
			}
			else
			{
				r.direction = Vector3.down;
				if(Physics.Raycast(r, out hit, 100, this.layerMask.value, QueryTriggerInteraction.Ignore))
				{
					Vector3 normal = Vector3.Lerp(animal.transform.up, hit.normal, Time.deltaTime * 8f);
					Vector3 forward = Vector3.Lerp(this.animal.transform.forward,
						Vector3.Cross(this.animal.transform.right, hit.normal), Time.deltaTime * 8f);
					if(forward.y > maxUpCoefficient) forward.y = maxUpCoefficient;
					this.animal.transform.LookAt(this.animal.transform.position + forward, normal);
					this.animal.transform.eulerAngles = this.animal.transform.eulerAngles.XY();
				}
			}
		}
	}

	protected virtual void Update()
	{
		if(moveSoundSource != null)
		{
			// refreshTime is the last step length set by PassiveAbility; AudioSource caps volume
			// at 1, so 0.05 units in 0.02 s (2.5) plays at full volume.
			velocity = (Vector3.Distance(this.lastPosition, this.animal.transform.position)) / refreshTime;
			moveSoundSource.volume = velocity;
		}
		this.lastPosition = this.animal.transform.position;
	}

	public override void Act()
	{
		base.Act();
		// Backing up is slowed before normalizing: z of -1 becomes -0.3, and (1, 0, 1) is scaled
		// down to length 1.
		if(moveDirection.z < 0) moveDirection.z = moveDirection.z * this.maxMoveBackSpeed;

		if(moveDirection.magnitude > 1f) moveDirection.Normalize();

		this.Move();

		this.UpdateAnimator();
	}

	protected virtual void UpdateAnimator()
	{
		// The 0.3 bonus for hard turns is taken off before blending and added back after, so the
		// slow blend works on the straight-ahead value.
		float move = Mathf.Lerp(animal.animator.GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z * speedMultiplyer, Time.deltaTime * 0.42f);
		animal.animator.SetFloat("moveForward", move + (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0));
		animal.animator.SetFloat("rotate", moveDirection.x);
		RotateModel(move);
	}

	protected virtual void Move()
	{
		float moveSpeedCoeff = 1f;
		Vector3 fwd = animal.transform.forward;

		// Climbing slows with tilt: a body tilted 30 degrees from up moves at 1 - 30/90, about
		// 0.67 of full speed.
		if(fwd.y > 0) moveSpeedCoeff = 1 - Vector3.Angle(Vector3.up, animal.transform.up) / 90f;

		this.totalVelocity = this.animal.transform.forward.XZ().normalized * moveDirection.z * moveSpeed *
			this.speedMultiplyer * moveSpeedCoeff;

		this.animal.rb.velocity = this.totalVelocity + this.animal.rb.velocity.Y();
		// Yaw is degrees per second scaled by the step, so x of 1 with rotateSpeed 90 turns 90
		// degrees each second.
		this.animal.transform.eulerAngles += Vector3.up * moveDirection.x * rotateSpeed * refreshTime;
	}

	private void RotateModel(float forward)
	{
		if(forward > 0 && this.rotateZ)
		{
			Transform model = animal.animator.transform;
			float angle = -zRotateAngle * forward * moveDirection.x;
			Vector3 rot = model.eulerAngles;
			// Euler z lies in 0 to 360, so the target is shifted by 360 when the current roll is
			// past 180, letting the blend take the short way.
			if(rot.z > 180)
			{
				angle += 360;
			}
			model.eulerAngles = Vector3.Lerp(model.eulerAngles, model.eulerAngles.XY(angle), Time.deltaTime * 4);
			float z = model.eulerAngles.z;
			if(z > 180)
				z -= 360;
			// The roll, mapped back to -180..180, becomes a proportional side offset: 30 degrees
			// of roll with the defaults gives 2 units.
			z *= this.zRotateOffset / this.zRotateAngle;

			model.localPosition = model.localPosition.YZ(z);
		}
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		animal.animator.SetInteger("moveType", 0);
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		Transform animatorTransform = animal.animator.transform;
		animatorTransform.localRotation = Quaternion.identity;
		animatorTransform.localPosition = Vector3.zero;
	}
}
