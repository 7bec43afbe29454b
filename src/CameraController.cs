/*
 * Places a camera rig around the player vehicle every frame, using vehicle-specific view points
 * looked up once in Start. Update picks a mode from nextCamIndex: 2 copies the driver view pose,
 * while 0 and 1 run the chase logic in Tps (1 rotated 180 degrees to look backward). Tps smooths
 * rotation, offsets the rig by speed and sideways slip, pulls it in along a cast from the car, and
 * then runs Orbit to apply drag input from MobileDrag. NextCam steps the mode 0→1→2→0, switching
 * the interior object, mirror UI and mirror camera and calling Reset each time.
 */
using EVP;
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Camera mirrorCam;
    public VehicleController playerCar;
    VehicleViewConfig vehicleView;
    Rigidbody playerRigid;

    float playerSpeed;

    public Camera cam;
    /// <summary>
    /// -1 minus 4 sets every bit except bit 2, so layer 2 (Unity's Ignore Raycast layer) is left
    /// out of camera collision checks.
    /// </summary>
    public LayerMask collisionMask = (-1) - (1 << 2);
    public GameObject pivot;
    internal float orbitX;
    internal float orbitY;
    public float minOrbitY = -20f;
    public float maxOrbitY = 80f;
    float orbitResetTimer;
    public float orbitXSpeed = 7.5f;
    public float orbitYSpeed = 5f;

    float currentHeight;
    float wantedHeight;
    private Quaternion currentRotation = Quaternion.identity;
    private Quaternion wantedRotation = Quaternion.identity;
    internal float targetFieldOfView = 60f;

    private float TPSTiltAngle;
    public float TPSYawAngle;
    public float TPSDistance = 6f;
    public float TPSHeight = 2f;
    public float TPSHeightDamping = 10f;
    public float TPSRotationDamping = 5f;
    public float TPSTiltMaximum = 15f;
    public float TPSTiltMultiplier = 2f;
    public float TPSPitchAngle = 7f;
    public float TPSMinimumFOV = 50f;
    public float TPSMaximumFOV = 70f;
    public bool TPSFreeRotation;
    private Vector3 targetPosition = Vector3.zero;
    private Vector3 collisionPos = Vector3.zero;
    private Quaternion collisionRot = Quaternion.identity;
    private float index = 0;
    private Camera m_camera;
    private MobileDrag m_drag;

    private Transform playerCarTransform;
    private Transform driverView;
    private Transform mirrorCamView;
    private Vector3 upVector = new Vector3(0.0F, 0.2F, 0.0F);
    //CARCAM
    int nextCamIndex = 0;
    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        m_camera = transform.GetComponentInChildren<Camera>();
        m_drag = FindObjectOfType<MobileDrag>();
        // A VehicleController with a VehicleViewConfig must exist in the scene or the following
        // lines throw; m_drag is first dereferenced later, in Orbit.
        playerCar = FindObjectOfType<VehicleController>();
        playerRigid = playerCar.GetComponent<Rigidbody>();
        cam = transform.GetComponentInChildren<Camera>();
        vehicleView = playerCar.GetComponent<VehicleViewConfig>();
        driverView = vehicleView.driverView;
        mirrorCamView = vehicleView.mirrorTransform;
        playerCarTransform = vehicleView.lookAtPoint;
        // The vehicle's own viewDistance replaces whatever TPSDistance was set in the inspector.
        TPSDistance = vehicleView.viewDistance;
        pivot = m_camera.gameObject;
        // Parenting with zero local offset makes the mirror camera ride with the car's mirror
        // point without per-frame updates.
        mirrorCam.transform.SetParent(mirrorCamView);
        mirrorCam.transform.localPosition = Vector3.zero;
        mirrorCam.transform.localRotation = Quaternion.identity;
    }

    public void Reset()
    {
        TPSTiltAngle = 0;
        collisionPos = Vector3.zero;
        collisionRot = Quaternion.identity;

        cam.transform.localPosition = Vector3.zero;
        cam.transform.localRotation = Quaternion.identity;
        pivot.transform.localPosition = collisionPos;
        pivot.transform.localRotation = collisionRot;
        orbitX = 0f;
        orbitY = 0f;
        cam.orthographic = false;
        // Detaching lets each mode set the world pose directly; the field of view restarts at its
        // widest value.
        transform.SetParent(null);
        targetFieldOfView = TPSMaximumFOV;
    }

    void Update()
    {
        // Interior mode only copies the driver view pose, so orbit and the collision logic in Tps
        // do not run there.
        if (nextCamIndex == 2)
            Interior(transform, driverView);
        else
            Tps(transform);
    }

    public void Interior(Transform self, Transform target)
    {
        self.position = target.position;
        self.rotation = target.rotation;
    }

    public void Tps(Transform self)
    {
        // orbitX yaws around the look-at point's up axis; the rear view (mode 1) replaces the
        // pitch orbit with a fixed half turn.
        wantedRotation = playerCarTransform.rotation * Quaternion.AngleAxis(orbitX, Vector3.up);
        if (nextCamIndex == 1)
            wantedRotation = wantedRotation * Quaternion.AngleAxis(180, Vector3.up);
        else
            wantedRotation = wantedRotation * Quaternion.AngleAxis(orbitY, Vector3.right);
        float m_speed = playerRigid.velocity.magnitude;
        // m/s times 3.6 gives km/h, e.g. 20 m/s becomes 72; later thresholds (10, 100, 150) are in
        // these units.
        playerSpeed = m_speed * 3.6f;
        wantedHeight = playerCarTransform.position.y + TPSHeight;
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, TPSHeightDamping * Time.fixedDeltaTime);
        // During the first second the rotation snaps instead of easing, so the camera does not
        // swing in from identity.
        if (Time.time > 1)
            currentRotation = Quaternion.Lerp(currentRotation, wantedRotation, TPSRotationDamping * Time.deltaTime);
        else
            currentRotation = wantedRotation;

        // With 10 m/s of sideways velocity, the clamp gives -1, so the target is -15, and t =
        // 10/50 = 0.2, giving -3, which the multiplier doubles to -6.
        TPSTiltAngle = Mathf.Lerp(0, TPSTiltMaximum * Mathf.Clamp(-playerCarTransform.InverseTransformDirection(playerRigid.velocity).x, -1, 1), Mathf.Abs(playerCar.transform.InverseTransformDirection(playerRigid.velocity).x) / 50);
        TPSTiltAngle *= TPSTiltMultiplier;

        targetPosition = playerCarTransform.position;
        // The distance shrinks with speed: at 50 km/h the factor is 0.875, so 6 becomes 5.25; from
        // 100 km/h up it stays at 0.75.
        targetPosition -= (TPSFreeRotation ? self.rotation : currentRotation) * Vector3.forward * (TPSDistance * Mathf.Lerp(1f, .75f, m_speed * 3.6f / 100f));
        targetPosition += Vector3.up * (TPSHeight * Mathf.Lerp(1f, .75f, m_speed * 3.6f / 100f));
        self.position = targetPosition;
        // Sideways tilt also shifts the child camera, e.g. -6 tilt eases it toward x = -0.6.
        cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, new Vector3(TPSTiltAngle / 10, 0, 0), Time.deltaTime * 3f);

        self.LookAt(playerCarTransform);
        // Yaw comes from LookAt; pitch is the smoothed pitch plus TPSPitchAngle scaled by speed (7
        // at rest, 5.25 from 100 km/h); roll is the negated, clamped tilt plus TPSYawAngle.
        self.eulerAngles = new Vector3(currentRotation.eulerAngles.x + TPSPitchAngle * Mathf.Lerp(1f, .75f, m_speed * 3.6f / 100f), self.eulerAngles.y, -Mathf.Clamp(TPSTiltAngle, -TPSTiltMaximum, TPSTiltMaximum) + TPSYawAngle);
        // Unscaled time keeps this offset decaying while the game is paused; the rotation decay
        // below is skipped when deltaTime is zero.
        collisionPos = Vector3.Lerp(collisionPos, Vector3.zero, Time.unscaledDeltaTime * 5f);
        if (Time.deltaTime != 0)
            collisionRot = Quaternion.Lerp(collisionRot, Quaternion.identity, Time.deltaTime * 5f);
        pivot.transform.localPosition = Vector3.Lerp(pivot.transform.localPosition, collisionPos, Time.deltaTime * 10f);
        pivot.transform.localRotation = Quaternion.Lerp(pivot.transform.localRotation, collisionRot, Time.deltaTime * 10f);
        // At 75 km/h this gives 60; with index at 0 the cosine term then adds 5, giving 65.
        targetFieldOfView = Mathf.Lerp(TPSMinimumFOV, TPSMaximumFOV, Mathf.Abs(playerSpeed) / 150f);
        targetFieldOfView += 5 * Mathf.Cos(index);
        if (playerCar != null)
        {
            if (m_camera != null)
            {
                // The cast starts 0.2 units above the look-at point and runs toward the chosen
                // camera position, with a radius of the near-plane half-height plus 0.1 and a
                // length reduced by the near clip distance.
                Vector3 nearCameraCenter = (playerCarTransform.position + upVector);
                // Get vector from FVP start_point to Camera position.
                Vector3 startPointToCameraPos = (self.position - playerCarTransform.position);
                // Normalize this vector.
                var startPointToCameraPosDir = startPointToCameraPos.normalized;
                // Distance between FVP start-point and Camera position.
                var distFromCameraPointAtFVP = (startPointToCameraPos.magnitude - m_camera.nearClipPlane);
                // Camera near clip plane.
                float cameraNearClipScaner = (m_camera.nearClipPlane * Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad) + 0.1f);
                // The value returned by the sphere cast is used as the distance along that
                // direction at which the camera is placed.
                self.position = nearCameraCenter + (startPointToCameraPosDir * (playerCar.SphereRaycastOthers(nearCameraCenter, startPointToCameraPosDir, cameraNearClipScaner, distFromCameraPointAtFVP, collisionMask)));
            }
            else
            {
                self.position = playerCar.RaycastOthers(playerCarTransform.position, self.position, collisionMask);
            }
        }
        // Orbit runs after positioning, so drag input takes effect on the next frame's wanted
        // rotation.
        Orbit();
    }

    Vector3 SmoothApproach(Transform self, Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float delta)
    {
        if (Time.timeScale == 0.0 || float.IsNaN(delta) || float.IsInfinity(delta) || delta == 0.0 || pastPosition == Vector3.zero || pastTargetPosition == Vector3.zero || targetPosition == Vector3.zero)
            return self.position;

        var t = Time.deltaTime * delta + 0.00001f;
        var v = (targetPosition - pastTargetPosition) / t;
        var f = pastPosition - pastTargetPosition + v;

        var output = targetPosition - v + f * Mathf.Exp(-t);
        if (output != Vector3.negativeInfinity && output != Vector3.positiveInfinity && output != Vector3.zero)
            return output;
        else return self.position;
    }

    void Orbit()
    {
        // Clamping happens before the new drag is added, so orbitY can pass the limits by one
        // call's drag until the next call.
        orbitY = Mathf.Clamp(orbitY, minOrbitY, maxOrbitY);
        // The auto-recenter only counts time above 10 km/h while the yaw offset exceeds one
        // degree.
        if (playerSpeed > 10 && Mathf.Abs(orbitX) > 1)
            orbitResetTimer += Time.deltaTime;
        if (playerSpeed > 10 && orbitResetTimer >= 2)
        {
            orbitX = 0;
            orbitY = 0;
            orbitResetTimer = 0;
        }
        // Drag input is scaled per call; vertical drag is inverted. The reset waits two seconds
        // after the drag ends.
        orbitX += (m_drag.orbitX * orbitXSpeed) * 0.02f;
        orbitY -= (m_drag.orbitY * orbitYSpeed) * 0.02f;
        if (m_drag.orbitX != 0 || m_drag.orbitY != 0)
            orbitResetTimer = 0;
    }

    public void NextCam()
    {
        // Leaving interior mode (2) and entering the rear view (0→1) both hide the interior,
        // mirror button and mirror camera; only 1→2 shows them.
        if(nextCamIndex == 2)
        {
            VehicleVisualEffects.instance.interior.SetActive(false);
            GameUIManager.instance.mirrorButton.SetActive(false);
            GameUIManager.instance.mirrorUI.SetActive(false);
            mirrorCam.gameObject.SetActive(false);
            Reset();
            nextCamIndex = 0;
        }
        else if(nextCamIndex == 1)
        {
            VehicleVisualEffects.instance.interior.SetActive(true);
            GameUIManager.instance.mirrorButton.SetActive(true);
            mirrorCam.gameObject.SetActive(true);
            Reset();
            nextCamIndex = 2;
        }
        else
        {
            Reset();
            nextCamIndex = 1;
            VehicleVisualEffects.instance.interior.SetActive(false);
            GameUIManager.instance.mirrorButton.SetActive(false);
            GameUIManager.instance.mirrorUI.SetActive(false);
            mirrorCam.gameObject.SetActive(false);
        }
    }

}
