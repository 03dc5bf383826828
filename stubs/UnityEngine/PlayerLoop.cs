// Stand-in for the Unity engine (not Unity itself): the frames that the host runs. Each frame calls
// Start once on behaviours whose object has become active, then moves the coroutines that are due;
// WaitForSeconds counts scaled time, so nothing waiting moves while Time.timeScale is 0.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static float scaled_time;

        // Forgets the scene and the engine's state, as a new run of the game would.
        public static void Reset()
        {
            MonoBehaviour.all.Clear();
            scaled_time = 0;
            Time.timeScale = 1;
            Application.quit_requested = false;
            PlayerPrefs.store_path = null;
        }

        // Runs frames until nothing more can move: no Start is left to call and no coroutine is due,
        // or the only ones left wait on scaled time while it is stopped.
        public static void RunFrames()
        {
            while (RunFrame() || SkipToNextWake()) { }
        }

        static bool RunFrame()
        {
            bool moved = false;
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToList())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    moved = true;
                    behaviour.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
                }
            }
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToList())
            {
                foreach (MonoBehaviour.Routine routine in behaviour.routines.ToList())
                {
                    if (!routine.stopped && routine.wake <= scaled_time && routine.wake >= 0)
                    {
                        moved = true;
                        Step(behaviour, routine);
                    }
                }
            }
            return moved;
        }

        static bool SkipToNextWake()
        {
            List<float> wakes = MonoBehaviour.all.SelectMany(b => b.routines).Select(r => r.wake).ToList();
            if (wakes.Count == 0 || Time.timeScale <= 0) return false;
            scaled_time = System.Math.Max(scaled_time, wakes.Min());
            return true;
        }

        // Runs a coroutine up to its next yield: a WaitForSeconds wakes it once that much scaled time
        // has passed, anything else on the next frame.
        internal static void Step(MonoBehaviour behaviour, MonoBehaviour.Routine routine)
        {
            routine.wake = -1;
            bool more = false;
            try { more = routine.body.MoveNext(); }
            finally { if (!more) behaviour.routines.Remove(routine); }
            if (!more) return;
            if (routine.stopped) return;
            routine.wake = routine.body.Current is WaitForSeconds wait ? scaled_time + wait.seconds : scaled_time;
        }
    }
}
