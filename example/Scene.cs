// Unity's part: the scene that Unity would load for the flight plan, built in code, and a small
// plan for it. The example and the tests both start from here.
using System.Collections.Generic;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// A new scene: the camera high over the map, one object for each of the plan's components,
    /// an inactive run select panel, and three legs; the settings as a configuration file gives
    /// them, nothing dragged or toggled yet.
    /// </summary>
    public static FlyPlanLoader Build()
    {
        Frames.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(20, 48, 50);
        ConfigurationFilesLoader.CameraController_Instance = camera.AddComponent<CameraController>();
        ConfigurationFilesLoader.FlyPlanLoader_Instance = new GameObject("Fly Plan Loader").AddComponent<FlyPlanLoader>();
        ConfigurationFilesLoader.SnapShotInteraction_Instance = new GameObject("SnapShot Interaction").AddComponent<SnapShotInteraction>();
        ConfigurationFilesLoader.TrackupView_Instance = new GameObject("Trackup View").AddComponent<TrackupView>();
        ConfigurationFilesLoader.FerryPlanLoader_Instance = new GameObject("Ferry Plan Loader").AddComponent<FerryPlanLoader>();
        ConfigurationFilesLoader.AirspaceLoader_Instance = new GameObject("Airspace Loader").AddComponent<AirspaceLoader>();
        ConfigurationFilesLoader.ObjectScaler_Instance = new GameObject("Object Scaler").AddComponent<ObjectScaler>();
        GameObject runSelect = new GameObject("Run Select Panel");
        runSelect.SetActive(false);
        ConfigurationFilesLoader.RunSelectScript_Instance = runSelect.AddComponent<RunSelectScript>();

        ConfigurationFilesLoader.IsDemoMode = false;
        FlyPlanLoader.boolRecord = new BoolRecord { photoTicksShow = true };
        FlyPlanLoader.globBoolRecord = new BoolRecord();
        DisplayOptionCommands.isPhotoTickEnabled = true;
        FerryModeButtonScript.isFerryMode = false;
        ThirdPersonButtonScript.IsThirdPerson = false;
        DragScript.IsDrag = DragScript.isFoundEndPoint = DragScript.isEndPointSelected = false;

        FlyPlanLoader loader = ConfigurationFilesLoader.FlyPlanLoader_Instance;
        loader.SubFlightPlan1 = BuildLeg(1);
        loader.SubFlightPlan2 = BuildLeg(2);
        loader.SubFlightPlan3 = BuildLeg(3);
        return loader;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static SubFlightPlan BuildLeg(int number)
    {
        GameObject legObject = new GameObject("Sub Flight Plan " + number);
        SubFlightPlan leg = legObject.AddComponent<SubFlightPlan>();
        leg.parentStripsGameObject = Child(legObject, "Strips Parent");
        Child(leg.parentStripsGameObject, "Strip Lines");
        Child(leg.parentStripsGameObject, "Strips End Points Parent");
        leg.parentPlannedPhotosGameObject = Child(legObject, "Planned Photos Parent");
        leg.ShowLegToggle = new GameObject("Show Leg " + number).AddComponent<UIToggle>();
        leg.ShowLegCheckmark = Child(leg.ShowLegToggle.gameObject, "Checkmark").AddComponent<UISprite>();
        return leg;
    }

    /// <summary>
    /// Loads three legs of parallel strips 10 apart, each strip with a photo every 10 along x;
    /// strip s of leg l has id l * 100 + s and sequence number s.
    /// </summary>
    public static void LoadPlan(FlyPlanLoader loader, int stripsPerLeg = 3, int photosPerStrip = 5)
    {
        List<FlyPlanStrip> strips = new List<FlyPlanStrip>();
        List<FlightPlanPhotoPosition> photos = new List<FlightPlanPhotoPosition>();
        int photoId = 1;
        for (int legId = 1; legId <= 3; legId++)
        {
            for (int s = 1; s <= stripsPerLeg; s++)
            {
                float z = (legId - 1) * 50 + s * 10;
                int first = photoId, last = photoId + photosPerStrip - 1;
                strips.Add(new FlyPlanStrip
                {
                    id = legId * 100 + s, userId = (legId - 1) * stripsPerLeg + s, legId = legId, sequenceNumber = s,
                    photoOnIndex = s % 2 == 1 ? first : last, firstPhotoIndex = first, lastPhotoIndex = last,
                    displayedFirstPhotoIndex = first, displayedLastPhotoIndex = last, isSinglePhotoStrip = first == last,
                    firstPhotoPosition = new Vector3(0, 0, z), lastPhotoPosition = new Vector3((photosPerStrip - 1) * 10, 0, z)
                });
                for (int p = 0; p < photosPerStrip; p++, photoId++)
                {
                    photos.Add(new FlightPlanPhotoPosition { id = photoId, idServerAssigned = photoId, position = new Vector3(p * 10, 0, z) });
                }
            }
        }
        loader.LoadFlightPlan(strips, photos);
    }
}
