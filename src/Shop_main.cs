/*
 * Counts down to the next 12-hour refresh in the Lefttime label. Settime derives hours, minutes
 * and seconds from the local clock. A coroutine started in OnEnable lowers that count once a
 * second and rewrites the label, carrying borrows from seconds to minutes to hours.
 */
using System;
using System.Collections;
using UnityEngine;

public class Shop_main : MonoBehaviour
{
    private DateTime now_time;
    private int Hour;
    private int Min;
    private int Sec;
    private UILabel Lefttime;
    void OnEnable()
    {
        Settime();
        // Every enable re-reads the clock before starting the countdown, so time spent disabled is
        // not lost.
        StartCoroutine(Reflashtime());
    }

    void Awake()
    {
        // GameObject.Find finds only active objects. Awake runs before OnEnable, so the label
        // exists before the coroutine first writes to it.
        Lefttime = GameObject.Find ("Lefttime").GetComponent<UILabel>();
    }

    void Start()
    {
        // Runs after OnEnable and resets the count from the clock once more, so the values the
        // coroutine lowers come from this call.
        Settime();
    }

    IEnumerator Reflashtime()
    {
        while(true)
        {
            // Decrements before writing, so the first label shown is one second below Settime's
            // result.
            Sec--;
            if (Sec < 0)
            {
                Sec = 59;
                Min--;
            }
            if(Min < 0)
            {
                Min = 59;
                Hour --;
            }
            // On reaching 0:0:0 the count restarts from 12:0:0, which the next tick carries down
            // to 11:59:59.
            if(Hour == 0 && Min == 0 && Sec == 0)
            {
                Hour = 12;
                Min = 0;
                Sec = 0;
            }
            Lefttime.text = Localization.Get("距离自动刷新还有") + ":" +Hour + " : " +Min + " : " + Sec;
            // WaitForSeconds follows Time.timeScale, so the countdown slows or stops with it and
            // can drift from the wall clock.
            yield return new WaitForSeconds(1);
        }
    }
    
    void Settime()
    {
        now_time = DateTime.Now;
        // Seconds left to the next 12-hour boundary, e.g. at 14:20:30 this gives Hour 9, Min 39,
        // Sec 30.
        Hour = 23 - now_time.Hour;
        if(Hour >= 12)
        {
            Hour -= 12;
        }
        Min = 59 - now_time.Minute;
        Sec = 60 - now_time.Second;
    }
    

 
}
