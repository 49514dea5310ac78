// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke) and the yield
// instructions (WaitForSeconds in scaled time, WaitForEndOfFrame, Coroutine, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;   // Awake called; OnEnable called (and no OnDisable since); Start called

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var c = StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
            if (c != null) c.method = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
        public void StopCoroutine(string methodName) { Stop(c => c.method == methodName); }

        void Stop(Predicate<Coroutine> which)
        {
            foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && which(c)) c.done = true;
            Engine.coroutines.RemoveAll(c => c.done);
        }

        public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done, endOfFrame;
        internal int frame;          // the frame it last yielded in: it resumes in a later one
        internal float until;        // WaitForSeconds: the Time.time to wait for
        internal Coroutine waitFor;
        internal AsyncOperation op;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
