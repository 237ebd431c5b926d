/*
 * Computes current fatigue as the recorded value plus regeneration since the recorded time. The
 * component refreshes a label with it every 60th frame until the maximum is reached.
 */
using System;
using UnityEngine;

public class FatigueTimer : MonoBehaviour
{
    public UILabel FatigueLabel;//"{0}/{1}","fatigue","MaxFatigue"

    public static int GetCurrFatigue()
    {
        if(UIDataManager.Instance.role == null)
        {
            return 0;
        }
        var data = UIDataManager.Instance.role.RoleInfo;
        int oldFatigue = data.Fatigue;
        int maxFatigue = data.MaxFatigue;

        // A value already above the cap is returned as is, with no regeneration added.
        if (oldFatigue > maxFatigue)
        {
            return oldFatigue;
        }

        // Server time is estimated as serverTicks plus the local UTC ticks elapsed since
        // localTicks.
        long nowTicks = System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks;
        DateTime now = new DateTime(nowTicks + UIDataManager.Instance.serverTicks);
        DateTime recordTime = new DateTime(data.RecordFatigueTime);
        TimeSpan spTime = now - recordTime;
        // TotalMinutes is truncated to int before the integer division. For example, 25.9 minutes
        // with StrengthBackTime 6 gives 25 / 6 = 4 points, and the clamp keeps the total at or
        // below maxFatigue.
        int DeltaFatigue = (int)spTime.TotalMinutes/StrengthTime.StrengthBackTime;
        return Mathf.Clamp(DeltaFatigue, 0, maxFatigue - oldFatigue) + oldFatigue;
    }

	void Update () {
	    if(Time.frameCount % 60 == 0) //update every second
	    {
	        int curFitague = GetCurrFatigue();
            if(UIDataManager.Instance.role == null)
            {
                return;
            }
	        int maxFatigue = UIDataManager.Instance.role.RoleInfo.MaxFatigue;
	        if (curFitague >= maxFatigue)
	        {
                // Disabling stops Update, so the label is not refreshed again until the component
                // is re-enabled.
                this.enabled = false;            
	        }

            FatigueLabel.text = string.Format("{0}/{1}", curFitague, maxFatigue);
    	}
	}
}
