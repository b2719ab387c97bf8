/*
 * Pushes rigidbodies that a CharacterController walks into. When pushing is enabled, each hit is
 * checked for a rigidbody, the kinematic flag, its layer and downward motion before a horizontal
 * impulse is applied.
 */
using UnityEngine;

public class BasicRigidBodyPush : MonoBehaviour
{
    public LayerMask pushLayers;
    public bool canPush;
    [Range(0.5f, 5f)] public float strength = 1.1f;

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (canPush) PushRigidBodies(hit);
    }
    private void PushRigidBodies(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body == null || body.isKinematic) return;

        // Turns the layer index into a single-bit mask so it can be tested against pushLayers;
        // layer 3 gives 1 << 3 = 8.
        var bodyLayerMask = 1 << body.gameObject.layer;

        if ((bodyLayerMask & pushLayers.value) == 0)
        {
            return;
        }

        // Hits while moving mostly downward (y below -0.3), such as landing on the body, apply no
        // push.
        if (hit.moveDirection.y < -0.3f)
        {
            return;
        }

        // Vertical motion is dropped so the push stays horizontal, and the impulse scales with
        // strength.
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
        body.AddForce(pushDir * strength, ForceMode.Impulse);
    }
}
