/*
 * Manages one leg of a flight plan. InitSubFlightPlan keeps only the strips whose legId matches
 * this leg, and copies the leg's photos. Most public methods pass draw, scale, color and enable
 * calls on to each FlyPlanStrip or FlightPlanPhotoPosition. Update runs every frame and matches
 * the isStripsEnabled, isEndpointsEnabled and isSubFlightPlanEnabled flags to LegShown and to the
 * trackup, PSU, ferry and demo modes. For end point drags, ChangeEndPoint moves the end point on
 * each call, waitBeforeSending waits for the drag to end and finds the nearest photo tick, and
 * sendCommand passes that tick's string on. The onlySendOnce counter ties these three steps
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace EvdaVan.MobileSnapSHOT
{
    public class SubFlightPlan : MonoBehaviour
    {
        /// <summary>
        /// Update sets this toggle's value, and the checkmark below, to LegShown on every frame, so
        /// any change made to them elsewhere lasts only one frame.
        /// </summary>
        public UIToggle ShowLegToggle;
        public UISprite ShowLegCheckmark;

        [Space(10)]
        [Header("Parents")]
        //for snapshot strips
        public GameObject parentStripsGameObject;
        //for snapshot photo ticks
        public GameObject parentPlannedPhotosGameObject;
        //for track view trackup photos
        public GameObject parentUpdatedPhotoBoxesGameObject;
        public GameObject parentLidarLinesGameObject;

        //checks when the show leg state changes
        private int prevLegOrder;
        /// <summary>
        /// Update compares this with LegShown to catch a show or hide change, then copies LegShown
        /// into it.
        /// </summary>
        private bool prevShown;

        //checks if strips are enabled or disabled. Snapshot.
        public bool isStripsEnabled;
        /// <summary>
        /// Set by EnableEndPoints. Update reads it to decide whether end points should be hidden or
        /// brought back, so the flag must match what EnableEndPoints last applied.
        /// </summary>
        public bool isEndpointsEnabled;
        /// <summary>
        /// Set only at the end of EnableSubFlightPlan. Update reads it to disable a leg that is
        /// hidden but still enabled.
        /// </summary>
        public bool isSubFlightPlanEnabled;

        //Endpoint drags
        public GameObject endPointTexture;
        /// <summary>
        /// Captured one second after Start by delayEndpoints and used to restore the end point
        /// color.
        /// </summary>
        public Color endPointTextureColor;
        //COLLIDERS
        public MeshRenderer[] plannedPhotosRenderer;
        public BoxCollider[] plannedPhotosColliders;
        /// <summary>
        /// Found by name in Start. ChangeEndPoint looks up dragged end points among these children
        /// by name, and uses sibling order to find the other end of the same strip.
        /// </summary>
        public Transform endPointChildren;

        /// <summary>
        /// Strip mesh matched to the dragged end point. Cleared in waitBeforeSending so the next
        /// drag looks it up again.
        /// </summary>
        private GameObject stripLine;
        /// <summary>
        /// Name of the last dragged end point. FindClosestPhoto measures from this object after the
        /// drag ends.
        /// </summary>
        private string endPointStringCopy;
        /// <summary>
        /// The sixth field of the end point name, split on ':' and ','. sendCommand and Update test
        /// it for the digits 1, 2 and 3.
        /// </summary>
        private string adjustlegID;
        /// <summary>
        /// Sibling index of the other end point of the strip being dragged: the next sibling for a
        /// Start point, the previous one for an End point.
        /// </summary>
        private int indexStartEndPoint;
        /// <summary>
        /// Strings taken with ToString from the nearest photo ticks. closestString is what
        /// sendCommand passes on.
        /// </summary>
        public string closestString, closestOtherString;
        public GameObject closest, closestOther;

        /// <summary>
        /// 0 while idle and 1 while a command is pending. ChangeEndPoint and waitBeforeSending act
        /// only at 0, and Update turns off the end point colliders of all three legs while it is 1.
        /// </summary>
        private int onlySendOnce;
        public int copyOfPhotoId;
        public bool isCommandSent;

        private GameObject stripName;
        private GameObject middleTakenPhoto, takenPhoto, centerPhoto, firstPhoto, lastPhoto;
        private float distanceFirstLastPhoto;
        private int stripID;
        private FlightPlanPhotoPosition photoPosition;
        private int numbersYo;

        //leg specific information
        public long LegID = -1;
        [Header("Leg Info")]
        public int LegID_INT = -1;
        public int LegOrder = -1;
        public bool LegShown = true;
        /// <summary>
        /// InitSubFlightPlan loads photos only when this equals Color.blue. Other legs keep
        /// whatever LegPhotos already holds.
        /// </summary>
        public Color LegColor = Color.blue;

        [Space(10)]
        [Header("Lists")]
        public List<FlyPlanStrip> LegStrips = new List<FlyPlanStrip>();
        /// <summary>
        /// Built by AddSubFlightPlanPhotos from new objects. DrawPhotoTicks later fills in each
        /// photo's leg and strip ids.
        /// </summary>
        public List<FlightPlanPhotoPosition> LegPhotos = new List<FlightPlanPhotoPosition>();
        private Dictionary<int, FlyPlanStrip> _stripDictionary = new Dictionary<int, FlyPlanStrip>();
        private Dictionary<int, FlightPlanPhotoPosition> _photoDictionary = new Dictionary<int, FlightPlanPhotoPosition>();

        //Update Strip check
        private bool isUpdateSFPLegOrder = true;

        public bool IsUpdateSFPLegOrder { get { return isUpdateSFPLegOrder; } }

        /// <summary>
        /// One-frame request that makes the next Update call EnableSubFlightPlan(LegShown). Update
        /// clears it at the end of every frame.
        /// </summary>
        public bool IsForceUpdate = true;
        /// <summary>
        /// Makes the first Update apply LegShown even when it equals prevShown's default of false.
        /// </summary>
        public bool IsFirstUpdate = true;
        /// <summary>
        /// Static, so it is shared by every leg. sendCommand sets it in demo mode, and nothing here
        /// clears it.
        /// </summary>
        static public bool demoIsCommandSent;
        /// <summary>
        /// Target position for the dragged end point, recomputed on each ChangeEndPoint call.
        /// </summary>
        private Vector3 newPositionCopy = Vector3.zero;


        /// <summary>
        /// Called right after Awake, after all objects are initialized.
        /// If the object is inactive, the Start function is not called until the object is made active.
        /// </summary>
        private void Start()
        {

            // The tick refresh is scheduled only if photo ticks are enabled when Start runs. It
            // waits four seconds, presumably to give strips and ticks time to be built.
            if (DisplayOptionCommands.isPhotoTickEnabled == true)
            {
                StartCoroutine(ForceUpdateDelay(4, new EventDelegate(delegate ()
                {
                    UpdateAllPhotoTicks();
                })));
            }

            // This coroutine never ends on its own, so the renderer array keeps being refilled
            // while the component runs.
            StartCoroutine(delayForSLR());

            // Must be set before ChangeEndPoint runs, since every end point lookup goes through
            // it.
            endPointChildren = parentStripsGameObject.FindChildTransform("Strips End Points Parent");
            StartCoroutine(delayEndpoints());

        }

        //create a delay on setting colors in order to have proper colors for the first run.
        private IEnumerator delayEndpoints()
        {
            // Reading the color at once can give the wrong value on the first run, so it waits one
            // second.
            yield return new WaitForSeconds(1f);
            // Reads the material of the first grandchild of the strips parent's second child.
            // Using .material gives this renderer its own material instance.
            endPointTextureColor = parentStripsGameObject.GetChildGameObject(1).GetChildGameObject(0).GetChildGameObject(0).GetComponent<MeshRenderer>().material.color;
        }

        /// <summary>
        /// Waits one frame and then half a second, then refills plannedPhotosRenderer every half
        /// second forever. Ticks created or deleted after Start show up in the array within about
        /// half a second.
        /// </summary>
        public IEnumerator delayForSLR()
        {
            yield return null;

            yield return new WaitForSeconds(0.5f);
            plannedPhotosRenderer = parentPlannedPhotosGameObject.GetComponentsInChildren<MeshRenderer>(true);

            while (true)
            {
                plannedPhotosRenderer = parentPlannedPhotosGameObject.GetComponentsInChildren<MeshRenderer>(true);
                yield return new WaitForSeconds(.5f);
            }
        }

        /// <summary>
        /// Runs only while a drag is active, an end point has been found, and no command is
        /// pending. Each call moves the named end point along its own up axis, then starts
        /// waitBeforeSending.
        /// </summary>
        public void ChangeEndPoint(Vector3 photo, string photoString, string endPointString)
        {

            if (DragScript.IsDrag && onlySendOnce < 1 && DragScript.isFoundEndPoint == true)
            {

                String[] photoStringSplit = photoString.Split(new Char[] { ':', ',' });
                String[] endPointStringSplit = endPointString.Split(new Char[] { ':', ',' });

                // Converts the drag position into the end point's local space, so endPoint.y is
                // how far the finger lies along that end point's up axis.
                Vector3 endPoint = endPointChildren.FindChildTransform(endPointString).InverseTransformPoint(DragScript.globalDrags);

                // The end point name must have at least six fields after splitting on ':' and ','.
                // With fewer, this index throws.
                adjustlegID = endPointStringSplit[5];

                // This pairing assumes each strip's Start point is followed directly by its End
                // point among the siblings. A name with neither word keeps the previous index.
                if (endPointChildren.FindChild(endPointString).name.Contains("Start") == true)
                {
                    indexStartEndPoint = endPointChildren.FindChild(endPointString).GetSiblingIndex() + 1;
                }
                else if (endPointChildren.FindChild(endPointString).name.Contains("End") == true)
                {
                    indexStartEndPoint = endPointChildren.FindChild(endPointString).GetSiblingIndex() - 1;
                }

                // Only the fourth comma-separated field is used, to build the strip name below.
                String[] stripSplit = endPointString.Split(new Char[] { ',' });

                // stripLine is cached for the whole drag and cleared in waitBeforeSending, so
                // this lookup runs once per drag.
                if (stripLine == null)
                {
                    for (int i = 0; i < parentStripsGameObject.GetChildGameObject(0).GetChildCount(); ++i)
                    {
                        String[] stripNameFields = parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i).name.Split(new Char[] { ',' });
                        // The strip name must have exactly the form "a,b,c,d", whose first three
                        // fields are its own and whose fourth equals the end point's fourth field.
                        // The loop does not stop at a match, so the last matching child is used.
                        string parentInfo = stripNameFields[0] + "," + stripNameFields[1] + "," + stripNameFields[2] + "," + stripSplit[3];

                        if (parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i).name.Equals(parentInfo) == true)
                        {
                            stripLine = parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(i);
                        }
                    }
                }

                // Current distance between the two end points of the strip.
                float distanceBetween = Vector3.Distance(endPointChildren.FindChild(endPointString).position,
                 endPointChildren.GetChild(indexStartEndPoint).position);

                // Diagonal of the strip mesh's world bounds. It caps how far the end points may
                // spread, at 105% of this length.
                float stripLineLength = Vector3.Distance(stripLine.GetComponent<MeshRenderer>().bounds.min,
                                                              stripLine.GetComponent<MeshRenderer>().bounds.max);

                endPointStringCopy = endPointString;

                // Nearest planned tick to the other end point. It is searched once per drag and
                // cleared in waitBeforeSending.
                if (closestOther == null)
                {
                    FindClosestPhotoOther();
                }

                float distOtherEndpoint = Vector3.Distance(endPointChildren.FindChild(endPointString).position,
                                          closestOther.GetComponent<MeshRenderer>().bounds.center);

                float distanceFirstLastEndpoint = distanceBetween - distOtherEndpoint;

                // A step that neither limiter takes leaves the end point where it is.
                newPositionCopy = endPointChildren.FindChild(endPointString).position;

                // The demo and normal branches differ only in the endPoint.y threshold, 0.1
                // against 0.
                if (!ConfigurationFilesLoader.IsDemoMode)
                {
                    //moving end point away according to photo space
                    //down limiter
                    if (endPoint.y >= 0 && distanceBetween > (endPointChildren.GetChild(indexStartEndPoint).up.y + 2f))
                    {
                        newPositionCopy = endPointChildren.FindChild(endPointString).position + endPointChildren.FindChild(endPointString).up * (endPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2));
                    }
                    //up limiter, moving up prevents other endpoints from flipping.
                    else if (endPoint.y < 0 && distanceBetween < stripLineLength * 1.05)
                    {
                        if (stripLine.GetComponent<MeshRenderer>().bounds.SqrDistance(endPointChildren.FindChild(endPointString).position) < 2)
                        {
                            newPositionCopy = endPointChildren.FindChild(endPointString).position - endPointChildren.FindChild(endPointString).up * ((-endPoint.y) * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2));
                        }
                    }
                }
                else
                {
                    //moving end point away according to photo space
                    //down limiter
                    if (endPoint.y >= 0.1 && distanceBetween > (endPointChildren.GetChild(indexStartEndPoint).up.y + 2f))
                    {
                        newPositionCopy = endPointChildren.FindChild(endPointString).position + endPointChildren.FindChild(endPointString).up * (endPoint.y * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2));
                    }
                    //up limiter, moving up prevents other endpoints from flipping.
                    else if (endPoint.y < 0.1 && distanceBetween < stripLineLength * 1.05)
                    {
                        if (stripLine.GetComponent<MeshRenderer>().bounds.SqrDistance(endPointChildren.FindChild(endPointString).position) < 2)
                        {
                            newPositionCopy = endPointChildren.FindChild(endPointString).position - endPointChildren.FindChild(endPointString).up * ((-endPoint.y) * (FingerGesturesExtensions.Inches(ConfigurationFilesLoader.CameraController_Instance.GetCameraDistance()) * 2));
                        }
                    }
                }

                //update the new position for the endpoint
                endPointChildren.FindChild(endPointString).SetPosition(newPositionCopy);

                // Shows the planned ticks during the drag, but only when the leg has fewer than
                // plannedPhotoMAX photos.
                if (LegPhotos.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
                {
                    parentPlannedPhotosGameObject.SetActive(true);
                }
                // Each call starts its own coroutine. All of them resume when the drag ends, and
                // only the first one to see onlySendOnce at 0 sends.
                StartCoroutine(waitBeforeSending());
            }
        }

        /// <summary>
        ///Only finds the closest photo for the endpoint.
        /// </summary>
        /// <returns></returns>
        private GameObject FindClosestPhoto()
        {
            // Searches every active object in the scene tagged PhotoPosition, from any leg, and
            // compares squared distances, which give the same order as real distances. Each tagged
            // object needs a MeshRenderer. If no tag matches, closest keeps its old value, which
            // waitBeforeSending has set to null after the last use.
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("PhotoPosition");
            float distance = Mathf.Infinity;

            foreach (GameObject go in gos)
            {
                Vector3 diff = (go.GetComponent<MeshRenderer>().bounds.center) -
                (endPointChildren.FindChild(endPointStringCopy).GetComponent<MeshRenderer>().bounds.center);
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    closest = go;
                    distance = curDistance;
                }
            }

            return closest;
        }

        /// <summary>
        ///Only finds the 2nd closest photo to the first for the endpoint.
        /// </summary>
        private GameObject FindClosestPhotoOther()
        {

            // Unlike FindClosestPhoto, this looks only at this leg's planned photo parent, and
            // measures from the other end point at indexStartEndPoint, not from the dragged one.
            // Children without the PhotoPosition tag are skipped.
            GameObject[] gosOther;
            gosOther = parentPlannedPhotosGameObject.GetChildrenArray();
            float distanceOther = Mathf.Infinity;

            for (int i = 0; i < gosOther.Length; i++)
            {

                if (gosOther[i].CompareTag("PhotoPosition"))
                {

                    Vector3 diffOther = (gosOther[i].GetComponent<MeshRenderer>().bounds.center) -
                    (endPointChildren.GetChildGameObject(indexStartEndPoint).GetComponent<MeshRenderer>().bounds.center);
                    float curDistanceOther = diffOther.sqrMagnitude;
                    if (curDistanceOther < distanceOther)
                    {
                        closestOther = gosOther[i];
                        distanceOther = curDistanceOther;
                    }
                }
            }

            return closestOther;
        }

        private IEnumerator waitBeforeSending()
        {
            // Waits one frame so the ChangeEndPoint call that started this coroutine has finished
            // before the drag state is checked.
            yield return null;

            yield return new WaitUntil(() => DragScript.IsDrag == false);

            // onlySendOnce is bumped below, so repeated calls during one drag send one command. It
            // goes back to 0 in sendCommand, or at once if no closest photo is found.
            if (DragScript.IsDrag == false && onlySendOnce < 1)
            {

                closestOtherString = closestOther.ToString();
                // Clearing these makes the next drag look up its strip and the other end's nearest
                // tick again.
                stripLine = null;
                closestOther = null;

                onlySendOnce++;
                // Measures from the dragged end point at its final position after the drag.
                FindClosestPhoto();

                if (closest != null)
                {
                    closestString = closest.ToString();
                    closest = null;

                    yield return null;
                    // Runs one frame after the nearest tick is stored, and onlySendOnce stays at 1
                    // until sendCommand ends.
                    StartCoroutine(sendCommand());
                }
                else
                {
                    onlySendOnce = 0;
                }
            }
            yield break;

        }

        /// <summary>
        /// All three digit branches make the same call, so any adjustlegID containing 1, 2 or 3
        /// sends closestString. One containing none of these sends nothing, but still resets
        /// onlySendOnce.
        /// </summary>
        private IEnumerator sendCommand()
        {
            print(closestString);
            if (ConfigurationFilesLoader.IsDemoMode == true)
            {
                demoIsCommandSent = true;
            }

            yield return null;

            if (adjustlegID.Contains("1") == true)
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);
            }
            else if (adjustlegID.Contains("2") == true)
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);
            }
            else if (adjustlegID.Contains("3") == true)
            {
                ConfigurationFilesLoader.SnapShotInteraction_Instance.UpdateSelectEndPoint(closestString);
            }

            yield return null;

            // Resetting lets the next drag send. Update also turns the end point colliders back on
            // once this reaches 0, as long as nothing is selected.
            onlySendOnce = 0;

            yield break;

        }

        private void Update()
        {
            // Trackup always hides the planned ticks. Outside trackup, they are shown when there
            // are fewer than plannedPhotoMAX and hidden when there are more. A count exactly at
            // the maximum matches neither case and leaves the current state.
            if (ConfigurationFilesLoader.CameraController_Instance.IsTrackup == true)
            {
                parentPlannedPhotosGameObject.SetActive(false);
            }
            else if (!ConfigurationFilesLoader.CameraController_Instance.IsTrackup && (LegPhotos.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX))
            {
                parentPlannedPhotosGameObject.SetActive(true);
            }
            else if (LegPhotos.Count > ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
            {
                parentPlannedPhotosGameObject.SetActive(false);
            }

            if (DragScript.IsDrag == false)
			{
                // isFoundEndPoint is cleared on every frame without a drag, so ChangeEndPoint only
                // acts after a new find during the current drag.
                DragScript.isFoundEndPoint = false;
            }

            //toggle off colliders for the photo once endpoint is selected.
            if ((DragScript.isEndPointSelected == true || onlySendOnce == 1))
            {
                // Each leg's Update reaches all three legs through FlyPlanLoader. Any one leg that
                // has a selection or a pending command turns off the end point colliders for all
                // of them.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableEndPointsColliders(false);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableEndPointsColliders(false);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableEndPointsColliders(false);
            }
            else if (DragScript.isEndPointSelected == false && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine == true)
            {

                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan1.EnableEndPointsColliders(true);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan2.EnableEndPointsColliders(true);
                ConfigurationFilesLoader.FlyPlanLoader_Instance.SubFlightPlan3.EnableEndPointsColliders(true);
            }

            // If endPointTexture is set before any drag has set adjustlegID, the Contains checks
            // below have no string to test.
            if (endPointTexture != null)
            {
                //change back to the selected color only.
                if (isCommandSent == true)
                {
                    endPointTexture.GetComponent<MeshRenderer>().material.color = endPointTextureColor;
                    endPointTexture = null;
                }
                else if (adjustlegID.Contains("1") == true)
                {
                    endPointTexture.GetComponent<MeshRenderer>().material.color = Color.blue;
                }
                else if (adjustlegID.Contains("2") == true)
                {
                    endPointTexture.GetComponent<MeshRenderer>().material.color = Color.red;
                }
                else if (adjustlegID.Contains("3") == true)
                {
                    endPointTexture.GetComponent<MeshRenderer>().material.color = Color.black;
                }
            }

            // Reapplies each strip once, on the frame after a leg order update is requested or on
            // the first frame.
            if (isUpdateSFPLegOrder)
            {
                UpdateSubFlightPlanLegOrder();
                isUpdateSFPLegOrder = false;
            }

            // Only one branch of this chain runs per frame. A show change or force comes first,
            // then disabling a hidden leg that is still enabled, then hiding end points in
            // trackup.
            if (prevShown != LegShown || IsForceUpdate || IsFirstUpdate)
            {
                EnableSubFlightPlan(LegShown);
                prevShown = LegShown;
                IsFirstUpdate = false;
            }
            else if (!LegShown && isSubFlightPlanEnabled == true)
            {
                EnableSubFlightPlan(false);
            }
            else if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode == true && (LegShown == true && isEndpointsEnabled == true))
            {
                EnableEndPoints(false);
            }

            // EnableEndPoints(false) clears isEndpointsEnabled, so this runs once rather than
            // every frame.
            if (FlyPlanLoader.globBoolRecord.is_PSU_job == true && isEndpointsEnabled == true && isStripsEnabled == true)
            {
                EnableStripNumbers(false);
                EnableEndPoints(false);
            }

            // No flag check here, so in ferry mode numbers and end points are hidden again on
            // every frame.
            if (FerryModeButtonScript.isFerryMode == true)
            {
                EnableStripNumbers(false);
                EnableEndPoints(false);
            }

            // End points come back automatically only before a run starts and outside trackup, PSU
            // and ferry modes.
            if (LegShown && !ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted && isEndpointsEnabled == false && !FlyPlanLoader.globBoolRecord.is_PSU_job && !FerryModeButtonScript.isFerryMode && !ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                //show endpoints
                EnableEndPoints(true);
            }

            // Clearing isStripsEnabled makes this run once per trackup entry.
            // EnableStripPhotoTicks does nothing for legs with fewer than plannedPhotoMAX photos.
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode && LegShown && isStripsEnabled == true)
            {
                EnableStrips(false);
                EnableStripPhotoTicks(false);
                isStripsEnabled = false;
            }

            if (ShowLegCheckmark != null)
            {
                ShowLegCheckmark.enabled = LegShown;
            }

            if (ShowLegToggle != null)
            {
                ShowLegToggle.value = LegShown;
            }

            // Cleared only after its use above, so a force request lasts exactly one frame.
            IsForceUpdate = false;

            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
            {
                // While ticks are hidden, these two trackup flags are cleared on every frame.
                ConfigurationFilesLoader.TrackupView_Instance.isRefreshSelectedPhotos = false;
                ConfigurationFilesLoader.TrackupView_Instance.IsSetTrackupPhotosList = false;
            }

        }

		/// <summary>
		/// LegID is set before the strips are filtered, because AddSubFlightPlanStrips compares
		/// against it. Call this before the Draw methods, since they work through LegStrips and
		/// LegPhotos.
		/// </summary>
		public void InitSubFlightPlan(long legid, int legorder, bool legshown, Color legcolor, List<FlyPlanStrip> strips, List<FlightPlanPhotoPosition> photos)
		{
			LegID = legid;
			LegID_INT = (int)legid;
			LegOrder = legorder;
			LegShown = legshown;
			LegColor = legcolor;

			AddSubFlightPlanStrips(strips);
			if (LegColor == Color.blue)
			{
				AddSubFlightPlanPhotos(photos);
			}
			if (ConfigurationFilesLoader.IsDemoMode && LegID_INT > 1)
			{
				// In demo mode, only legs whose id is 0 or 1 keep their children active.
				gameObject.SetActiveChildren(false);
			}
		}

		/// <summary>
		/// Replaces LegStrips on each call. An empty list or no matching legId leaves it empty.
		/// </summary>
		public void AddSubFlightPlanStrips(List<FlyPlanStrip> allStripList)
		{
			LegStrips = new List<FlyPlanStrip>();
			for (int index = 0; index < allStripList.Count; index++)
			{
				FlyPlanStrip strip = allStripList[index];
				if (strip.legId == LegID)
				{
					LegStrips.Add(strip);
				}
			}
		}

		public void AddSubFlightPlanPhotos(List<FlightPlanPhotoPosition> allPhotosList)
		{
			// Over plannedPhotoMAX, every tenth photo of the list is copied. For example, 5000
			// photos gives 500: the 1st, the 11th, the 21st and so on. Copies are new objects, so
			// the caller's list is left untouched.
			if (allPhotosList.Count > ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
			{
				LegPhotos = new List<FlightPlanPhotoPosition>();
				// Integer division drops the remainder. For example, 5009 photos give 500 copies,
				// from index 0 to index 4990, and the last nine are skipped.
				for (int index = 0; index < allPhotosList.Count / 10; index++)
				{
					FlightPlanPhotoPosition photo = new FlightPlanPhotoPosition();
					photo.id = allPhotosList[index * 10].id;
					photo.idServerAssigned = allPhotosList[index * 10].idServerAssigned;
					photo.position = allPhotosList[index * 10].position;
					LegPhotos.Add(photo);
				}
			}
			else
			{
				// At or below plannedPhotoMAX, every photo is copied one for one. Only id,
				// idServerAssigned and position are copied, and all other fields start at their
				// defaults.
				LegPhotos = new List<FlightPlanPhotoPosition>();
				for (int index = 0; index < allPhotosList.Count; index++)
				{
					FlightPlanPhotoPosition photo = new FlightPlanPhotoPosition();
					photo.id = allPhotosList[index].id;
					photo.idServerAssigned = allPhotosList[index].idServerAssigned;
					photo.position = allPhotosList[index].position;
					LegPhotos.Add(photo);
				}
			}
		}

		/// <summary>
		/// The trackup line is built only when the plan uses strip segments.
		/// </summary>
		public void DrawStrips()
		{
			foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.InitStrip();
                strip.InitStripCollider();
                if (FlyPlanLoader.boolRecord.StripSegmentPlan == true)
                {
                    strip.InitTrackupLine();
                }
			}
		}

		/// <summary>
		/// Assigns each photo its strip, which UpdateAdjustPhotoTicks and
		/// EnableDemoPhotoTickColliders match on. Call this after the strips are loaded.
		/// </summary>
		public void DrawPhotoTicks()
		{
            //get and draw photos
			foreach (FlightPlanPhotoPosition photo in LegPhotos)
			{
				photo.photolegID = LegID;
				photo.photolegID_INT = (int)LegID;
                photo.DisplayPhotoTick();

				//match the photos to their respective strips
				foreach (FlyPlanStrip strip in LegStrips)
				{
					// Ranges include both ends, and the first strip that contains the id wins.
					// With strips covering 0–9 and 10–19, photo 10 goes to the second one. A photo
					// that no range contains keeps its current stripID.
					if (photo.id >= strip.firstPhotoIndex && photo.id <= strip.lastPhotoIndex)
					{
						photo.stripID = strip.id;
						break;
					}
				}

				if (photo.photoLine != null) //if the SLR is disabled or hasn't loaded.
                {
                    // The name packs the photo, leg and strip ids into one string, so a tick's
                    // object can be traced back to its photo.
                    photo.photoLine.vectorObject.name = "Photo id:" + photo.id + ",legId:" + photo.photolegID + ",stripId:" + photo.stripID; //debug for hiding and showing strips, slow loading of photo ticks.
                }
            }

			if (LegPhotos.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
			{
				parentPlannedPhotosGameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Hides every strip background of this leg, then draws only on SnapShotInteraction's
		/// SelectedStrip, which is not looked up in LegStrips.
		/// </summary>
		public void DrawTrackupBackground()
        {
            //making all other strips hidden
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.HideTrackupBackground();
            }

            float scaledWidth;
            if (ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode)
            {
                scaledWidth = ConfigurationFilesLoader.TrackupView_Instance.PhotoLineWidthScale * 2;
            }
            else if (ThirdPersonButtonScript.IsThirdPerson)
            {
                scaledWidth = ConfigurationFilesLoader.TrackupView_Instance.TPLineWidthScale * 2;
            }
            else
            {
                scaledWidth = ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth;
            }
            // For example, a photo line width scale of 0.6 doubles to 1.2 and is clamped to 0.9. A
            // width of 0.02 becomes 0.1.
            scaledWidth = Mathf.Clamp(scaledWidth, .1f, 0.9f);

            ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.DisplayTrackupBackground(scaledWidth);

        }

        public void HideTrackupBackgrounds()
        {
            //making all other strips hidden
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.HideTrackupBackground();
            }
        }

		public void DrawStartEndPoints()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.InitStartEndPoints();
            }
        }

        /// <summary>
        /// Each strip's numbers get a slightly lower offset: 0, -0.005, -0.01 and so on.
        /// ScaleStripNumbers steps the other way, from 0 upward.
        /// </summary>
        public void DrawStripNumbers()
        {
            float offset = 0.005f;
            float currOffset = 0;

			foreach (FlyPlanStrip strip in LegStrips)
			{
                strip.InitStripNumbers(currOffset);
                currOffset -= offset;
			}
        }

        /// <summary>
        /// Only records the new values. The next Update reapplies the strips, and applies the show
        /// state once LegShown differs from prevShown.
        /// </summary>
        public void UpdateSubFlightPlanInfo(int legOrder, bool shown)
        {
            LegOrder = legOrder;
            LegShown = shown;
            isUpdateSFPLegOrder = true;
        }

        public void UpdateSubFlightPlanLegOrder()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.UpdateStrip();
            }
        }

		/// <summary>
		/// Only strips flagged as changed are redrawn, and their flags are cleared. The flight plan
		/// scaler runs even when no strip changed.
		/// </summary>
		public void UpdateStrips(float width)
		{
			for (int index = 0; index < LegStrips.Count; index++)
			{
				if (LegStrips[index].displayedPhotoIndicesChangedByUpdate)
				{
					LegStrips[index].UpdateStripAndTicks(width);
					LegStrips[index].displayedPhotoIndicesChangedByUpdate = false;
				}
			}

			ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
		}

		/// <summary>
		/// For a shown leg, ticks are set strip by strip. For a hidden leg, every photo's tick
		/// simply follows photoTicksShow, so ticks stay visible there whenever that setting is on.
		/// </summary>
		public void UpdateAllPhotoTicks()
        {
            //update strip photo ticks
            if (LegShown == true)
            {
                foreach (FlyPlanStrip strip in LegStrips)
                {
                    UpdateAdjustPhotoTicks(strip);
                }
            }
            else
            {

                foreach (FlightPlanPhotoPosition photo in LegPhotos)
                {
                    if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                    {
                        photo.EnablePhotoTick(false);
                    }
                    else
                    {
                        photo.EnablePhotoTick(true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ticks of one strip, matched by the stripID that DrawPhotoTicks gave each photo.
        /// Photos that no strip claimed are not touched.
        /// </summary>
        public void UpdateAdjustPhotoTicks(FlyPlanStrip strip)
        {
            if (LegShown == true)
            {
                foreach (FlightPlanPhotoPosition photo in LegPhotos)
                {

                    if (photo.stripID == strip.id)
                    {

                        //& firstpass handling
                        if (((photo.id >= strip.displayedFirstPhotoIndex) && (photo.id <= strip.displayedLastPhotoIndex))
                    || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                        {
                            // In this branch and the last, IsDisablePhotoTick becomes the opposite
                            // of photoTicksShow.
                            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                            {
                                photo.IsDisablePhotoTick = true;
                            }
                            else
                            {
                                photo.IsDisablePhotoTick = false;
                            }

                        }
                        else if(ConfigurationFilesLoader.FlyPlanLoader_Instance.IsResetTicks && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                        {
                            
                        }
                        else
                        {
                            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
                            {
                                photo.IsDisablePhotoTick = true;
                            }
                            else
                            {
                                photo.IsDisablePhotoTick = false;
                            }
                        }
                        
                        // Applies the flag as set above. If the empty branch ran, the flag kept
                        // its earlier value.
                        photo.EnablePhotoTick(!photo.IsDisablePhotoTick);
                        
                    }

                }

                // Called once per call, after all photos. UpdateAllPhotoTicks therefore calls it
                // once for each strip.
                ConfigurationFilesLoader.FlyPlanLoader_Instance.CheckAdjustList();
            }
        }

        public void UpdateStripsLineWidth(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.SetLineWidth(width);
            }
        }

        /// <summary>
        /// Unlike UpdateStrips, this redraws every strip whether or not it changed, does not clear
        /// the change flags, and does not call the scaler.
        /// </summary>
        public void UpdatePlannedPhotos(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.UpdateStripAndTicks(width);
            }
        }
        //PSU normal color
        public void SetStripsDefaultColor()
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.SetLineOverviewColor();
            }
        }

        public void SetStripsColor(Color color)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.SetLineColor(color);
            }
        }

        //snapshot feature when in the two different views.
        public void ScaleStrips(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)

            {
                strip.ScaleStripLineWidth(width);
            }

            if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPreselectActive)
            {
                ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.lineWidth = width;
                ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();
            }
        }

        public void ScaleStripColliders(float width)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleCollider(width);
            }
        }

        /// <summary>
        /// Works only while photo ticks are enabled. Whether the parent is switched on depends on
        /// the photo count of the whole plan, not this leg's. Ticks are scaled only while the
        /// parent itself is active, and the state of its own parents is not checked.
        /// </summary>
        public void ScalePhotos(float scale, float width)
        {
            if (DisplayOptionCommands.isPhotoTickEnabled == true)
            {
                if (ConfigurationFilesLoader.FlyPlanLoader_Instance.photoPositions.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
                {
                    parentPlannedPhotosGameObject.SetActive(true);
                }

                if (parentPlannedPhotosGameObject.activeSelf)
                {
                    foreach (FlightPlanPhotoPosition photo in LegPhotos)
                    {
                        photo.photolegID = LegID;
                        photo.photolegID_INT = (int)LegID;
                        photo.ScalePhotoPosition(scale, width);
                    }
                }
            }
        }

        /// <summary>
        /// End point offsets rise by 0.005 for each strip: 0, 0.005, 0.01 and so on.
        /// </summary>
        public void ScaleStripEndPoints(float scale)
        {
            float offset = 0.005f;
            float currOffset = 0;

            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleStripEndPoints(scale, currOffset);
                currOffset += offset;
            }
        }

        /// <summary>
        /// Offsets rise by 0.005 per strip, the opposite direction to DrawStripNumbers.
        /// </summary>
        public void ScaleStripNumbers(float scale, float scaler, float numberoffset)
        {
            float offset = 0.005f;
            float currOffset = 0;

            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScaleStripNumbers(scale, scaler, numberoffset, currOffset);
                currOffset += offset;
            }
        }

        public void ScaleStripPreselectNumbers(float scale)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.ScalePreselectNumber(scale);
            }
        }

        /// <summary>
        /// Does nothing once a demo run has started. Strip colliders are always turned off. The
        /// tick enable step only acts on legs with at least plannedPhotoMAX photos, and
        /// UpdateAllPhotoTicks then sets each tick from the strip ranges. The enabled flag is
        /// recorded last.
        /// </summary>
        public void EnableSubFlightPlan(bool enable)
        {
            if (ConfigurationFilesLoader.IsDemoMode == true && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted == true)
            {
                return;
            }
            EnableStrips(enable);
            EnableStripColliders(false);
            EnableStripNumbers(enable);
            EnableStripPhotoTicks(true);
            if (ConfigurationFilesLoader.IsDemoMode == false && ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine == false)
            {
                EnablePhotoTickColliders(false);
            }
            EnableEndPoints(enable);
            UpdateAllPhotoTicks();
            isSubFlightPlanEnabled = enable;
        }

        public void EnableSubFlightPlanAdjust(bool enable)
		{
			// Set even for a hidden leg. The next Update therefore reruns
			// EnableSubFlightPlan(LegShown), which turns tick colliders off again unless in demo
			// or adjust-line mode.
			IsForceUpdate = true;

            if (LegShown == false) //return if false.
            {
                return;
            }

            EnableEndPointsColliders(enable);
            if (FlyPlanLoader.boolRecord.photoTicksShow == false)
            {
                EnableStripPhotoTicks(false);
            }
            else
            {
                EnableStripPhotoTicks(DisplayOptionCommands.isPhotoTickEnabled);  //enable according to toggle.
            }

            // Tick colliders follow the argument whatever the tick visibility set above.
            EnablePhotoTickColliders(enable);
        }

        /// <summary>
        /// A hidden leg is always disabled. In PSU jobs only single-shot markers follow the
        /// argument, while lines, shadows and numbers are turned off. isStripsEnabled records the
        /// value actually applied.
        /// </summary>
        public void EnableStrips(bool enable)
        {
            if (LegShown == false)
                enable = false;

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (FlyPlanLoader.globBoolRecord.is_PSU_job == true)
                {
                    strip.EnableSingleShot(enable);
                    strip.EnableStrip(false);
                    strip.EnableStripShadow(false);
                    strip.EnableStripNumbers(false);
                    
                }
                else
                {
                    strip.EnableStrip(enable);
                    strip.EnableStripShadow(enable);
                    strip.EnableStripNumbers(enable);
                    if (strip.isSinglePhotoStrip == true)
                    {
                        strip.EnableSingleShot(enable);
                    }
                }

            }
            isStripsEnabled = enable;
        }

        /// <summary>
        /// Only enabling is refused for a hidden leg, so disabling always goes through. Unlike
        /// EnableStrips, this does not update isStripsEnabled.
        /// </summary>
        public void EnableAllStrips(bool enable)
        {
            if (LegShown == false && enable == true) //return if false.
                return;

			RenderHelper.ToggleObjectsMeshRenderer("FlyPlanStrip", enable);

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (FlyPlanLoader.globBoolRecord.is_PSU_job == true)
                {
                    strip.EnableSingleShot(enable);
                    strip.EnableStripNumbers(false);
                    strip.EnableStrip(false);
                    strip.EnableStripShadow(false);
                }
                else
                {
                    strip.EnableStrip(enable);
                    strip.EnableStripNumbers(enable);
                    strip.EnableStripShadow(enable);
                    if (strip.isSinglePhotoStrip == true)
                    {
                        strip.EnableSingleShot(enable);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on strip id only, not sectionId, and stops at the first match. Enabling hides
        /// the shadow, and disabling leaves it as it is. The strip's displayed photo range is
        /// copied into the trackup view.
        /// </summary>
        public void EnableSelectedStrip(bool enable)
        {

            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.id.Equals(ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id))
                {
                    strip.EnableStrip(enable);
                    if (enable == true)
                        strip.EnableStripShadow(false);
                    strip.SetTrackupView(Color.blue, ConfigurationFilesLoader.TrackupView_Instance.SelectedLineWidth);
                    ConfigurationFilesLoader.TrackupView_Instance.FirstPhotoIndex = strip.displayedFirstPhotoIndex;
                    ConfigurationFilesLoader.TrackupView_Instance.LastPhotoIndex = strip.displayedLastPhotoIndex;

                    if (LegPhotos.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX &&
                        ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine)
                    {
                        Debug.Log(strip);
                        // turn back on ticks
                        parentPlannedPhotosGameObject.SetActive(true);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Enabling is turned into disabling while the run select object is active in the
        /// hierarchy.
        /// </summary>
        public void EnableStripColliders(bool enable)
        {
            //Enable/Disable the strip colliders
            if (enable == true && ConfigurationFilesLoader.RunSelectScript_Instance.gameObject.activeInHierarchy == true)
            {
                enable = false;
            }

            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableStripCollider(enable);
            }
        }

        public void EnableStripPhotoTicks(bool enable)
        {
            // For example, with plannedPhotoMAX at 1000, a leg with 400 photos returns here and
            // its ticks keep their state. Only legs at or over the maximum are toggled.
            if (LegPhotos.Count < ConfigurationFilesLoader.FlyPlanLoader_Instance.plannedPhotoMAX)
            {
                return;
            }
            foreach (FlightPlanPhotoPosition photo in LegPhotos)
            {
                photo.EnablePhotoTick(enable);
            }
        }

        public void EnableEndPoints(bool enable)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableEndPoints(enable);
            }
            isEndpointsEnabled = enable;
        }

        public void EnableEndPointsColliders(bool enable)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableEndPointColliders(enable);
                if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsAdjustLine == true)
                {
                    // In adjust-line mode both end point colliders are set to 2 by 2 by 0.2 on
                    // every call, including calls that disable them.
                    strip.StartEndPoints.EndCollider.size = new Vector3(2, 2, .2f);
                    strip.StartEndPoints.StartCollider.size = new Vector3(2, 2, .2f);
                }
            }
        }

        public void EnablePhotoTickColliders(bool enable)
        {
            foreach (FlightPlanPhotoPosition photo in LegPhotos)
            {
                photo.EnablePhotoTickCollider(enable);
            }
        }

        /// <summary>
        /// In demo mode only ticks on the selected strip follow the argument. Outside demo mode,
        /// and on other strips, every collider is turned off.
        /// </summary>
        public void EnableDemoPhotoTickColliders(bool enable)
        {
            foreach (FlightPlanPhotoPosition photo in LegPhotos)
            {
                if (ConfigurationFilesLoader.IsDemoMode && photo.stripID == ConfigurationFilesLoader.SnapShotInteraction_Instance.SelectedStrip.id)
                {
                    photo.EnablePhotoTickCollider(enable);
                }
                else
                {
                    photo.EnablePhotoTickCollider(false);
                }
            }
        }

        public void EnableStripNumbers(bool enable)
        {
            foreach (var LegStrip in LegStrips)
            {
                LegStrip.EnableStripNumbers(enable);
            }
        }

        public void EnableStripSeqNumbers(bool enable)
        {
            foreach (FlyPlanStrip strip in LegStrips)
            {
                strip.EnableSeqNumber(enable);
            }
        }

        /// <summary>
        /// Does nothing for a hidden leg. Sequence numbers are hidden for numbers of 0 or less,
        /// after a run starts, and in ferry mode. Sequence 1 also draws the preselect line. Clears
        /// IsProcessPreselect at the end.
        /// </summary>
        public void SetPreselectOrder()
        {
            if (LegShown == false) return;
            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.sequenceNumber <= 0 || ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted ||
                    ConfigurationFilesLoader.FerryPlanLoader_Instance.IsFerryMode)
                {
                    strip.EnableSeqNumber(false);
                }
                else
                {
                    strip.EnableSeqNumber(true);
                    strip.SetPreselectNumber(strip.sequenceNumber);
                    if (strip.sequenceNumber == 1)
                    {
                        Vector3 currentEndPos;
                        if (strip.photoOnIndex == strip.firstPhotoIndex)
                        {
                            currentEndPos = strip.GetFlatCurrentStartPosition();
                        }
                        else
                        {
                            currentEndPos = strip.GetFlatCurrentEndPosition();
                        }
                        // Starts both points at the active end, then pushes the second one
                        // outward. At the first photo it moves against the strip direction, and
                        // otherwise along it.
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3 =
                            new Vector3[] {currentEndPos, currentEndPos};
                        Vector3 direction = strip.GetFlatDirection();
                        // Only x and z are scaled, so the line stays flat. For example, direction
                        // (2, 0, 1) with a scaler of 5 gives (10, 0, 5).
                        Vector3 newDirection = Vector3.Scale(direction,
                            new Vector3(ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler, 1,
                                ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler));
                        if (strip.photoOnIndex == strip.firstPhotoIndex)
                        {
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] -= newDirection;
                        }
                        else
                        {
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] += newDirection;
                        }
                        
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.active = true;
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();
                    }
                }
                if (strip.photoOnIndex <= 0)
                {
                    strip.DisableSeqEndPoints();
                }
                else
                {
                    strip.EnableSeqEndPoint();
                }
            }

            ConfigurationFilesLoader.FlyPlanLoader_Instance.IsProcessPreselect = false;
        }

        /// <summary>
        /// Unlike SetPreselectOrder, this shows numbers for any nonzero sequence, negative ones
        /// included, ignores run and ferry state, and leaves IsProcessPreselect as it is.
        /// </summary>
        public void ActivatePreselectOrder()
        {
            if (LegShown == false) return;
            foreach (FlyPlanStrip strip in LegStrips)
            {
                if (strip.sequenceNumber != 0)
                {
                    strip.EnableSeqNumber(true);
                    strip.SetPreselectNumber(strip.sequenceNumber);
                }
                if (strip.sequenceNumber == 1)
                {
                    Vector3 currentEndPos;
                    if (strip.photoOnIndex == strip.firstPhotoIndex)
                    {
                        currentEndPos = strip.GetFlatCurrentStartPosition();
                    }
                    else
                    {
                        currentEndPos = strip.GetFlatCurrentEndPosition();
                    }
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3 =
                        new Vector3[] {currentEndPos, currentEndPos};
                    Vector3 direction = strip.GetFlatDirection();
                    Vector3 newDirection = Vector3.Scale(direction,
                        new Vector3(ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler, 1,
                            ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLineScaler));
                    if (strip.photoOnIndex == strip.firstPhotoIndex)
                    {
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] -= newDirection;
                    }
                    else
                    {
                        ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.points3[1] += newDirection;
                    }
                    
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.active = true;
                    ConfigurationFilesLoader.FlyPlanLoader_Instance.PreselectLine.Draw3D();
                }
                if (strip.photoOnIndex <= 0)
                {
                    strip.DisableSeqEndPoints();
                }
                else
                {
                    strip.EnableSeqEndPoint();
                }
            }
        }

        /// <summary>
        /// Looks at the strip ids first, then the user ids, with sectionId required to match in
        /// both passes. A match on id anywhere in the list beats an earlier match on user id.
        /// Returns null and logs an error when neither pass matches.
        /// </summary>
        public FlyPlanStrip GetStripByID(int runId, int sectionId)
        {
            foreach (var strip in LegStrips)
            {
                if (strip.id == runId && strip.sectionId == sectionId)
                {
                    return strip;
                }
            }

            foreach (var strip in LegStrips)
            {
                if (strip.userId == runId && strip.sectionId == sectionId)
                {
                    return strip;
                }
            }

            Debug.LogError("Cannot find a strip with no matching run id " + runId + ", section id " + sectionId + ", and leg id " + LegID);
            return null;
        }


        public IEnumerator ForceUpdateDelay(float delay, EventDelegate del)
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 holds the delegate back.
            yield return new WaitForSeconds(delay);
            del.Execute();
        }

        /// <summary>
        /// Brings the leg back after a demo run. EnableStrips still keeps hidden legs off, and
        /// strip colliders stay off while run select is active. Temporary photos are cleared last.
        /// </summary>
        public void SubFlightPlanExitDemoRun()
        {
            EnableStrips(true);
            EnableStripColliders(true);
            EnableStripPhotoTicks(true);
            EnablePhotoTickColliders(false);
            EnableEndPoints(true);
            UpdateAllPhotoTicks();
            ConfigurationFilesLoader.FlyPlanLoader_Instance.DisableTempPhotos();
        }
    }
}
