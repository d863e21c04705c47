/*
 * Moves and turns a player from its controller's sticks in physics steps. The left stick pushes
 * the Rigidbody with an impulse, reduced by SlowPercent. The body turns smoothly toward the
 * right-stick aim. It falls back to the movement direction, and keeps its last rotation when both
 * sticks are idle.
 */
using Core.Input;
using System;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(Rigidbody))]
public class Movement : MonoBehaviour
{
    [SerializeField]
    private float speed = 0.5f;
    [SerializeField]
    private float rotationSpeed = 10f;
    public int controllerId = 1;
    public float SlowPercent { get; set; }
    private Rigidbody rigidBody;
    private Quaternion previousRotation;

    private void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        previousRotation = transform.rotation;
    }

    private void FixedUpdate()
    {
        // Normalizing makes any stick tilt, partial or diagonal, give the same full strength.
        var movementInput = new Vector3(
                InputMapper.GetAxis(ControllerAxis.LeftHorizontal, controllerId),
                0,
                InputMapper.GetAxis(ControllerAxis.LeftVertical, controllerId)).normalized;
        
        // Example: speed 0.5 with SlowPercent 20 gives 0.5 - 0.1 = 0.4.
        var speed = this.speed - this.speed*(SlowPercent/100);

        rigidBody.AddForce(movementInput * speed, ForceMode.Impulse);

        Vector3 targetLook;
        if (TryGetAxisAim(controllerId, out var aim))
        {
            targetLook = aim;
        }
        else
        {
            targetLook = movementInput;
        }

        targetLook.Normalize();
        var targetRot = targetLook.sqrMagnitude > 0 ? Quaternion.LookRotation(targetLook, Vector3.up) : previousRotation;
        // Lerps from the stored previousRotation rather than transform.rotation, so a rotation
        // applied elsewhere is overwritten. With rotationSpeed 10 and a 0.02 s step, it closes 20%
        // of the gap each step.
        previousRotation = transform.rotation = Quaternion.Lerp(previousRotation, targetRot, rotationSpeed * Time.fixedDeltaTime);
    }
    
    public static bool TryGetAxisAim(int controllerId, out Vector3 aim)
    {
        var aimX = InputMapper.GetAxis(ControllerAxis.RightHorizontal, controllerId);
        var aimZ = InputMapper.GetAxis(ControllerAxis.RightVertical, controllerId);
        aim = new Vector3(aimX, 0, aimZ).normalized;
        // True when either right-stick axis is nonzero; aim then has length 1, otherwise it is
        // zero.
        return Mathf.Abs(aimX) > 0 || Mathf.Abs(aimZ) > 0;
    }

    private void OnDrawGizmos()
    {
        var position = transform.position;

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(position, position + transform.forward * 2);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(position, position + InputMapper.GetAxis(ControllerAxis.RightHorizontal, controllerId) * 2 * Vector3.right);
        Gizmos.color = Color.green;
        Gizmos.DrawLine(position, position + InputMapper.GetAxis(ControllerAxis.RightVertical, controllerId) * 2 * Vector3.forward);
    }
}
