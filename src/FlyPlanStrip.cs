/*
 * Models one flight strip and builds its Vectrosity lines and marker objects: strip line and
 * shadow, trackup line and background, single-shot marker, draggable end points and number labels.
 * Positions come from photo indices: PhotoPosition interpolates between the first and last photo
 * positions, and the displayed first and last indices pick the current ends, so changing those
 * indices and then calling UpdateStrip or UpdateStripAndTicks moves what is drawn. Every part
 * hangs under objects of its leg, found through the loader by legId on each use. InitStrip must
 * run before InitStripCollider and InitTrackupLine, which use stripLine, and the Init methods
 * before the Enable, Scale and Update ones.
 */
using UnityEngine;
using Vectrosity;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// One strip (flight line) of a leg. Its photos, firstPhotoIndex to lastPhotoIndex, lie evenly on
    /// the line from firstPhotoPosition to lastPhotoPosition; the displayed first and last photos
    /// are its current start and end. It draws its parts under the parents of its leg (legId).
    /// </summary>
    public class FlyPlanStrip
    {
        /// <summary>
        /// Compared with the strip id that UpdateSelectEndPoint parses from a photo's text, and
        /// written into each part's name.
        /// </summary>
        public int id;
        /// <summary>
        /// The number shown at both ends by InitStripNumbers, and the strip: field of each part's
        /// name.
        /// </summary>
        public int userId;
        public int sectionId;
        public long legId;
        public int sequenceNumber;
        /// <summary>
        /// Photo index at which the sequence end point and the sequence number are placed.
        /// </summary>
        public int photoOnIndex;
        public int firstPhotoIndex;
        public int lastPhotoIndex;
        /// <summary>
        /// Current start and end as photo indices; CurrentPoints, the end points, the collider
        /// length and the numbers all follow them, and UpdateSelectEndPoint moves one of them.
        /// </summary>
        public int displayedFirstPhotoIndex;
        public int displayedLastPhotoIndex;
        public bool displayedPhotoIndicesChangedByUpdate;
        public bool isSinglePhotoStrip;
        public Vector3 firstPhotoPosition;
        public Vector3 lastPhotoPosition;
        public StripEndPoints StartEndPoints;

        public VectorLine stripLine;
        public VectorLine stripShadow;
        public VectorLine trackupLine;
        public VectorLine trackupBackground;
        public BoxCollider stripCollider;
        public GameObject singleShot, startNumber, endNumber, seqNumber, seqEndPoint;

        /// <summary>
        /// Looked up on every use, so a legId that matches none of the three legs gives null and
        /// the calling method fails on it.
        /// </summary>
        private SubFlightPlan Leg
        {
            get { return ConfigurationFilesLoader.FlyPlanLoader_Instance.GetSubFlightPlanByLegID(legId); }
        }

        /// <summary>
        /// E.g. "Strip id:7,sectionId:0,legId:1,strip:7": the end point drag reads these fields.
        /// </summary>
        private string Name(string part)
        {
            return part + " id:" + id + ",sectionId:" + sectionId + ",legId:" + legId + ",strip:" + userId;
        }

        /// <summary>
        /// Linear interpolation by index. E.g. photos 1 to 5 from (0,0,10) to (40,0,10): index 3
        /// gives along = (3 - 1) / 4 = 0.5, so (20,0,10). The index is not clamped, so one outside
        /// the range lies beyond an end.
        /// </summary>
        private Vector3 PhotoPosition(int photoIndex)
        {
            // One-photo strip: the divisor below would be zero, so the first position stands for
            // every index.
            if (lastPhotoIndex == firstPhotoIndex)
            {
                return firstPhotoPosition;
            }
            float along = (float)(photoIndex - firstPhotoIndex) / (lastPhotoIndex - firstPhotoIndex);
            return firstPhotoPosition + (lastPhotoPosition - firstPhotoPosition) * along;
        }

        /// <summary>
        /// Drops the height so the point lies on the map plane.
        /// </summary>
        private static Vector3 Flat(Vector3 position)
        {
            return new Vector3(position.x, 0, position.z);
        }

        public Vector3 GetFlatCurrentStartPosition()
        {
            return Flat(PhotoPosition(displayedFirstPhotoIndex));
        }

        public Vector3 GetFlatCurrentEndPosition()
        {
            return Flat(PhotoPosition(displayedLastPhotoIndex));
        }

        /// <summary>
        /// Unit vector on the map plane from the first toward the last photo; Unity gives the zero
        /// vector when both positions coincide in x and z.
        /// </summary>
        public Vector3 GetFlatDirection()
        {
            return Flat(lastPhotoPosition - firstPhotoPosition).normalized;
        }

        /// <summary>
        /// A new array on each call, so each line is handed its own points array.
        /// </summary>
        private Vector3[] CurrentPoints()
        {
            return new Vector3[] { PhotoPosition(displayedFirstPhotoIndex), PhotoPosition(displayedLastPhotoIndex) };
        }

        /// <summary>
        /// Creates a line named after this strip, parents it, and draws it once in 3D.
        /// </summary>
        private VectorLine MakeLine(string part, Vector3[] points, float width, GameObject parent)
        {
            VectorLine line = new VectorLine(Name(part), points, width);
            line.vectorObject.transform.SetParent(parent.transform);
            line.Draw3D();
            return line;
        }

        /// <summary>
        /// The parent is set before the position, and the position is in world space, so the marker
        /// lands at position whatever the parent's transform.
        /// </summary>
        private GameObject MakeMarker(string part, Vector3 position, Transform parent)
        {
            GameObject marker = new GameObject(Name(part));
            marker.AddComponent<MeshRenderer>();
            marker.transform.SetParent(parent);
            marker.transform.position = position;
            return marker;
        }

        //the line goes under the leg's strips parent child 0, its other parts beside that child
        public void InitStrip()
        {
            // Needs the leg's strips parent to have child 0; the shadow, background and single
            // shot go directly under the parent itself.
            GameObject parent = Leg.parentStripsGameObject;
            float width = ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth;

            // Made at twice the base width and in black; ScaleStripLineWidth keeps that 2:1 ratio
            // later.
            stripShadow = MakeLine("Shadow", CurrentPoints(), width * 2, parent);
            stripShadow.color = Color.black;
            stripLine = MakeLine("Strip", CurrentPoints(), width, parent.GetChildGameObject(0));
            // The tag sets the strip line apart from the other parts, which stay untagged.
            stripLine.vectorObject.tag = "FlyPlanStrip";
            stripLine.color = Leg.LegColor;
            trackupBackground = MakeLine("Trackup Background", CurrentPoints(), width, parent);
            trackupBackground.active = false;
            // Placed at the first planned photo, not the displayed start, and hidden until
            // EnableSingleShot.
            singleShot = MakeMarker("Single Shot", PhotoPosition(firstPhotoIndex), parent.transform);
            singleShot.SetActive(false);
        }

        public void InitStripCollider()
        {
            // Requires InitStrip first; the collider is sized from the line's current width and
            // the displayed ends.
            stripCollider = stripLine.vectorObject.AddComponent<BoxCollider>();
            ScaleCollider(stripLine.lineWidth);
        }

        /// <summary>
        /// The whole planned strip, for a plan of strip segments; shown by SetTrackupView.
        /// </summary>
        public void InitTrackupLine()
        {
            // Spans the first to the last planned photo whatever the displayed range, at the strip
            // line's current width.
            trackupLine = MakeLine("Trackup Line", new Vector3[] { firstPhotoPosition, lastPhotoPosition },
                stripLine.lineWidth, Leg.parentStripsGameObject);
            trackupLine.active = false;
        }

        //Start just before its End, each pointing its up toward the other end
        public void InitStartEndPoints()
        {
            // Child 1 of the leg's strips parent holds every strip's end points.
            Transform parent = Leg.parentStripsGameObject.GetChildGameObject(1).transform;
            StartEndPoints = new StripEndPoints();
            // Created at the origin; PlaceEndPoints moves them only after their orientation is
            // set.
            StartEndPoints.StartPoint = MakeMarker("Start", Vector3.zero, parent);
            StartEndPoints.EndPoint = MakeMarker("End", Vector3.zero, parent);
            StartEndPoints.StartCollider = StartEndPoints.StartPoint.AddComponent<BoxCollider>();
            StartEndPoints.EndCollider = StartEndPoints.EndPoint.AddComponent<BoxCollider>();
            MakeMarker("Start Texture", Vector3.zero, StartEndPoints.StartPoint.transform);
            MakeMarker("End Texture", Vector3.zero, StartEndPoints.EndPoint.transform);
            // Start's up points along the strip and End's against it, so each faces the other end.
            StartEndPoints.StartPoint.transform.up = GetFlatDirection();
            StartEndPoints.EndPoint.transform.up = -GetFlatDirection();
            PlaceEndPoints();

            // At the photo-on photo; in the example plan that is the first photo on odd sequence
            // numbers and the last on even ones.
            seqEndPoint = MakeMarker("Seq End Point", PhotoPosition(photoOnIndex), Leg.parentStripsGameObject.transform);
            seqEndPoint.SetActive(false);
        }

        private void PlaceEndPoints()
        {
            Vector3[] points = CurrentPoints();
            // World positions at the displayed ends, height included; ScaleStripEndPoints later
            // replaces the height.
            StartEndPoints.StartPoint.transform.SetPosition(points[0]);
            StartEndPoints.EndPoint.transform.SetPosition(points[1]);
        }

        private GameObject MakeNumber(string part, string text, float offset)
        {
            // Starts at the origin raised by offset; ScaleStripNumbers gives the real place.
            GameObject number = MakeMarker(part, new Vector3(0, offset, 0), Leg.parentStripsGameObject.transform);
            number.AddComponent<TextMesh>().text = text;
            return number;
        }

        /// <summary>
        /// The strip's number at both ends, and its sequence number at the photo-on end, raised
        /// by offset.
        /// </summary>
        public void InitStripNumbers(float offset)
        {
            startNumber = MakeNumber("Start Number", userId.ToString(), offset);
            endNumber = MakeNumber("End Number", userId.ToString(), offset);
            seqNumber = MakeNumber("Seq Number", sequenceNumber.ToString(), offset);
            seqNumber.SetActive(false);
            // Scale 1 and no outward offset, so both numbers sit right over the displayed ends.
            ScaleStripNumbers(1, 1, 0, offset);
        }

        public void EnableStrip(bool enable)
        {
            // Hiding the strip also hides the trackup line; showing it leaves the trackup line as
            // it was.
            stripLine.active = enable;
            if (trackupLine != null && !enable)
            {
                trackupLine.active = false;
            }
        }

        public void EnableStripShadow(bool enable)
        {
            stripShadow.active = enable;
        }

        public void EnableSingleShot(bool enable)
        {
            singleShot.SetActive(enable);
        }

        public void EnableStripNumbers(bool enable)
        {
            // Only the end numbers; the sequence number is switched by EnableSeqNumber.
            startNumber.SetActive(enable);
            endNumber.SetActive(enable);
        }

        public void EnableStripCollider(bool enable)
        {
            stripCollider.enabled = enable;
        }

        public void EnableEndPoints(bool enable)
        {
            StartEndPoints.StartPoint.SetActive(enable);
            StartEndPoints.EndPoint.SetActive(enable);
        }

        public void EnableEndPointColliders(bool enable)
        {
            StartEndPoints.StartCollider.enabled = enable;
            StartEndPoints.EndCollider.enabled = enable;
        }

        public void EnableSeqNumber(bool enable)
        {
            seqNumber.SetActive(enable);
        }

        public void EnableSeqEndPoint()
        {
            seqEndPoint.SetActive(true);
        }

        public void DisableSeqEndPoints()
        {
            seqEndPoint.SetActive(false);
        }

        public void SetPreselectNumber(int number)
        {
            // Replaces the sequence number text with the given number; nothing here puts the
            // sequence number back.
            seqNumber.GetComponent<TextMesh>().text = number.ToString();
        }

        public void SetTrackupView(Color color, float width)
        {
            // The strip line takes the colour and width; the trackup line changes too only if
            // InitTrackupLine ran.
            SetLineColor(color);
            SetLineWidth(width);
            if (trackupLine != null)
            {
                trackupLine.color = color;
                trackupLine.lineWidth = width;
                trackupLine.active = true;
                trackupLine.Draw3D();
            }
        }

        public void DisplayTrackupBackground(float width)
        {
            // Reset to the displayed ends on each call, so it follows any change made since it was
            // last shown.
            trackupBackground.points3 = CurrentPoints();
            trackupBackground.lineWidth = width;
            trackupBackground.active = true;
            trackupBackground.Draw3D();
        }

        public void HideTrackupBackground()
        {
            trackupBackground.active = false;
        }

        //the line and its shadow between the current ends
        public void UpdateStrip()
        {
            // Both lines take fresh points from the displayed indices; call after those change, as
            // after UpdateSelectEndPoint.
            stripLine.points3 = CurrentPoints();
            stripLine.Draw3D();
            stripShadow.points3 = CurrentPoints();
            stripShadow.Draw3D();
        }

        public void UpdateStripAndTicks(float width)
        {
            // Lines to the displayed ends first, then widths, then end points to match, then the
            // leg updates its ticks for this strip.
            UpdateStrip();
            ScaleStripLineWidth(width);
            PlaceEndPoints();
            Leg.UpdateAdjustPhotoTicks(this);
        }

        public void SetLineWidth(float width)
        {
            stripLine.lineWidth = width;
            stripLine.Draw3D();
        }

        public void ScaleStripLineWidth(float width)
        {
            SetLineWidth(width);
            // The shadow stays at twice the strip width, as InitStrip made it.
            stripShadow.lineWidth = width * 2;
            stripShadow.Draw3D();
        }

        public void SetLineColor(Color color)
        {
            stripLine.color = color;
        }

        public void SetLineOverviewColor()
        {
            SetLineColor(Leg.LegColor);
        }

        public void ScaleCollider(float width)
        {
            // x is the width, y the length between the displayed ends, z fixed at 0.2. E.g. ends
            // (0,0,10) and (40,0,10) with width 0.5 give (0.5, 40, 0.2).
            Vector3[] points = CurrentPoints();
            stripCollider.size = new Vector3(width, Vector3.Distance(points[0], points[1]), .2f);
        }

        public void ScaleStripEndPoints(float scale, float offset)
        {
            foreach (GameObject endPoint in new GameObject[] { StartEndPoints.StartPoint, StartEndPoints.EndPoint })
            {
                // Keeps x and z, so the points must already be at the ends; only height and scale
                // change.
                Vector3 position = endPoint.transform.position;
                endPoint.transform.localScale = Vector3.one * scale;
                endPoint.transform.SetPosition(new Vector3(position.x, offset, position.z));
            }
        }

        //the numbers stand numberOffset beyond the ends, raised by offset
        public void ScaleStripNumbers(float scale, float scaler, float numberOffset, float offset)
        {
            // E.g. direction (1,0,0), ends (0,0,10) and (40,0,10), numberOffset 2, offset 1: start
            // number at (-2,1,10), end number at (42,1,10).
            Vector3 outward = GetFlatDirection() * numberOffset;
            Vector3 raise = new Vector3(0, offset, 0);
            startNumber.transform.SetPosition(GetFlatCurrentStartPosition() - outward + raise);
            endNumber.transform.SetPosition(GetFlatCurrentEndPosition() + outward + raise);
            // The sequence number is raised but not pushed outward, and its scale is left to
            // ScalePreselectNumber.
            seqNumber.transform.SetPosition(Flat(PhotoPosition(photoOnIndex)) + raise);
            // Start and end numbers both scale by scale times scaler.
            startNumber.transform.localScale = Vector3.one * (scale * scaler);
            endNumber.transform.localScale = Vector3.one * (scale * scaler);
        }

        public void ScalePreselectNumber(float scale)
        {
            seqNumber.transform.localScale = Vector3.one * scale;
        }
    }
}
