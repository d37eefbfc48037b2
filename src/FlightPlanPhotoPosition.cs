/*
 * Holds one planned photo and draws it as a short Vectrosity line along z, centred on its
 * position, with a box collider, under its leg's planned photos object. DisplayPhotoTick must run
 * first: the enable and scale methods use the line and collider it creates.
 */
using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// A planned photo, drawn as a tick across its position.
    /// </summary>
    public class FlightPlanPhotoPosition
    {
        public int id;
        public int idServerAssigned;
        public Vector3 position;
        public long photolegID;
        public int photolegID_INT;
        public int stripID;
        public bool IsDisablePhotoTick;
        public VectorLine photoLine;

        private BoxCollider photoCollider;

        /// <summary>
        /// Draws the tick under the planned photos parent of its leg (photolegID).
        /// </summary>
        public void DisplayPhotoTick()
        {
            // photolegID must match a loaded leg; otherwise the lookup returns null and the
            // parenting step fails.
            photoLine = new VectorLine("Photo id:" + id, TickPoints(1), ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth);
            photoLine.vectorObject.tag = "PhotoPosition";
            photoCollider = photoLine.vectorObject.AddComponent<BoxCollider>();
            photoLine.vectorObject.transform.SetParent(ConfigurationFilesLoader.FlyPlanLoader_Instance
                .GetSubFlightPlanByLegID(photolegID).parentPlannedPhotosGameObject.transform);
            photoLine.Draw3D();
        }

        public void EnablePhotoTick(bool enable)
        {
            photoLine.active = enable;
        }

        public void EnablePhotoTickCollider(bool enable)
        {
            photoCollider.enabled = enable;
        }

        /// <summary>
        /// Rebuilds the tick at length scale, redraws it, and sizes the collider to scale by scale
        /// by 0.2.
        /// </summary>
        public void ScalePhotoPosition(float scale, float width)
        {
            photoLine.points3 = TickPoints(scale);
            photoLine.lineWidth = width;
            photoLine.Draw3D();
            photoCollider.size = new Vector3(scale, scale, .2f);
        }

        private Vector3[] TickPoints(float length)
        {
            // E.g. position (20,0,10) and length 1 give ends (20,0,9.5) and (20,0,10.5), across
            // strips that run along x.
            Vector3 half = new Vector3(0, 0, length / 2);
            return new Vector3[] { position - half, position + half };
        }
    }
}
