/*
 * Checks what a strip shows under adjust, preselect, trackup and scale settings, and how a leg
 * finds and recolours its strips. Each test starts from Load. Settings are set on static instances
 * reached through ConfigurationFilesLoader, and the leg or ObjectScaler method is then called
 * directly. Expected widths and positions are traced from the example's numbers: strips of five
 * photos 10 apart, ending at x 40, and a camera 48 over the map.
 */
using System;
using System.IO;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

public class StripTests : SceneTest
{
    [Fact]
    public void AdjustModeWidensTheEndPointCollidersAndTheSelectedStripTakesTheTrackupLook()
    {
        Load();
        // Adjust mode shows after one frame. Even leg 2's end colliders are enabled, widened to 2.
        snap.IsAdjustLine = true;
        Frames.Run(1);
        BoxCollider collider = leg2.LegStrips[0].StartEndPoints.EndCollider;
        Assert.True(collider.enabled);
        Assert.Equal(2, collider.size.x);

        FlyPlanStrip strip = leg2.LegStrips[1];
        strip.displayedFirstPhotoIndex = 22;
        // Selecting strip 202 gives it blue, the trackup selected width and no shadow, and hands
        // its first photo index, 22, to TrackupView. Leg 2's other strips keep red.
        snap.SelectedStrip = strip;
        leg2.EnableSelectedStrip(true);
        Assert.Equal(Color.blue, strip.stripLine.color);
        Assert.Equal(ConfigurationFilesLoader.TrackupView_Instance.SelectedLineWidth, strip.stripLine.lineWidth);
        Assert.False(strip.stripShadow.active);
        Assert.Equal(22, ConfigurationFilesLoader.TrackupView_Instance.FirstPhotoIndex);
        Assert.Equal(Color.red, leg2.LegStrips[0].stripLine.color);
    }

    [Fact]
    public void SetPreselectOrderNumbersTheStripsAndPointsTheArrowOutwardFromStripOne()
    {
        Load();
        // Before a run, the strips show their numbers 1 to 3 in order and strip 1 shows its end
        // arrow. The preselect line runs 5 units from x 0 to x -5, away from the strip, which runs
        // toward +x.
        leg1.SetPreselectOrder();
        Assert.Equal(new[] { "1", "2", "3" }, leg1.LegStrips.Select(s => s.seqNumber.GetComponent<TextMesh>().text));
        Assert.True(leg1.LegStrips[2].seqNumber.activeSelf);
        Assert.True(leg1.LegStrips[0].seqEndPoint.activeSelf);
        // strip 1 turns photos on at its first photo, at (0, 0, 10): the arrow points back from there
        Assert.True(loader.PreselectLine.active);
        Assert.Equal(new Vector3(0, 0, 10), loader.PreselectLine.points3[0]);
        Assert.Equal(new Vector3(-5, 0, 10), loader.PreselectLine.points3[1]);

        // Once the run starts, SetPreselectOrder hides the numbers, and ActivatePreselectOrder
        // shows them again.
        snap.IsRunStarted = true;
        leg1.SetPreselectOrder();
        Assert.False(leg1.LegStrips[2].seqNumber.activeSelf);
        leg1.ActivatePreselectOrder();
        Assert.True(leg1.LegStrips[2].seqNumber.activeSelf);
    }

    [Fact]
    public void GetStripByIdMatchesTheIdThenTheUserIdElseLogsAnError()
    {
        Load();
        // Id 202 is found directly, and 5 is matched as a user id of strip 202. Section 1 matches
        // nothing, so null comes back and the error written to Console.Error names the run,
        // section and leg ids.
        Assert.Equal(202, leg2.GetStripByID(202, 0).id);
        Assert.Equal(202, leg2.GetStripByID(5, 0).id);
        StringWriter errors = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(errors);
        try
        {
            Assert.Null(leg2.GetStripByID(202, 1));
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.Contains("run id 202, section id 1, and leg id 2", errors.ToString());
    }

    [Fact]
    public void StripsTakeAColourAndGoBackToTheirLegsColour()
    {
        Load();
        leg2.SetStripsColor(Color.black);
        Assert.All(leg2.LegStrips, s => Assert.Equal(Color.black, s.stripLine.color));
        // SetStripsDefaultColor puts back leg 2's red, not the last colour set.
        leg2.SetStripsDefaultColor();
        Assert.All(leg2.LegStrips, s => Assert.Equal(Color.red, s.stripLine.color));
    }

    [Fact]
    public void ScaleFlightPlanScalesTheLegsWithTheCameraDistance()
    {
        Load();
        // the camera is 48 over the map
        snap.IsPreselectActive = true;
        // At a height of 48, the line widths are 0.48. Shadows, end points and numbers are twice
        // that, 0.96, and the end number is pushed 1.92, four line widths, past the strip's end at
        // x 40.
        ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
        FlyPlanStrip strip = leg2.LegStrips[0];
        Assert.Equal(0.48f, strip.stripLine.lineWidth, 4);
        Assert.Equal(0.96f, strip.stripShadow.lineWidth, 4);
        Assert.Equal(0.48f, loader.PreselectLine.lineWidth, 4);
        Assert.Equal(0.48f, strip.stripCollider.size.x, 4);
        Assert.Equal(0.96f, strip.StartEndPoints.StartPoint.transform.localScale.x, 4);
        Assert.Equal(0.96f, strip.endNumber.transform.localScale.x, 4);
        Assert.Equal(40 + 1.92f, strip.endNumber.transform.position.x, 4);
        Assert.Equal(0.96f, strip.seqNumber.transform.localScale.x, 4);
        Assert.Equal(0.48f, leg1.LegPhotos[0].photoLine.lineWidth, 4);

        // Moving the camera to a height of 96 doubles the line width to 0.96. With photo ticks
        // disabled, the tick keeps its 0.48.
        DisplayOptionCommands.isPhotoTickEnabled = false;
        ConfigurationFilesLoader.CameraController_Instance.transform.position = new Vector3(20, 96, 50);
        ConfigurationFilesLoader.ObjectScaler_Instance.ScaleFlightPlan();
        Assert.Equal(0.96f, strip.stripLine.lineWidth, 4);
        Assert.Equal(0.48f, leg1.LegPhotos[0].photoLine.lineWidth, 4);
    }

    [Fact]
    public void TheTrackupBackgroundIsClampedAndShownForTheSelectedStripOnly()
    {
        Load();
        TrackupView trackup = ConfigurationFilesLoader.TrackupView_Instance;
        snap.SelectedStrip = leg1.LegStrips[1];
        // Strip 101's own DisplayTrackupBackground call does not leave it shown.
        // DrawTrackupBackground shows the background of the selected strip 102 only, with width
        // 0.9 for a scale of 0.6 in trackup, and 0.1 for an airspace line width of 0.05 outside
        // it.
        leg1.LegStrips[0].DisplayTrackupBackground(0.5f);
        trackup.TrackUpMode = true;
        trackup.PhotoLineWidthScale = 0.6f;
        leg1.DrawTrackupBackground();
        Assert.Equal(0.9f, leg1.LegStrips[1].trackupBackground.lineWidth, 4);
        Assert.True(leg1.LegStrips[1].trackupBackground.active);
        Assert.False(leg1.LegStrips[0].trackupBackground.active);

        trackup.TrackUpMode = false;
        ConfigurationFilesLoader.AirspaceLoader_Instance.LineWidth = 0.05f;
        leg1.DrawTrackupBackground();
        Assert.Equal(0.1f, leg1.LegStrips[1].trackupBackground.lineWidth, 4);
        leg1.HideTrackupBackgrounds();
        Assert.False(leg1.LegStrips[1].trackupBackground.active);
    }
}
