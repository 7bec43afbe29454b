// Plain stand-in for Edy's Vehicle Physics: it holds the inputs and settings, drives nothing and hits no geometry.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float maxDriveForce = 2000f;
        public float maxBrakeForce = 3000f;
        public float maxSteerAngle = 35f;

        public float SphereRaycastOthers(Vector3 origin, Vector3 direction, float radius, float maxDistance, LayerMask mask) => maxDistance;

        public Vector3 RaycastOthers(Vector3 origin, Vector3 end, LayerMask mask) => end;
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public static float gas, gasBack, brake, handbrake;
    }

    public class VehicleViewConfig : MonoBehaviour
    {
        public Transform lookAtPoint, driverView, mirrorTransform;
        public float viewDistance = 6f;
    }

    public class VehicleVisualEffects : MonoBehaviour
    {
        public static VehicleVisualEffects instance;
        public GameObject interior;

        void Awake()
        {
            instance = this;
        }
    }
}
