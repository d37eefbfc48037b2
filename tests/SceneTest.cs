using EvdaVan.MobileSnapSHOT;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new example scene; Load gives it the example's plan (three legs of
/// three strips, five photos a strip, 10 apart) and runs frames.
/// </summary>
public abstract class SceneTest
{
    protected readonly FlyPlanLoader loader = Scene.Build();
    protected SubFlightPlan leg1 { get { return loader.SubFlightPlan1; } }
    protected SubFlightPlan leg2 { get { return loader.SubFlightPlan2; } }
    protected SnapShotInteraction snap { get { return ConfigurationFilesLoader.SnapShotInteraction_Instance; } }

    protected void Load(int frames = 1)
    {
        Scene.LoadPlan(loader);
        Frames.Run(frames);
    }
}
