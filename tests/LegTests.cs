/*
 * Checks how each leg (SubFlightPlan) of the example plan takes its strips and photos, names and
 * draws them, and shows, hides, colours or redraws them as settings change. Each test starts with
 * Load, which loads the plan and runs one frame. Tests that change a static setting or a leg's
 * info then run another frame before asserting. Leg 1 holds all 45 photos of the plan, so its
 * photo indices reach past its own 15.
 */
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

public class LegTests : SceneTest
{
    [Fact]
    public void LoadKeepsTheLegsOwnStripsAndOnlyTheBlueLegTakesThePhotos()
    {
        Load();
        // Three legs of three strips with five photos each make 45 photos. All of them land on leg
        // 1 and none on leg 2, whose strips keep the leg's red.
        Assert.Equal(new[] { 101, 102, 103 }, leg1.LegStrips.Select(s => s.id));
        Assert.Equal(new[] { 201, 202, 203 }, leg2.LegStrips.Select(s => s.id));
        Assert.Equal(45, leg1.LegPhotos.Count);
        Assert.Empty(leg2.LegPhotos);
        Assert.Equal(Color.red, leg2.LegStrips[0].stripLine.color);
    }

    [Fact]
    public void OverPlannedPhotoMaxEveryTenthPhotoIsKept()
    {
        // With a maximum of 20 under 45 photos, every tenth photo is kept: indices 0, 10, 20 and
        // 30 give ids 1, 11, 21 and 31, four photos in all.
        loader.plannedPhotoMAX = 20;
        Load();
        Assert.Equal(new[] { 1, 11, 21, 31 }, leg1.LegPhotos.Select(p => p.id));
    }

    [Fact]
    public void DemoModeHidesTheLegsOverOne()
    {
        // With demo mode on, leg 1 stays shown, while the strips' parents of leg 2 and leg 3 are
        // deactivated.
        ConfigurationFilesLoader.IsDemoMode = true;
        Load();
        Assert.True(leg1.parentStripsGameObject.activeSelf);
        Assert.False(leg2.parentStripsGameObject.activeSelf);
        Assert.False(loader.SubFlightPlan3.parentStripsGameObject.activeSelf);
    }

    [Fact]
    public void DrawNamesTheTicksAndMatchesThemToTheirStrips()
    {
        Load();
        GameObject[] ticks = leg1.parentPlannedPhotosGameObject.GetChildrenArray();
        Assert.Equal(45, ticks.Length);
        // Ticks follow photo order, five to a strip, so index 6 is photo 7, the second photo of
        // strip 102.
        Assert.Equal("Photo id:1,legId:1,stripId:101", ticks[0].name);
        Assert.Equal("Photo id:7,legId:1,stripId:102", ticks[6].name);
        // photos of the other legs' strips match no strip of leg 1
        Assert.Equal("Photo id:16,legId:1,stripId:0", ticks[15].name);
        Assert.True(ticks[0].CompareTag("PhotoPosition"));
        Assert.NotNull(ticks[0].GetComponent<BoxCollider>());
    }

    [Fact]
    public void DrawNamesTheStripsEndPointsAndNumbersForTheDrag()
    {
        Load();
        GameObject line = leg1.parentStripsGameObject.GetChildGameObject(0).GetChildGameObject(1);
        Assert.Equal("Strip id:102,sectionId:0,legId:1,strip:2", line.name);
        Assert.True(line.CompareTag("FlyPlanStrip"));
        GameObject[] endPoints = leg1.parentStripsGameObject.GetChildGameObject(1).GetChildrenArray();
        // Six end points, a start and an end for each of the three strips, are kept in strip
        // order, so indices 2 and 3 belong to strip 102.
        Assert.Equal(6, endPoints.Length);
        Assert.Equal("Start id:102,sectionId:0,legId:1,strip:2", endPoints[2].name);
        Assert.Equal("End id:102,sectionId:0,legId:1,strip:2", endPoints[3].name);
        // The end point's one child is the texture that EndPointDragTests colours during a drag.
        Assert.Equal(1, endPoints[3].transform.childCount);
        Assert.NotNull(endPoints[3].GetComponent<BoxCollider>());
        // As in EndPointDragTests, where a drag of 7 along up takes strip 101's end from x 40 to
        // 33, the end point's up points back toward the strip's start.
        Assert.Equal(-1, endPoints[3].transform.up.x, 4);
        Assert.Equal("2", leg1.LegStrips[1].endNumber.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void EachFrameShowsAShownLegAndHidesAHiddenOne()
    {
        Load();
        Assert.True(leg2.LegStrips[0].stripLine.active);
        Assert.True(leg2.LegStrips[0].StartEndPoints.EndPoint.activeSelf);
        Assert.True(leg2.ShowLegToggle.value);
        // Passing false hides leg 2. The asserts follow one frame: its line, end points, toggle
        // and checkmark go off, while leg 1 stays on.
        leg2.UpdateSubFlightPlanInfo(2, false);
        Frames.Run(1);
        Assert.False(leg2.LegStrips[0].stripLine.active);
        Assert.False(leg2.LegStrips[0].StartEndPoints.EndPoint.activeSelf);
        Assert.False(leg2.ShowLegToggle.value);
        Assert.False(leg2.ShowLegCheckmark.enabled);
        Assert.True(leg1.LegStrips[0].stripLine.active);
    }

    [Fact]
    public void APsuJobShowsSingleShotsAndNoLines()
    {
        // This is set before Load. With a PSU job, each strip shows its single shot, and its line,
        // numbers and end points stay hidden.
        FlyPlanLoader.globBoolRecord.is_PSU_job = true;
        Load();
        FlyPlanStrip strip = leg1.LegStrips[0];
        Assert.True(strip.singleShot.activeSelf);
        Assert.False(strip.stripLine.active);
        Assert.False(strip.startNumber.activeSelf);
        Assert.False(strip.StartEndPoints.StartPoint.activeSelf);
    }

    [Fact]
    public void FerryModeAndTrackupHideTheEndPoints()
    {
        Load();
        // Each switch is followed by one frame before the assert. Leaving ferry mode shows the end
        // points again, and trackup also hides the strip line.
        FerryModeButtonScript.isFerryMode = true;
        Frames.Run(1);
        Assert.False(leg1.LegStrips[0].StartEndPoints.StartPoint.activeSelf);
        FerryModeButtonScript.isFerryMode = false;
        Frames.Run(1);
        Assert.True(leg1.LegStrips[0].StartEndPoints.StartPoint.activeSelf);
        ConfigurationFilesLoader.TrackupView_Instance.TrackUpMode = true;
        Frames.Run(1);
        Assert.False(leg1.LegStrips[0].StartEndPoints.StartPoint.activeSelf);
        Assert.False(leg1.LegStrips[0].stripLine.active);
    }

    [Fact]
    public void PlannedPhotosShowUnderTheMaximumAndHideOverItOrInTrackup()
    {
        Load();
        Assert.True(leg1.parentPlannedPhotosGameObject.activeSelf);
        // Leg 1's 45 ticks show under the default maximum. A maximum of 10 hides their parent, and
        // trackup on the camera hides it even with a maximum of 1000.
        loader.plannedPhotoMAX = 10;
        Frames.Run(1);
        Assert.False(leg1.parentPlannedPhotosGameObject.activeSelf);
        loader.plannedPhotoMAX = 1000;
        ConfigurationFilesLoader.CameraController_Instance.IsTrackup = true;
        Frames.Run(1);
        Assert.False(leg1.parentPlannedPhotosGameObject.activeSelf);
    }

    [Fact]
    public void EnableSubFlightPlanShowsOrHidesItsParts()
    {
        Load();
        FlyPlanStrip strip = leg1.LegStrips[0];
        // Turning the leg off hides the line, shadow, end number and end points and disables the
        // strip collider. EnableAllStrips(false) instead turns off the line's MeshRenderer and
        // leaves its object active.
        leg1.EnableSubFlightPlan(false);
        Assert.False(strip.stripLine.active || strip.stripShadow.active || strip.endNumber.activeSelf);
        Assert.False(strip.StartEndPoints.EndPoint.activeSelf || strip.stripCollider.enabled);
        leg1.EnableSubFlightPlan(true);
        Assert.True(strip.stripLine.active && strip.stripShadow.active && strip.endNumber.activeSelf);
        leg1.EnableAllStrips(false);
        Assert.False(strip.stripLine.vectorObject.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void UpdateAllPhotoTicksFollowsThePhotoTicksSetting()
    {
        Load();
        // Index 0 is photo 1 on strip 101 and is hidden with the setting off. Index 15, photo 16
        // with strip id 0, stays shown until leg 1 itself is hidden. The call also clears
        // IsResetTicks.
        FlyPlanLoader.boolRecord.photoTicksShow = false;
        loader.IsResetTicks = true;
        leg1.UpdateAllPhotoTicks();
        Assert.False(leg1.LegPhotos[0].photoLine.active);
        Assert.False(loader.IsResetTicks);
        Assert.True(leg1.LegPhotos[15].photoLine.active);
        leg1.UpdateSubFlightPlanInfo(1, false);
        leg1.UpdateAllPhotoTicks();
        Assert.False(leg1.LegPhotos[15].photoLine.active);
        FlyPlanLoader.boolRecord.photoTicksShow = true;
        leg1.UpdateAllPhotoTicks();
        Assert.True(leg1.LegPhotos[0].photoLine.active);
    }

    [Fact]
    public void UpdateStripsRedrawsOnlyTheFlaggedStrips()
    {
        Load();
        FlyPlanStrip flagged = leg1.LegStrips[0], other = leg1.LegStrips[1];
        // Photos lie 10 apart from x 0, so photo 4 sits at x 30. The flagged strip's line and end
        // point move there and its flag clears, while strip 102, not flagged, keeps its end at 40
        // despite its index of 9.
        flagged.displayedLastPhotoIndex = 4;
        flagged.displayedPhotoIndicesChangedByUpdate = true;
        other.displayedLastPhotoIndex = 9;
        leg1.UpdateStrips(0.3f);
        Assert.Equal(30, flagged.stripLine.points3[1].x);
        Assert.Equal(30, flagged.StartEndPoints.EndPoint.transform.position.x);
        Assert.False(flagged.displayedPhotoIndicesChangedByUpdate);
        Assert.Equal(40, other.stripLine.points3[1].x);
    }

    [Fact]
    public void UpdateSubFlightPlanInfoRedrawsTheStripsOnTheNextFrame()
    {
        Load();
        // Index 2 is photo 2 at x 10. The line keeps its start at 0 until a frame runs, and the
        // call's first argument becomes LegOrder.
        leg1.LegStrips[0].displayedFirstPhotoIndex = 2;
        leg1.UpdateSubFlightPlanInfo(2, true);
        Assert.Equal(0, leg1.LegStrips[0].stripLine.points3[0].x);
        Frames.Run(1);
        Assert.Equal(10, leg1.LegStrips[0].stripLine.points3[0].x);
        Assert.Equal(2, leg1.LegOrder);
    }

    [Fact]
    public void ADemoRunFreezesTheLegAndItsExitShowsTheStripsAgain()
    {
        Load();
        ConfigurationFilesLoader.IsDemoMode = true;
        snap.IsRunStarted = true;
        // In a demo run that has started, leg 1 is marked hidden, yet its strip line is still
        // shown after a frame.
        leg1.UpdateSubFlightPlanInfo(1, false);
        Frames.Run(1);
        Assert.True(leg1.LegStrips[0].stripLine.active);

        // With strip 102 selected, only its ticks get colliders: index 5 is photo 6, its first
        // photo, while index 0 is on strip 101.
        snap.SelectedStrip = leg1.LegStrips[1];
        leg1.EnableDemoPhotoTickColliders(true);
        Assert.True(leg1.LegPhotos[5].photoLine.vectorObject.GetComponent<BoxCollider>().enabled);
        Assert.False(leg1.LegPhotos[0].photoLine.vectorObject.GetComponent<BoxCollider>().enabled);

        GameObject tempPhoto = new GameObject("Temp Photo");
        loader.TempPhotos.Add(tempPhoto);
        // Exiting the demo run shows the strips that EnableStrips(false) turned off, deactivates
        // each temp photo and empties the list.
        leg1.UpdateSubFlightPlanInfo(1, true);
        leg1.EnableStrips(false);
        leg1.SubFlightPlanExitDemoRun();
        Assert.True(leg1.LegStrips[0].stripLine.active);
        Assert.False(tempPhoto.activeSelf);
        Assert.Empty(loader.TempPhotos);
    }
}
