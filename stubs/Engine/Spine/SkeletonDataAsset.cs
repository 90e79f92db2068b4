// Stand-in for spine-unity's SkeletonDataAsset (the plug-in is not available here).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }
}
