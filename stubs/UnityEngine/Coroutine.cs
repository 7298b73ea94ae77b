// Stand-in for UnityEngine's coroutine handle and the yield instructions (WaitForSeconds, WaitForEndOfFrame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        /// <summary>
        /// What the routine last yielded, and so when Engine resumes it.
        /// </summary>
        internal enum Wait { Frame, Seconds, EndOfFrame, Routine }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int frame;
        internal double resumeAt;
        internal Coroutine waitFor;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
