// Stand-in for FingerGestures (an asset-store touch-input plug-in): the one conversion that the
// project's scripts call. Written here from that call, not the plug-in's code.
using UnityEngine;

public static class FingerGesturesExtensions
{
    public static float Inches(this float pixels)
    {
        return pixels / Screen.dpi;
    }
}
