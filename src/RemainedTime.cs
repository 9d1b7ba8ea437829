/*
 * Shows an mm:ss countdown to 30 minutes after the recharge time, measured from server time and
 * reduced by TimeManager.fAccumeTime. The span is computed once, in Start or on the first Update
 * where both times are set, and nothing is written while either time is DateTime.MinValue.
 */
using UnityEngine;
using System;

public class RemainedTime : MonoBehaviour {
    public UILabel labelRemainedTime;
    private TimeSpan tsRemainedTime;
    private bool bTimeCalculated;

	void Start () 
    {
        bTimeCalculated = false;
        if (UserInfoManager.GetInstance.dtRechargingTime.Equals(DateTime.MinValue) || GameDataManager.GetInstance.dtServerTime.Equals(DateTime.MinValue))
            return;

        DateTime dtRechargingTimeFull = UserInfoManager.GetInstance.dtRechargingTime.AddMinutes(30);
        labelRemainedTime = GetComponent<UILabel>();
        tsRemainedTime = (dtRechargingTimeFull - GameDataManager.GetInstance.dtServerTime);
        bTimeCalculated = true;
    }

    void Update ()
    {
        if (UserInfoManager.GetInstance.dtRechargingTime.Equals(DateTime.MinValue) || GameDataManager.GetInstance.dtServerTime.Equals(DateTime.MinValue))
            return;
        // For example, a recharge time of 10:00 and a server time of 10:12 give 18:00 left; after
        // fAccumeTime reaches 65 s the label reads 16m:55s. Only the minute and second parts of
        // the span are shown.
        if (bTimeCalculated)
            labelRemainedTime.text = string.Format("{0:D2}m:{1:D2}s", tsRemainedTime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).Minutes, tsRemainedTime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).Seconds);
        else
        {
            DateTime dtRechargingTimeFull = UserInfoManager.GetInstance.dtRechargingTime.AddMinutes(30);
            labelRemainedTime = GetComponent<UILabel>();
            tsRemainedTime = (dtRechargingTimeFull - GameDataManager.GetInstance.dtServerTime);
            bTimeCalculated = true;
        }
    }
}
