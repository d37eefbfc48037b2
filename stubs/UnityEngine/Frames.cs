// Stand-in for Unity's player loop: the frames that Unity would run, for the example and the tests
// to drive the scripts with. Written here, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Frames
    {
        private class Routine
        {
            public IEnumerator steps;
            public float resumeAt;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Forgets every object and coroutine and sets the clock back, as a new scene would.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            Time.time = 0;
        }

        /// <summary>
        /// Each frame calls Start once on each new behaviour of an active object, then Update, then
        /// steps the coroutines. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        public static void Run(int count)
        {
            for (int frame = 0; frame < count; frame++)
            {
                Time.time += Time.deltaTime;
                MonoBehaviour[] behaviours = GameObject.all.Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Call(behaviour, "Update");
                }
                foreach (Routine routine in routines.ToArray())
                {
                    WaitUntil until = routine.steps.Current as WaitUntil;
                    if (Time.time >= routine.resumeAt && (until == null || until.predicate()))
                    {
                        Advance(routine);
                    }
                }
            }
        }

        /// <summary>Runs the coroutine to its first yield at once.</summary>
        internal static void StartCoroutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Debug.LogError(e);
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
