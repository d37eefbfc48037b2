/*
 * Sizes the three legs of the loaded flight plan to the camera's height: ScaleFlightPlan reads
 * that height once and gives every leg the same sizes, each a factor here times the height.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Keeps the flight plan's lines, photos, end points and numbers the same size on screen: each
    /// factor is multiplied by the camera's distance.
    /// </summary>
    public class ObjectScaler : MonoBehaviour
    {
        public float LineWidthScale = 0.01f;
        public float PhotoScale = 0.02f;
        public float EndPointScale = 0.02f;
        public float NumberScale = 0.02f;
        public float NumberScaler = 1f;
        public float NumberOffset = 0.04f;

        public void ScaleFlightPlan()
        {
            // With the scene's camera at y = 48, lines get 48 * 0.01 = 0.48, and photos, end
            // points and numbers get 0.96.
            float distance = ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance();
            FlyPlanLoader loader = ConfigurationFilesLoader.FlyPlanLoader_Instance;

            // Each leg must be set, as none is checked for null.
            foreach (SubFlightPlan leg in new SubFlightPlan[] { loader.SubFlightPlan1, loader.SubFlightPlan2, loader.SubFlightPlan3 })
            {
                leg.ScaleStrips(distance * LineWidthScale);
                leg.ScaleStripColliders(distance * LineWidthScale);
                leg.ScalePhotos(distance * PhotoScale, distance * LineWidthScale);
                leg.ScaleStripEndPoints(distance * EndPointScale);
                // NumberScaler is passed unmultiplied; only the number size and offset follow the
                // distance.
                leg.ScaleStripNumbers(distance * NumberScale, NumberScaler, distance * NumberOffset);
                leg.ScaleStripPreselectNumbers(distance * NumberScale);
            }
        }
    }
}
