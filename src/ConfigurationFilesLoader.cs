using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// The settings read from the configuration files, and the scene's one component of each kind
    /// that the flight plan scripts reach; the scene sets them.
    /// </summary>
    public class ConfigurationFilesLoader : MonoBehaviour
    {
        public static bool IsDemoMode;

        public static CameraController CameraController_Instance;
        public static FlyPlanLoader FlyPlanLoader_Instance;
        public static SnapShotInteraction SnapShotInteraction_Instance;
        public static TrackupView TrackupView_Instance;
        public static RunSelectScript RunSelectScript_Instance;
        public static FerryPlanLoader FerryPlanLoader_Instance;
        public static AirspaceLoader AirspaceLoader_Instance;
        public static ObjectScaler ObjectScaler_Instance;
    }
}
