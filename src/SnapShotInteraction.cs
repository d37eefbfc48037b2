using System;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class SnapShotInteraction : MonoBehaviour
    {
        public bool IsRunStarted;
        public bool IsAdjustLine;
        public bool IsPreselectActive;
        public FlyPlanStrip SelectedStrip;

        /// <summary>
        /// Takes the planned photo nearest a dragged end point, as its object's text, e.g.
        /// "Photo id:12,legId:1,stripId:101 (UnityEngine.GameObject)", and moves the nearer
        /// displayed end of that strip to the photo. The leg redraws the strip on its next
        /// UpdateStrips and gives the dragged end point its own colour back.
        /// </summary>
        public void UpdateSelectEndPoint(string photoText)
        {
            String[] fields = photoText.Split(new Char[] { ':', ',', ' ' });
            int photoId = int.Parse(fields[2]);
            int stripId = int.Parse(fields[6]);

            SubFlightPlan leg = ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanByLegID(long.Parse(fields[4]));
            FlyPlanStrip strip = leg.LegStrips.Find(legStrip => legStrip.id == stripId);

            if (Math.Abs(photoId - strip.displayedFirstPhotoIndex) < Math.Abs(photoId - strip.displayedLastPhotoIndex))
            {
                strip.displayedFirstPhotoIndex = photoId;
            }
            else
            {
                strip.displayedLastPhotoIndex = photoId;
            }
            strip.displayedPhotoIndicesChangedByUpdate = true;
            leg.isCommandSent = true;
        }
    }
}
