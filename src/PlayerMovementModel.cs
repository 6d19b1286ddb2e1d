/*
 * Moves the player cube around the four inner surfaces of a rectangular level, with the current
 * surface kept in GameManager.currentPlane. Start launches three coroutines that run every frame.
 * Move copies the velocity vector into the transform position, InterpolateInertia ramps inertia
 * back toward 1, and ApplyGravity pulls velocity toward the current surface. Callers send lateral
 * input through TranslateLaterally and key state through SetKeyPressed. The static key flags then
 * decide, in OnTriggerStay, whether touching a corner trigger turns the cube 90 degrees onto the
 * next surface, while LateUpdate pulls back anything that left the bounds.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovementModel : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive the player transform and its RotationReference child; the event is
    /// raised only through ActivateTriggerOnSpawn.
    /// </summary>
    public delegate void OnSpawnHandler(Transform _t, Transform _rotationReference);
    public static event OnSpawnHandler TriggerOnSpawn;

    public Transform meshTransform;

    public float translateSpeed;
    public float basicSpeed;
    public float superSpeed;
    public float ultraSpeed;

    public float speedClamp;
    public float basicSpeedClamp;
    public float superSpeedClamp;
    public float ultraSpeedClamp;
    public float gravityMagnitude;

    /// <summary>
    /// Holds a position rather than a rate: Move copies it into transform.position every frame, so
    /// adding 0.1 here moves the cube 0.1 units, and zeroing it puts the cube at the world origin.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private Transform _transform;
    /// <summary>
    /// Child found by the name "RotationReference"; plane changes turn it about z, by 90 degrees at
    /// a corner and by 180 on a full flip.
    /// </summary>
    private Transform _rotationReference;

    /// <summary>
    /// Scales each lateral step; set to 0 by TranslateLaterally(0), then climbed back to 1 by
    /// InterpolateInertia.
    /// </summary>
    private float inertia;

    /// <summary>
    /// Static so PlayerTiltModel can read them without a reference; written through SetKeyPressed
    /// and cleared in SetInitialState.
    /// </summary>
    public static bool leftKeyPressed = false;
    public static bool rightKeyPressed = false;

    private void OnEnable()
    {
        SubscribeToEvents();
        // Runs on every enable, so re-enabling through PlayerStateManager resets the plane to
        // ground and clears both key flags.
        SetInitialState();
    }

    private void OnDisable()
    {
        UnsubscribeToEvents();
        // Copies the cube's rotation into the reference child; this relies on _transform having
        // been cached by SetInitialState in OnEnable.
        _rotationReference.rotation = _transform.rotation;
    }

    private void OnDestroy()
    {
        // Removing a handler that is not subscribed does nothing in C#, so unsubscribing in both
        // OnDisable and OnDestroy is harmless.
        UnsubscribeToEvents();
    }

    private void SubscribeToEvents()
    {
        PlayerBlockInteractionModel.TriggerOnDeath += ResetPosition;
    }

    private void UnsubscribeToEvents()
    {
        PlayerBlockInteractionModel.TriggerOnDeath -= ResetPosition;
    }

    void Start()
    {
        SetInitialState();
        // Started by name, each loops forever and yields null, so it runs once per frame until
        // stopped by the same string or the object goes away.
        StartCoroutine("Move");
        StartCoroutine("InterpolateInertia");
        StartCoroutine("ApplyGravity");
    }

    private void SetInitialState()
    {
        _transform = transform;
        _rotationReference = _transform.FindChild("RotationReference");
        GameManager.currentPlane = VelociboxPlane.ground;
        leftKeyPressed = rightKeyPressed = false;

        // A target frame rate above 30 uses the inspector values as they are. Any lower target,
        // including -1 when none is set, scales them: basic and ultra speeds by 1.75 and clamps by
        // 2, super by 1.5 for both. Example: basicSpeed 4 becomes 7. A difficulty matching no case
        // keeps the previous values.
        if (Application.targetFrameRate > 30)
        {
            switch (GameManager.Instance.difficulty)
            {
                case Difficulty.basic: translateSpeed = basicSpeed; break;
                case Difficulty.super: translateSpeed = superSpeed; break;
                case Difficulty.ultra: translateSpeed = ultraSpeed; break;
            }


            switch (GameManager.Instance.difficulty)
            {
                case Difficulty.basic: speedClamp = basicSpeedClamp;break;
                case Difficulty.super: speedClamp = superSpeedClamp; break;
                case Difficulty.ultra: speedClamp = ultraSpeedClamp; break;
            }
        }
        else
        {
            switch (GameManager.Instance.difficulty)
            {
                case Difficulty.basic: translateSpeed = basicSpeed * 1.75f; break;
                case Difficulty.super: translateSpeed = superSpeed * 1.5f; break;
                case Difficulty.ultra: translateSpeed = ultraSpeed * 1.75f; break;
            }


            switch (GameManager.Instance.difficulty)
            {

                case Difficulty.basic: speedClamp = basicSpeedClamp * 2; break;
                case Difficulty.super: speedClamp = superSpeedClamp * 1.5f; break;
                case Difficulty.ultra: speedClamp = ultraSpeedClamp * 2; break;
            }
        }
    }

    private void ActivateTriggerOnSpawn()
    {
        TriggerOnSpawn(_transform, _rotationReference);
    }

    private void ResetPosition() {
        // Clears only velocity, so Move puts the cube at (0, 0, 0) on the next frame while plane,
        // inertia and rotation stay as they were.
        velocity = Vector3.zero;
    }

    private void LateUpdate()
    {
        SideToSideConstraints();
    }

    private IEnumerator Move()
    {
        while(true)
        {
            // Assigns rather than adds, so a direct write to transform.position elsewhere lasts
            // only until this runs again unless velocity changes too.
            _transform.position = velocity;
            yield return null;
        }
    }

    /// <summary>
    /// _direction is -1 or 1 for the two keys and 0 for release; each plane maps them to an axis
    /// and sign, so on the ceiling -1 raises x and on the left wall -1 raises y. A step is added
    /// only while the cube is inside the bound it moves toward. Example: inertia 0.5,
    /// translateSpeed 10, deltaTime 0.02 gives 0.1, cut to speedClamp when that is smaller.
    /// </summary>
    public void TranslateLaterally(int _direction)
    {
        switch (GameManager.currentPlane)
        {
            case VelociboxPlane.ground:
                if (_direction == -1) { if (_transform.position.x > -LevelManager.levelConstraints.x) { velocity.x -= Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                if (_direction == 1) { if (_transform.position.x < LevelManager.levelConstraints.x) { velocity.x += Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                break;
            case VelociboxPlane.left:
                if (_direction == -1) { if (_transform.position.y < LevelManager.levelConstraints.y) { velocity.y += Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                if (_direction == 1) { if (_transform.position.y > -LevelManager.levelConstraints.y) { velocity.y -= Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                break;
            case VelociboxPlane.right:
                if (_direction == -1) { if (_transform.position.y > -LevelManager.levelConstraints.y) { velocity.y -= Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                if (_direction == 1) { if (_transform.position.y < LevelManager.levelConstraints.y) { velocity.y += Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                break;
            case VelociboxPlane.ceiling:
                if (_direction == -1) { if (_transform.position.x < LevelManager.levelConstraints.x) { velocity.x += Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                if (_direction == 1) { if (_transform.position.x > -LevelManager.levelConstraints.x) { velocity.x -= Mathf.Clamp((inertia * translateSpeed * Time.deltaTime), -speedClamp, speedClamp); } }
                break;
        }

        // Any value other than -1, 0 or 1 changes nothing.
        if(_direction == 0)
        {
            ResetInertia();
        }
    }

    private IEnumerator InterpolateInertia()
    {
        while (true)
        {
            // Rises at 2 per second, so going from 0 back to 1 takes half a second, about 0.033
            // per frame at 60 fps.
            if (inertia < 1f) { inertia = Mathf.MoveTowards(inertia, 1, Time.deltaTime * 2); }
            else { inertia = 1; }

            yield return null;
        }
    }

    private void ResetInertia()
    {
        inertia = 0;
    }

    public void SetKeyPressed(int _direction, bool _isPressed)
    {
        // Any other direction, including 0, leaves both flags untouched.
        if (_direction == -1) { leftKeyPressed = _isPressed; }
        else if (_direction == 1) { rightKeyPressed = _isPressed; }
    }

    /// <summary>
    /// Swaps the plane for the opposite surface and turns the reference child half a turn; position
    /// is not touched, so ApplyGravity then carries the cube across toward the new surface.
    /// </summary>
    public void Flip180Degrees()
    {
        switch (GameManager.currentPlane)
        {
            case VelociboxPlane.ground:
                GameManager.currentPlane = VelociboxPlane.ceiling;
                break;
            case VelociboxPlane.ceiling:
                GameManager.currentPlane = VelociboxPlane.ground;
                break;
            case VelociboxPlane.left:
                GameManager.currentPlane = VelociboxPlane.right;
                break;
            case VelociboxPlane.right:
                GameManager.currentPlane = VelociboxPlane.left;
                break;
        }

        _rotationReference.Rotate(Vector3.forward * 180);
    }

    private void OnTriggerStay(Collider other)
    {
        // Called on each physics step while overlapping a trigger; only the four corner tags lead
        // anywhere.
        switch (other.tag)
        {
            case "TopLeftCorner": CheckAndDetermine90DegreesFlipCondition(Corner.topLeft); break;
            case "TopRightCorner": CheckAndDetermine90DegreesFlipCondition(Corner.topRight); break;
            case "BottomLeftCorner": CheckAndDetermine90DegreesFlipCondition(Corner.bottomLeft); break;
            case "BottomRightCorner": CheckAndDetermine90DegreesFlipCondition(Corner.bottomRight); break;
        }
    }

    /// <summary>
    /// A flip needs the cube on one of the corner's two surfaces with the key held that points into
    /// the corner. Afterwards the cube sits on the other surface, where the opposite key is
    /// required, so the same key held through later OnTriggerStay calls does not flip it back.
    /// Example: left wall, left key, top-left corner turns onto the ceiling by -90 degrees; on the
    /// ceiling with only left held, nothing matches.
    /// </summary>
    private void CheckAndDetermine90DegreesFlipCondition(Corner corner)
    {
        switch (corner)
        {
            case Corner.topLeft:
                if (GameManager.currentPlane == VelociboxPlane.left && leftKeyPressed) { Flip90DegreesAndSetPlane(-1, VelociboxPlane.ceiling); }
                else if(GameManager.currentPlane == VelociboxPlane.ceiling && rightKeyPressed) { Flip90DegreesAndSetPlane(1, VelociboxPlane.left); }
                break;
            case Corner.topRight:
                if (GameManager.currentPlane == VelociboxPlane.right && rightKeyPressed) { Flip90DegreesAndSetPlane(1, VelociboxPlane.ceiling); }
                else if (GameManager.currentPlane == VelociboxPlane.ceiling && leftKeyPressed) { Flip90DegreesAndSetPlane(-1, VelociboxPlane.right); }
                break;
            case Corner.bottomLeft:
                if (GameManager.currentPlane == VelociboxPlane.left && rightKeyPressed) { Flip90DegreesAndSetPlane(1, VelociboxPlane.ground); }
                else if (GameManager.currentPlane == VelociboxPlane.ground && leftKeyPressed) { Flip90DegreesAndSetPlane(-1, VelociboxPlane.left); }
                break;
            case Corner.bottomRight:
                if (GameManager.currentPlane == VelociboxPlane.right && leftKeyPressed) { Flip90DegreesAndSetPlane(-1, VelociboxPlane.ground); }
                else if (GameManager.currentPlane == VelociboxPlane.ground && rightKeyPressed) { Flip90DegreesAndSetPlane(1, VelociboxPlane.right); }
                break;
        }
    }

    private void Flip90DegreesAndSetPlane(float _direction, VelociboxPlane _newPlane)
    {
        GameManager.currentPlane = _newPlane;
        // The sign of the turn follows _direction: left-key flips turn -90 degrees about z,
        // right-key flips +90.
        _rotationReference.Rotate(Vector3.forward * 90 * _direction);
        
    }

    /// <summary>
    /// Each frame moves velocity by gravityMagnitude * deltaTime toward the current surface.
    /// Because velocity is a position, the cube drifts there at a steady gravityMagnitude units per
    /// second rather than speeding up.
    /// </summary>
    private IEnumerator ApplyGravity()
    {
        while(true)
        {
            switch (GameManager.currentPlane)
            {
                case VelociboxPlane.ground:
                    // Past the surface, the transform is written 0.1 units back inside with z
                    // zeroed, but velocity is not changed. Exactly on the surface, neither branch
                    // runs.
                    if (_transform.position.y > -LevelManager.levelConstraints.y) { velocity.y -= (gravityMagnitude * Time.deltaTime); }
                    else if (_transform.position.y < -LevelManager.levelConstraints.y) { _transform.position = new Vector3(_transform.position.x, -LevelManager.levelConstraints.y + .1f, 0); }
                    break;
                case VelociboxPlane.ceiling:
                    if (_transform.position.y < LevelManager.levelConstraints.y) { velocity.y += (gravityMagnitude * Time.deltaTime); }
                    else if(_transform.position.y > LevelManager.levelConstraints.y) { _transform.position = new Vector3(_transform.position.x, LevelManager.levelConstraints.y - .1f, 0); }
                    break;
                case VelociboxPlane.left:
                    if (_transform.position.x > -LevelManager.levelConstraints.x) { velocity.x -= (gravityMagnitude * Time.deltaTime); }
                    else if (_transform.position.x < -LevelManager.levelConstraints.x) { _transform.position = new Vector3(-LevelManager.levelConstraints.x + .1f, _transform.position.y, 0); }
                    break;
                case VelociboxPlane.right:
                    if (_transform.position.x < LevelManager.levelConstraints.x) { velocity.x += (gravityMagnitude * Time.deltaTime); }
                    else if (_transform.position.x > LevelManager.levelConstraints.x) { _transform.position = new Vector3(LevelManager.levelConstraints.x - .1f, _transform.position.y, 0); }
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// This runs in LateUpdate, after the coroutines have moved the cube. It pulls any overshoot
    /// back to 1 unit inside both the lateral bound and the surface, and velocity with it.
    /// </summary>
    private void SideToSideConstraints()
    {
        switch (GameManager.currentPlane)
        {
            case VelociboxPlane.ground:
                // Example with levelConstraints (5, 3): on the ground at x = 5.2 both position and
                // velocity become (4, -2, 0). Writing velocity too keeps Move from restoring the
                // outside point next frame. The surface coordinate is also reset to 1 unit off the
                // surface, so a cube still in the air jumps there.
                if(_transform.position.x < -LevelManager.levelConstraints.x) { _transform.position = velocity = new Vector3(-LevelManager.levelConstraints.x + 1, -LevelManager.levelConstraints.y + 1, 0); }
                if (_transform.position.x > LevelManager.levelConstraints.x) { _transform.position = velocity = new Vector3(LevelManager.levelConstraints.x - 1, -LevelManager.levelConstraints.y + 1, 0); }
                break;
            case VelociboxPlane.ceiling:
                if(_transform.position.x < -LevelManager.levelConstraints.x) { _transform.position = velocity = new Vector3(-LevelManager.levelConstraints.x + 1, LevelManager.levelConstraints.y - 1, 0); }
                if (_transform.position.x > LevelManager.levelConstraints.x) { _transform.position = velocity = new Vector3(LevelManager.levelConstraints.x - 1, LevelManager.levelConstraints.y - 1, 0); }
                break;
            case VelociboxPlane.left:
                // On the walls the lateral bound is y, and x is reset to 1 unit inside that wall.
                if(_transform.position.y < -LevelManager.levelConstraints.y) { _transform.position = velocity = new Vector3(-LevelManager.levelConstraints.x + 1, -LevelManager.levelConstraints.y + 1, 0); }
                if (_transform.position.y > LevelManager.levelConstraints.y) { _transform.position = velocity = new Vector3(-LevelManager.levelConstraints.x + 1, LevelManager.levelConstraints.y - 1, 0); }
                break;
            case VelociboxPlane.right:
                if(_transform.position.y < -LevelManager.levelConstraints.y) { _transform.position = velocity = new Vector3(LevelManager.levelConstraints.x - 1,-LevelManager.levelConstraints.y + 1, 0); }
                if (_transform.position.y > LevelManager.levelConstraints.y) { _transform.position = velocity = new Vector3(LevelManager.levelConstraints.x - 1, LevelManager.levelConstraints.y - 1, 0); }
                break;
        }
    }


}
