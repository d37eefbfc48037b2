/*
 * Holds track-up view settings as plain fields: line widths and scales, the selected strip's
 * displayed photo range, and refresh flags.
 */
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class TrackupView : MonoBehaviour
    {
        public bool TrackUpMode;
        public float SelectedLineWidth = 0.5f;
        public float PhotoLineWidthScale = 0.2f;
        public float TPLineWidthScale = 0.3f;

        //the selected strip's displayed photos
        public int FirstPhotoIndex;
        public int LastPhotoIndex;

        public bool isRefreshSelectedPhotos;
        public bool IsSetTrackupPhotosList;
    }
}
