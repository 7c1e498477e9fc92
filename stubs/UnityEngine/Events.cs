// Stand-in for the namespace UnityEngine.Events: one file of the game imports it and uses nothing
// from it, so it holds a single delegate for the namespace to exist (not Unity's code).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
