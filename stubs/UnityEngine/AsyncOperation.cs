// Stand-in for UnityEngine.AsyncOperation and ResourceRequest: work that is done by the end of the frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed;

        internal void Complete() { isDone = true; completed?.Invoke(this); }
        internal static AsyncOperation Done() { var op = new AsyncOperation(); op.isDone = true; return op; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset => loaded;
    }
}
