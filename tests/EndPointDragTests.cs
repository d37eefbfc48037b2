using System;
using System.IO;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

/// <summary>
/// The finger handling is not in these files: the tests set DragScript as it would. On leg 1,
/// strip 101 runs from photo 1 at (0, 0, 10) to photo 5 at (40, 0, 10); at the camera's height a
/// drag moves an end point as far as the finger is from it.
/// </summary>
public class EndPointDragTests : SceneTest
{
    private FlyPlanStrip strip;

    private void DragTo(GameObject endPoint, float along)
    {
        DragScript.IsDrag = true;
        DragScript.isFoundEndPoint = true;
        DragScript.globalDrags = endPoint.transform.position + endPoint.transform.up * along;
        GameObject tick = leg1.LegPhotos[0].photoLine.vectorObject;
        leg1.ChangeEndPoint(tick.transform.position, tick.name, endPoint.name);
    }

    private void StartAdjusting()
    {
        Load(25);
        snap.IsAdjustLine = true;
        strip = leg1.LegStrips[0];
    }

    [Fact]
    public void ADraggedEndPointSendsTheNearestPlannedPhotoOnceOnRelease()
    {
        StartAdjusting();
        GameObject end = strip.StartEndPoints.EndPoint;
        leg1.parentPlannedPhotosGameObject.SetActive(false);
        DragTo(end, 7);
        DragTo(end, 0);
        Assert.Equal(33, end.transform.position.x, 4);
        Assert.True(leg1.parentPlannedPhotosGameObject.activeSelf);

        GameObject texture = end.GetChildGameObject(0);
        leg1.endPointTexture = texture;
        Frames.Run(1);
        Assert.Equal(Color.blue, texture.GetComponent<MeshRenderer>().material.color);

        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            DragScript.IsDrag = false;
            Frames.Run(5);
        }
        finally
        {
            Console.SetOut(console);
        }
        string sent = "Photo id:4,legId:1,stripId:101 (UnityEngine.GameObject)";
        Assert.Single(output.ToString().Split(Environment.NewLine), line => line == sent);
        Assert.Equal(4, strip.displayedLastPhotoIndex);
        Assert.True(strip.displayedPhotoIndicesChangedByUpdate);
        Assert.Equal(leg1.endPointTextureColor, texture.GetComponent<MeshRenderer>().material.color);
        Assert.Null(leg1.endPointTexture);
    }

    [Fact]
    public void TheLimitersKeepTheEndPointsWithinTheStripAndApart()
    {
        StartAdjusting();
        GameObject start = strip.StartEndPoints.StartPoint, end = strip.StartEndPoints.EndPoint;
        // outward, the end point stops once it leaves the strip line's bounds by sqrt(2)
        for (int i = 0; i < 5; i++)
        {
            DragTo(end, -1);
        }
        Assert.Equal(42, end.transform.position.x, 4);

        // inward, the other end point stops moving once the two are within 2
        DragTo(start, 41);
        Assert.Equal(41, start.transform.position.x, 4);
        DragTo(start, 0.5f);
        Assert.Equal(41, start.transform.position.x, 4);
        // a refused first step leaves the end point where it is
        DragTo(end, 0.5f);
        Assert.Equal(42, end.transform.position.x, 4);
    }

    [Fact]
    public void WithTheTicksHiddenOverTheMaximumAReleaseSendsNothingAndTheNextDragMoves()
    {
        // 45 photos keep every tenth, 4, still over 3
        loader.plannedPhotoMAX = 3;
        StartAdjusting();
        GameObject end = strip.StartEndPoints.EndPoint;
        DragTo(end, 7);
        DragScript.IsDrag = false;
        Frames.Run(5);
        DragTo(end, 3);
        Assert.Equal(30, end.transform.position.x, 4);
    }
}
