/*
 * Lets an animal crawl over walls and ceilings, with the rigidbody's gravity off while the ability
 * is active. Move sets the velocity along the animal's forward axis and drains Endurance. It then
 * turns the animal toward a surface found by rays ahead, below or in a sideways fan, and adds a
 * pull along the animal's own down axis. AbilityStart registers the ability with
 * animal.collisionCheckers. FallOff starts a coroutine that drops the animal under gravity until
 * AnimalOnCollisionStay ends the fall.
 */
using System.Collections;
using UnityEngine;

public class WallMoveAbility : MoveAbility
{
    public float raycastLength = 1;
    public float animalRadius = 0.01f;
    public LayerMask raycastMask;
    public float enduranceDecrease = 1;
    public GameObject buttonFall;
    public float fallOffButtonShowAngle = 45;
    private bool falling;
    private Coroutine fallCoroutine;
    private Endurance endurance;
    
    public override void AbilityStart()
    {
        base.AbilityStart();
        endurance = GetAbility<Endurance>();
        animal.collisionCheckers.Add(this);
    }
    
    /// <summary>
    /// Left empty so the base class's physics-step and per-frame bodies do not run for this
    /// ability.
    /// </summary>
    protected override void FixedUpdate()
    {
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        // Gravity is off while active, so the pull added in Move is what holds the animal to the
        // surface.
        animal.rb.useGravity = !active;
    }

    protected override void Update()
    {
    }

    protected override void Move()
    {
        totalVelocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;

        // While falling, steering, endurance drain and velocity are skipped, which leaves the
        // rigidbody to gravity.
        if (falling) return;

        if (endurance != null)
        {
            // Drains enduranceDecrease × refreshTime per call; for example, 1 × 0.1 takes 0.1 per
            // step.
            endurance.Value -= enduranceDecrease * refreshTime;
        }

        Ray downRay = new Ray(transform.position, transform.up * -1);
        bool surfaceBelow = Physics.Raycast(downRay, out RaycastHit belowHit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);
        Vector3 forwardUsed = transform.forward * (moveDirection.z >= 0 ? 1 : -1);
        Ray forwardRay = new Ray(transform.position, forwardUsed);
        bool surfaceAhead = Physics.Raycast(forwardRay, out RaycastHit aheadHit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);
        // A surface ahead wins over the one below; if there is neither, the side search looks for
        // one.
        if (surfaceAhead)
        {
            LerpRotate(aheadHit);
        }
        else if (surfaceBelow)
        {
            LerpRotate(belowHit);
        }
        else
        {
            SideRaycasts(moveDirection.z >= 0 ? 1 : -1);
        }

        animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

        // One unit of the animal's up axis is subtracted so it is pushed into the surface it
        // clings to.
        totalVelocity -= animal.transform.up;

        animal.rb.velocity = totalVelocity;
    }

    /// <summary>
    /// The ray length starts at raycastLength and grows by 4 × animalRadius while under 1. At each
    /// length, the ray turns in 0.2 steps from straight down toward pointing opposite the movement.
    /// For example, direction 1 at i 0.6 aims 0.6 down plus 0.4 back before normalizing. A
    /// raycastLength of 1 or more skips the sweep.
    /// </summary>
    private void SideRaycasts(float direction)
    {
        RaycastHit raycastHit = new RaycastHit();
        Ray downRay = new Ray(transform.position, transform.up * -1);
        float length = raycastLength;
        while (length < 1 && raycastHit.collider == null)
        {
            for (float i = 1; !Physics.Raycast(downRay, out raycastHit, length, raycastMask, QueryTriggerInteraction.Ignore) && i >= 0; i -= 0.2f)
            {
                Debug.DrawRay(downRay.origin, downRay.direction);
                downRay.direction = transform.up * -i + transform.forward * (-direction * (1 - i));
            }

            length += animalRadius * 4;
        }

        if (raycastHit.collider != null)
        {
            LerpRotate(raycastHit);
        }
        else if(Physics.SphereCast(downRay, 100, out raycastHit, 100, raycastMask))
        {
            LerpRotate(raycastHit);
        }
    }

    /// <summary>
    /// Eases up toward the hit normal at 8 × deltaTime and forward toward the tangent right ×
    /// normal at 12 × deltaTime. It then shows the fall button when the normal tilts more than
    /// fallOffButtonShowAngle from world up, such as a vertical wall at 90° with the default 45.
    /// </summary>
    private void LerpRotate(RaycastHit raycastHit)
    {
        Vector3 newUp = Vector3.Lerp(animal.transform.up, raycastHit.normal, Time.deltaTime * 8);
        Vector3 lerpForward = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, raycastHit.normal), Time.deltaTime * 12);
        animal.transform.LookAt(animal.transform.position + lerpForward, newUp);

        if (buttonFall != null)
        {
            float angle = Vector3.Angle(raycastHit.normal, Vector3.up);
            if (angle > fallOffButtonShowAngle)
            {
                buttonFall.SetActive(true);
            }
            else
            {
                buttonFall.SetActive(false);
            }
        }
    }

    public void FallOff()
    {
        if (!falling)
        {
            fallCoroutine = StartCoroutine(FallCoroutine());
        }
    }

    /// <summary>
    /// Any reported collision ends a fall; gravity is switched off here because stopping the
    /// coroutine skips its last line.
    /// </summary>
    public override void AnimalOnCollisionStay(Collision col)
    {
        falling = false;
        
        if(fallCoroutine != null)
            StopCoroutine(fallCoroutine);
        
        animal.rb.useGravity = false;
    }

    IEnumerator FallCoroutine()
    {
        buttonFall.SetActive(false);
        falling = true;
        // Lifts the animal 0.1 units along its own up axis before gravity is enabled.
        animal.transform.Translate(Vector3.up * 0.1f);
        animal.transform.eulerAngles = animal.transform.eulerAngles.Y();
        animal.rb.useGravity = true;
        while (falling)
        {
            animal.transform.eulerAngles = animal.transform.eulerAngles.YZ();
            yield return 0;
        }
        animal.rb.useGravity = false;
    }
}
