/*
 * Keeps two countdown labels and two free flags current for the store. While the component is
 * enabled it recomputes them once a second, and StoreView also calls AutoFlashTime directly before
 * reading the flags. Server time is estimated from the local clock plus a stored offset, then
 * compared with each last-draw time plus its free interval.
 */
using UnityEngine;
using System;

public class StoreGetCardTime : MonoBehaviour {

    public UILabel FamousTimeLabel;
    public UILabel CoinTimeLabel;
    public bool CoinFree;
    public bool FamousFree;
	public TimeSpan FamouTimeSpan1,CoinSpan;

	private void OnEnable() {
        InvokeRepeating("AutoFlashTime", 0, 1f);
    }

    private void OnDisable() {
        CancelInvoke("AutoFlashTime");
    }

    public void AutoFlashTime() {
            DateTime time = DateTime.UtcNow;
			// Estimated server time is local UTC ticks minus the local ticks recorded at sync plus
			// the server ticks from that sync. For example, 10 s elapsed locally since the sync
			// puts it 10 s past the synced server time. It is converted to local time to match the
			// targets below.
			DateTime now = new DateTime(time.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();

            DateTime timeOriginal = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetDiamondCardTick).ToLocalTime();
            var timeAfterCalculate = timeOriginal.AddHours(UIDataManager.Instance.roleGetCardRecordConfig.GetDiamondCardFreeHour);
            DateTime timeOriginal2 = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetProbDiamodCardTick).ToLocalTime();
            var timeAfterCalculate2 = timeOriginal2.AddHours(UIDataManager.Instance.roleGetCardRecordConfig.GetProbDiamondCardFreeHour);
            var timeOriginal3 = new DateTime(UIDataManager.Instance.roleGetCardRecordConfig.LastGetCoinCardTick).ToLocalTime().AddMinutes(UIDataManager.Instance.roleGetCardRecordConfig.GetCoinCardFreeMin);
            CoinSpan = timeOriginal3 - now;
            FamouTimeSpan1 = timeAfterCalculate2 - now;
            // A negative remaining time means the free interval has passed.
            if (FamouTimeSpan1.Ticks < 0) {
                FamousTimeLabel.text = Localization.Get("免费");
                FamousFree = true;
            }
            else {
                // Days are folded into the hour field, so 1 day 2 h 3 min 4 s shows as 26:03:04.
                FamousTimeLabel.text = string.Format(Localization.Get("{0:00}:{1:00}:{2:00} 后免费"), FamouTimeSpan1.Days*24+FamouTimeSpan1.Hours, FamouTimeSpan1.Minutes, FamouTimeSpan1.Seconds);
                FamousFree = false;
            }

            if (CoinSpan.Ticks < 0) {
                // Once the interval has passed, the coin draw is free only while today's free
                // count is below the daily maximum. For example, a maximum of 5 with 2 used shows
                // 3/5.
                if (UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount >= UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount) {
                    CoinTimeLabel.text = string.Empty;
                    CoinFree = false;
                }
                else {
                    CoinTimeLabel.text = Localization.Get("免费次数:") + (UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount - UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount) + "/" + UIDataManager.Instance.roleGetCardRecordConfig.MaxFreeDailyCoinCount;
                    CoinFree = true;
                }
            }
            else {
                CoinFree = false;
                // The hour field here is TimeSpan.Hours alone, which runs from 0 to 23.
                CoinTimeLabel.text = string.Format(Localization.Get("{0:00}:{1:00}:{2:00} 后免费"), CoinSpan.Hours, CoinSpan.Minutes, CoinSpan.Seconds);
            }
    }
}
