/*
 * Places the main camera each frame from the player object's position and rotates it for kick,
 * bob, lean and strafe roll. It also produces a landing dip that it passes to Ironsights as
 * jumpAmt. Awake moves the whole rig to the "PlayerPosition" object, and Start caches the
 * components from playerObj, so playerObj must be set before Start. LateUpdate smooths the
 * position toward the leaned player and skips smoothing just after a world recenter. It rebuilds
 * the camera's local euler angles from their current values, and it times the landing with
 * landState and landStartTime.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour
{
    [HideInInspector]
    public GameObject gun;
    [HideInInspector]
    public GameObject playerObj;
    [HideInInspector]
    public GameObject weaponObj;
    Transform myTransform;
    [HideInInspector]
    public Vector3 bobAngles = new Vector3(0f, 0f, 0f);
    FPSRigidBodyWalker FPSWalkerComponent;
    Ironsights IronsightsComponent;
    [HideInInspector]
    public FPSPlayer FPSPlayerComponent;
    WorldRecenter WorldRecenterComponent;
    [HideInInspector]
    public float CameraYawAmt;
    [HideInInspector]
    public float CameraPitchAmt;
    [HideInInspector]
    public float CameraRollAmt;

    bool landState;
    float landStartTime;
    float landElapsedTime;
    float landValue;
    float landTime = 0.35f;
    float landAmt = 20f;
    float gunDown;
    float returnSpeed = 4f;
    [HideInInspector]
    public float dampOriginX;
    [HideInInspector]
    public float dampOriginY;

    void Awake()
    {
        // GameObject.Find returns null if no object has this name, so the scene must contain it
        // for Awake to succeed.
        Transform playerPos = GameObject.Find("PlayerPosition").transform;
        transform.root.position = playerPos.transform.position;
        transform.root.localRotation = playerPos.transform.localRotation;
    }

    void Start()
    {
        myTransform = transform;
        playerObjTransform = playerObj.transform;
        mainCameraTransform = Camera.main.transform;

        FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
        IronsightsComponent = playerObj.GetComponent<Ironsights>();
        FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
        WorldRecenterComponent = playerObj.GetComponent<WorldRecenter>();
    }

    Vector3 tempLerpPos;
    Vector3 dampVel;
    float camSmoothSpeed = 0.075f;
    float lerpSpeedAmt;
    Transform playerObjTransform;
    Transform mainCameraTransform;
    bool leanState;
    Vector3 targetPos;
    float strafeRollAmt;
    void LateUpdate()
    {
        if (Time.timeScale > 0 && Time.deltaTime > 0)
        {
            // When no kick animation is playing, the kick amounts are zeroed so they stop adding
            // rotation below.
            if (!animation.isPlaying)
            {
                CameraPitchAmt = 0f;
                CameraYawAmt = 0f;
                CameraRollAmt = 0f;
            }

            #region CameraMovement

            // For 0.3 seconds of scaled time after a recenter (0.6 s at timeScale 0.5), the
            // smoothed position snaps to the player, so the camera doesn't sweep across the shift.
            if (WorldRecenterComponent.worldRecenterTime + 0.3f / Time.timeScale > Time.time)
            {
                tempLerpPos = playerObjTransform.position;
                targetPos = playerObjTransform.position;
            }
            else
            {
                // && binds tighter than ||, so this is true when the player sits under the
                // expected parent for either removePrefabRoot setting. The smoothing time then
                // moves toward camSmoothSpeed; otherwise it moves toward 0.025. MoveTowards
                // changes it by at most deltaTime per frame.
                if (WorldRecenterComponent.removePrefabRoot && playerObj.transform.parent == null || !WorldRecenterComponent.removePrefabRoot && playerObj.transform.parent == FPSWalkerComponent.mainObj.transform)
                {
                    lerpSpeedAmt = Mathf.MoveTowards(lerpSpeedAmt, camSmoothSpeed, Time.deltaTime);
                }
                else
                {
                    lerpSpeedAmt = Mathf.MoveTowards(lerpSpeedAmt, 0.025f, Time.deltaTime);
                }

                targetPos = playerObjTransform.position + playerObjTransform.right * FPSWalkerComponent.leanPos;
                tempLerpPos = Vector3.SmoothDamp(tempLerpPos, targetPos, ref dampVel, lerpSpeedAmt, float.PositiveInfinity, Time.deltaTime);
            }

            // The dampOrigin offsets are added after smoothing, so they take effect at once.
            Vector3 pos = tempLerpPos + (playerObjTransform.right * dampOriginX) + new Vector3(0, dampOriginY, 0);
            mainCameraTransform.parent.transform.position = pos;
            mainCameraTransform.position = pos;

            // During the first second after level load, the fast return speed settles the rotation
            // quickly.
            if (Time.timeSinceLevelLoad < 1)
            {
                returnSpeed = 32f;
            }
            else
            {
                returnSpeed = 4f;
            }

            if (FPSWalkerComponent.sprintActive)
            {
                strafeRollAmt = IronsightsComponent.sprintStrafeRoll;
            }
            else
            {
                strafeRollAmt = IronsightsComponent.walkStrafeRoll;
            }

            // With deltaTime 0.02 and returnSpeed 4, each frame covers 8% of the remaining angle
            // back to identity.
            myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.identity, Time.deltaTime * returnSpeed);

            // The angles start from the camera's current angles, so kick accumulates across
            // frames. Lean and strafe input subtract from roll, scaled by returnSpeed.
            Vector3 localAngles = new Vector3(mainCameraTransform.localEulerAngles.x - bobAngles.x + (CameraPitchAmt * Time.deltaTime * 75f),
                                             mainCameraTransform.localEulerAngles.y + bobAngles.y + (CameraYawAmt * Time.deltaTime * 75f),
                                             mainCameraTransform.localEulerAngles.z - bobAngles.z + (CameraRollAmt * Time.deltaTime * 75f) - FPSWalkerComponent.leanAmt * 3f * Time.deltaTime * returnSpeed - FPSWalkerComponent.inputX * strafeRollAmt * Time.deltaTime * returnSpeed);
            mainCameraTransform.localEulerAngles = localAngles;

            landElapsedTime = Time.time - landStartTime;

            // Being grounded (falling under 1.25 and not jumping) starts a landing once. landState
            // is cleared only when airborne after landTime has passed, so the next grounding
            // restarts it.
            if (FPSWalkerComponent.fallingDistance < 1.25f && !FPSWalkerComponent.jumping)
            {
                if (!landState)
                {
                    landStartTime = Time.time;
                    landState = true;
                }
            }
            else
            {
                if (landState)
                {
                    if (landElapsedTime >= landTime)
                    {
                        landState = false;
                    }
                }
            }

            // For the first 0.175 s, landValue drops by 20 per second, down to about -3.5. It then
            // rises back, and after landTime it resets to 0.
            if (landElapsedTime < landTime)
            {
                if (landElapsedTime > (landTime / 2f))
                {
                    landValue += landAmt * Time.deltaTime;
                }
                else
                {
                    landValue -= landAmt * Time.deltaTime;
                }
            }
            else
            {
                landValue = 0;
            }

            // At landValue -3.5, gunDown is about -0.036 unzoomed and -0.018 when zoomed.
            if(!FPSPlayerComponent.zoomed)
            {
                gunDown = landValue / 96f;
            }
            else
            {
                gunDown = landValue / 192f;
            }

            IronsightsComponent.jumpAmt = gunDown;

            #endregion
        }
    }
}
