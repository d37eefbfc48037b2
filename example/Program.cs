// Unity's part: loads the scene and a small plan, runs five seconds of frames, and prints what each
// leg shows.
using System;
using System.Linq;
using EvdaVan.MobileSnapSHOT;
using UnityEngine;

FlyPlanLoader loader = Scene.Build();
Scene.LoadPlan(loader);
Frames.Run(100);

foreach (SubFlightPlan leg in new SubFlightPlan[] { loader.SubFlightPlan1, loader.SubFlightPlan2, loader.SubFlightPlan3 })
{
    int strips = leg.parentStripsGameObject.GetChildGameObject(0).GetChildrenArray().Count(line => line.activeInHierarchy);
    int endPoints = leg.parentStripsGameObject.GetChildGameObject(1).GetChildrenArray().Count(point => point.activeInHierarchy);
    int ticks = leg.parentPlannedPhotosGameObject.GetChildrenArray().Count(tick => tick.activeInHierarchy);
    Console.WriteLine("Leg " + leg.LegID + ": " + leg.LegStrips.Count + " strips loaded; shows " + strips + " strip lines, "
        + endPoints + " end points, " + ticks + " photo ticks");
}
