/*
 * Tilts the object about its forward axis while exactly one movement key is held, reading
 * PlayerMovementModel's static key flags. When both keys or neither are held, it eases the object
 * back to no rotation.
 */
using UnityEngine;

public class PlayerTiltModel : MonoBehaviour {

    private Transform _transform;

    /// <summary>
    /// Degrees of tilt per second; left key tilts positive, right key negative.
    /// </summary>
    public float tiltAmount = 100f;
    public float recoverySpeed = 2f;

	void Start ()
    {
        _transform = transform;
	}
	
	void LateUpdate ()
    {
        // Holding both keys counts the same as holding none.
        if (PlayerMovementModel.leftKeyPressed && PlayerMovementModel.rightKeyPressed)
        {
            RotateBackToInitialPosition();
        }
        else if (PlayerMovementModel.leftKeyPressed)
        {
            _transform.Rotate((_transform.forward) * tiltAmount * Time.deltaTime);
        }
        else if (PlayerMovementModel.rightKeyPressed)
        {
            _transform.Rotate((_transform.forward) * -tiltAmount * Time.deltaTime);
        }
        else
        {
            RotateBackToInitialPosition();
        }
	}

    private void RotateBackToInitialPosition()
    {
        // t = deltaTime * recoverySpeed closes a fixed share of the remaining angle each frame,
        // about 3.3% at recoverySpeed 2 and 60 fps, so it eases out and only approaches identity.
        _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.identity, Time.deltaTime * recoverySpeed);
    }
}
