using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls registered callbacks again and again at the interval of their repeat type, driven by the
/// main loop of GameStart. A callback added twice is called twice; RemoveCallBack removes one.
/// </summary>
public class TimerMgr
{
    public enum RepeatType
    {
        OneTenthSecond,
        OneSecond,
    }

    public static readonly TimerMgr Instance = new TimerMgr();

    private class Timer
    {
        public float interval;
        public float elapsed;
        public readonly List<VoidDelegate> callBacks = new List<VoidDelegate>();
    }

    private readonly Dictionary<RepeatType, Timer> timers = new Dictionary<RepeatType, Timer>();

    private TimerMgr()
    {
        timers[RepeatType.OneTenthSecond] = new Timer { interval = 0.1f };
        timers[RepeatType.OneSecond] = new Timer { interval = 1f };
        GameStart.RegisterUpdateCallback(Update);
    }

    public void AddCallBack(VoidDelegate callBack, RepeatType type)
    {
        timers[type].callBacks.Add(callBack);
    }

    public void RemoveCallBack(VoidDelegate callBack, RepeatType type)
    {
        timers[type].callBacks.Remove(callBack);
    }

    private void Update(float time, float deltaTime)
    {
        foreach (Timer timer in timers.Values)
        {
            timer.elapsed += deltaTime;
            while (timer.elapsed >= timer.interval)
            {
                timer.elapsed -= timer.interval;
                // A callback may add or remove callbacks, so a copy is run; one removed meanwhile is skipped.
                foreach (VoidDelegate callBack in timer.callBacks.ToArray())
                {
                    if (!timer.callBacks.Contains(callBack))
                    {
                        continue;
                    }
                    try
                    {
                        callBack();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
