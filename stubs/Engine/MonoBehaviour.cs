// Stand-in for the Unity engine: MonoBehaviour with its life cycle (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines and Invoke timers, all driven by EngineHost frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private static readonly object NextFrame = new object();
        private object waiting;
        private float resumeAt;
        private int yieldedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        /// <summary>Runs the coroutine until it waits again; returns when it yields or ends.</summary>
        internal void Step()
        {
            while (!done)
            {
                if (waiting != null)
                {
                    if (waiting is WaitForSeconds) { if (Time.time < resumeAt) return; }
                    else if (waiting is WWW www) { if (!www.isDone) return; }
                    else if (waiting is Coroutine c) { if (!c.done) return; }
                    else if (waiting is AsyncOperation op) { if (!op.isDone) return; }
                    else if (Time.frameCount <= yieldedFrame) return;
                    waiting = null;
                }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = current ?? NextFrame;
                yieldedFrame = Time.frameCount;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (current is Coroutine cc && cc.done) { waiting = null; continue; }
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal sealed class InvokeEntry
        {
            public string method;
            public float at;
            public float repeat;
        }


        public static void print(object message) { Debug.Log(message); }

        internal override void OnAwake() { EngineHost.CallMethod(this, "Awake", null, false); }
        internal override void OnEnabled() { EngineHost.CallMethod(this, "OnEnable", null, false); }
        internal override void OnDisabled() { EngineHost.CallMethod(this, "OnDisable", null, false); }
        internal override void OnDeactivated() { StopAllCoroutines(); }
        internal override void OnRemoved()
        {
            StopAllCoroutines();
            invokes.Clear();
            EngineHost.CallMethod(this, "OnDestroy", null, false);
            EngineHost.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (!isActiveAndEnabled && !(gameObjectRef != null && gameObjectRef.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            c.Step();
            if (c.done) coroutines.Remove(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return StartCoroutine(e);
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.routine == routine) { c.done = true; coroutines.Remove(c); }
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.ToArray())
                if (c.routine.GetType().Name.Contains("<" + methodName + ">")) { c.done = true; coroutines.Remove(c); }
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = -1f });
        }
        /// <summary>
        /// A repeatRate of zero or less makes the method run once here (see RunInvokes). Unity
        /// rejects such a rate with an exception.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

        internal void RunStart()
        {
            started = true;
            var m = EngineHost.FindMethod(GetType(), "Start", 0);
            if (m == null) return;
            object result = null;
            try { result = m.Invoke(this, null); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        internal void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

        internal void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || Time.time < entry.at) continue;
                if (entry.repeat > 0f) entry.at += entry.repeat; else invokes.Remove(entry);
                EngineHost.CallMethod(this, entry.method, null, false);
                if (destroyed) return;
            }
        }
    }
}
