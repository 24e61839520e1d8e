// Stand-in for UFPS's vp_Timer: calls a method after a delay of game time.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer
{
    public class Handle
    {
        internal System.Action Callback;
        internal float Due;
        internal Ticker Owner;

        // True from In until the callback has run or its scene was emptied.
        public bool Active { get { return Callback != null && Owner != null; } }
    }

    // The hidden scene object whose Update runs the timers. Emptying the scene drops it and its
    // timers; the next In makes a new one.
    public class Ticker : MonoBehaviour
    {
        public List<Handle> Timers = new List<Handle>();

        void Update()
        {
            foreach (Handle h in Timers.ToArray())
            {
                if (h.Active && Time.time < h.Due)
                    continue;
                Timers.Remove(h);
                System.Action callback = h.Callback;
                h.Callback = null;
                if (callback != null)
                    callback();
            }
        }
    }

    public static void In(float delay, System.Action callback, Handle handle = null)
    {
        Ticker ticker = (Ticker)Object.FindObjectOfType(typeof(Ticker));
        if (ticker == null)
            ticker = new GameObject("vp_Timer").AddComponent<Ticker>();

        if (handle == null)
            handle = new Handle();
        handle.Callback = callback;
        handle.Due = Time.time + delay;
        handle.Owner = ticker;
        if (!ticker.Timers.Contains(handle))
            ticker.Timers.Add(handle);
    }
}
