using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed and repeated calls run in the frame loop. Add never calls back at once: the first call
/// comes from a later Update, after delay seconds. The start class calls Update once a frame.
/// </summary>
public class Timer
{
    /// <summary>
    /// One timed call: time is the seconds left until its next call.
    /// </summary>
    public class TimerProc
    {
        public float time;
        public float delay;
        public int count;
        public Action callback;
        public bool removed;
    }

    private static Timer instance;

    public static Timer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Timer();
            }
            return instance;
        }
    }

    private List<TimerProc> procs = new List<TimerProc>();

    /// <summary>
    /// Calls callback every delay seconds, count times (-1: until removed). Returns the handle that
    /// Remove takes.
    /// </summary>
    public object Add(float delay, int count, Action callback)
    {
        TimerProc proc = new TimerProc();
        proc.time = delay;
        proc.delay = delay;
        proc.count = count;
        proc.callback = callback;
        procs.Add(proc);
        return proc;
    }

    public void Remove(object handle)
    {
        TimerProc proc = handle as TimerProc;
        if (proc != null)
        {
            proc.removed = true;
            procs.Remove(proc);
        }
    }

    /// <summary>
    /// Runs the timers whose time has come. Called once a frame by the start class.
    /// </summary>
    public void Update()
    {
        float delta = Time.deltaTime;
        TimerProc[] current = procs.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            TimerProc proc = current[i];
            if (proc.removed)
            {
                continue;
            }
            proc.time -= delta;
            if (proc.time > 0f)
            {
                continue;
            }
            if (proc.count > 0)
            {
                proc.count--;
            }
            if (proc.count == 0)
            {
                Remove(proc);
            }
            else
            {
                proc.time += proc.delay;
            }
            proc.callback();
        }
    }
}
