/*
 * Makes a moving animal float at a water surface. While the MoveAbility is active, each Act casts
 * down for a collider on layerMask. If it hits the Water layer and the animal is within amplitude
 * of the surface, Act slows movement by speedMultiplier, stops ground alignment, and eases the
 * rotation and vertical speed. Leaving range or hitting non-water undoes these changes, and
 * activated makes each change and undo happen once.
 */
using UnityEngine;

public class WaterSurfAbility : PassiveAbility
{
    public float speedMultiplier = 0.3f;
    public float amplitude = 1f;
    public float yGap = 1;
    public LayerMask layerMask;

    private int waterLayer;
    private float time;
    private MoveAbility move;
    private bool rotateToGround;
    private bool activated;

    public override void AbilityStart()
    {
        base.AbilityStart();
        waterLayer = LayerMask.NameToLayer("Water");
        move = GetAbility<MoveAbility>();
        if (move != null)
        {
            // The original setting is kept so that leaving the water can restore it.
            rotateToGround = move.rotateToGround;
        }
        else
        {
            AddDeactivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        
        if(move.active == false)
            return;

        // The ray starts 5 units above and reaches 5 below, and it includes triggers so water
        // volumes set as triggers count.
        if (Physics.Raycast(transform.position + Vector3.up*5, Vector3.down, out var hit, 10, layerMask, QueryTriggerInteraction.Collide))
        {
            if (hit.collider.gameObject.layer == waterLayer)
            {
                // Height above the surface after yGap; for example, an animal at 3.5 with yGap 1
                // and water at 2 gives 0.5, which is under the default amplitude of 1.
                float y = (animal.transform.position.y - yGap - hit.point.y);
                if (y < amplitude)
                {
                    if (!activated)
                    {
                        move.rotateToGround = false;
                        move.speedMultiplyer *= speedMultiplier;
                        activated = true;
                    }

                    Vector3 euler = animal.transform.eulerAngles;
                    // Pitch above 180 is mapped to a negative angle so the lerp goes the short
                    // way; for example, 350 becomes -10.
                    if (euler.x > 180)
                    {
                        euler.x -= 360;
                    }
                    animal.transform.rotation = Quaternion.Euler(Vector3.Lerp(euler, animal.transform.eulerAngles.YZ(), refreshTime));

                    // Target vertical speed: y 0.5 with amplitude 1 gives -0.5 (sink), and y -0.5
                    // gives 0.5 (rise). The lerp rate swings between 2.0 and 2.6 × refreshTime
                    // over time.
                    float desiredY = -y / amplitude;
                    animal.rb.velocity = animal.rb.velocity.XZ(Mathf.Lerp(animal.rb.velocity.y, desiredY, refreshTime * (Mathf.Sin(Time.time)*0.3f+2.3f)));
                }
                else if (activated)
                {
                    move.rotateToGround = rotateToGround;
                    move.speedMultiplyer /= speedMultiplier;
                    activated = false;
                }
            }
            else if (activated)
            {
                move.rotateToGround = rotateToGround;
                move.speedMultiplyer /= speedMultiplier;
                activated = false;
            }
        }
    }
}
