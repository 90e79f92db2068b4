// Stand-in for Unity's HideInInspector attribute (engine not available here); such fields are still serialized.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
