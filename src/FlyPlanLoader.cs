using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// Loads the flight plan into its three legs and keeps what the legs share.
    /// </summary>
    public class FlyPlanLoader : MonoBehaviour
    {
        public static BoolRecord boolRecord = new BoolRecord();
        public static BoolRecord globBoolRecord = new BoolRecord();

        //over this many photos a leg hides its planned photos
        public int plannedPhotoMAX = 1000;
        public float PreselectLineScaler = 5f;
        public bool IsProcessPreselect;
        public bool IsResetTicks;

        public List<FlightPlanPhotoPosition> photoPositions = new List<FlightPlanPhotoPosition>();
        public SubFlightPlan SubFlightPlan1;
        public SubFlightPlan SubFlightPlan2;
        public SubFlightPlan SubFlightPlan3;

        //arrow from the photo-on end of the first strip in the preselect order
        public VectorLine PreselectLine;
        //photo markers shown for a while during a demo run
        public List<GameObject> TempPhotos = new List<GameObject>();

        /// <summary>
        /// Legs 1, 2 and 3 take their strips from the plan and draw them, in blue, red and black.
        /// </summary>
        public void LoadFlightPlan(List<FlyPlanStrip> strips, List<FlightPlanPhotoPosition> photos)
        {
            photoPositions = photos;
            if (PreselectLine == null)
            {
                PreselectLine = new VectorLine("Preselect Line", new Vector3[2], ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth);
                PreselectLine.active = false;
            }

            Color[] colors = new Color[] { Color.blue, Color.red, Color.black };
            for (int legId = 1; legId <= 3; legId++)
            {
                SubFlightPlan leg = legId == 1 ? SubFlightPlan1 : legId == 2 ? SubFlightPlan2 : SubFlightPlan3;
                leg.InitSubFlightPlan(legId, legId, true, colors[legId - 1], strips, photos);
                leg.DrawStrips();
                leg.DrawPhotoTicks();
                leg.DrawStartEndPoints();
                leg.DrawStripNumbers();
            }
        }

        public SubFlightPlan GetSubFlightPlanByLegID(long legId)
        {
            foreach (SubFlightPlan leg in new SubFlightPlan[] { SubFlightPlan1, SubFlightPlan2, SubFlightPlan3 })
            {
                if (leg.LegID == legId)
                {
                    return leg;
                }
            }
            return null;
        }

        public void DisableTempPhotos()
        {
            foreach (GameObject photo in TempPhotos)
            {
                photo.SetActive(false);
            }
            TempPhotos.Clear();
        }

        /// <summary>
        /// A pending tick reset is dropped once no line is being adjusted.
        /// </summary>
        public void CheckAdjustList()
        {
            if (!ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
            {
                IsResetTicks = false;
            }
        }
    }
}
