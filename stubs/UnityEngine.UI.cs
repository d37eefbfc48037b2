// Stand-in for Unity's UI module (UnityEngine.UI): nothing of it is called; this only lets the
// scripts' using of its namespace stand. Written here, not Unity's code.
namespace UnityEngine.UI
{
    internal static class Namespace
    {
    }
}
