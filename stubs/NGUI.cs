// Stand-in for NGUI (an asset-store UI plug-in): the toggle, sprite and event delegate members that
// the project's scripts call. Written here from those calls, not the plug-in's code.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISprite : MonoBehaviour
{
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback();
    }
}
