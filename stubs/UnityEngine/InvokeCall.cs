// Stand-in for the Unity engine: a pending MonoBehaviour.Invoke / InvokeRepeating call.
namespace UnityEngine
{
    internal sealed class InvokeCall
    {
        internal InvokeCall(MonoBehaviour target, string methodName, float delay, float repeatRate)
        {
            Target = target;
            MethodName = methodName;
            DueTime = Time.time + delay;
            RepeatRate = repeatRate;
            Frame = Time.frameCount;
        }

        internal MonoBehaviour Target { get; }
        internal string MethodName { get; }
        internal float DueTime { get; set; }
        internal float RepeatRate { get; }
        internal int Frame { get; set; }
    }
}
