/*
 * Shows a count-up clock on paired UI Text fields and derives two growing distance figures from
 * the elapsed hours. Start fetches a reference time over HTTP, and WaitForRequest stores it in
 * currentDateTime, or the device time on any failure. SetTimer fixes the start moment and
 * schedules StartTimer once a second. Each tick advances currentDateTime by one second instead of
 * rereading a clock, so the shown time runs on from that fetched value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyTimer : MonoBehaviour
{
    private const float distanceMultiplierFactor = 1.5f;
    private const float TransmissionFactor = 2;

    public Text startTimeText01;
    public Text startTimeText02;

    public Text elapsedTimeText01;
    public Text elapsedTimeText02;

    DateTime start;

    public Text avalonDistanceText01;
    public Text avalonDistanceText02;
    public Text requiredTransmissionText01;
    public Text requiredTransmissionText02;
    public Text MultiplierText;
    public Text RequiredTransmissionText;

    DateTime firstLaunchTime;
    DateTime secondLaunchTime;
    DateTime temp;
    ulong currentTime;
    ulong timeStamp;
    ulong firstLaunchTicks;
    DateTime currentDateTime;

    void Start()
    {
        FetchTime();
    }

    /// <summary>
    /// The string goes through DateTime.Parse, which throws a FormatException on text it cannot
    /// read. The first tick runs one second after this call, then one runs every second.
    /// </summary>
    public void SetTimer(string date)
    {
        start = DateTime.Parse(date);
        startTimeText02.text = (startTimeText01.text = start.ToString("MMM d, yyyy HH:mm:ss"));
        InvokeRepeating("StartTimer", 1, 1);
    }

    private void GetElapsedTime()
    {
    }

    void GetFirstLaunchTime()
    {
        if (!PlayerPrefs.HasKey("FirstLaunchTime"))
        {
            firstLaunchTime = DateTime.Now;
            firstLaunchTicks = (ulong)DateTime.Now.Ticks;
            PlayerPrefs.SetString("FirstLaunchTime", firstLaunchTime.ToString());
            PlayerPrefs.SetString("FirstLaunchTicks", firstLaunchTicks.ToString());
        }
        else
        {
            firstLaunchTime = DateTime.Parse(PlayerPrefs.GetString("FirstLaunchTime"));
        }
        startTimeText02.text = (startTimeText01.text = firstLaunchTime.ToString("MMM d, yyyy HH:mm:ss"));
    }

    void StartTimer()
    {
        // The clock only moves by these one-second steps, so the elapsed value is right only once
        // WaitForRequest has set currentDateTime.
        currentDateTime = currentDateTime.AddSeconds(1);

        TimeSpan t = currentDateTime.Subtract(start);
        elapsedTimeText02.text = (elapsedTimeText01.text = GetFormattedTime(t));

        // Multiplication and division bind before the addition. After 24 hours, 30 + 24 * 1.5 / 12
        // gives 33.00, and the transmission figure below gives 60 + 24 * 2 / 12 = 64.00.
        float distance = (30 + ((float)t.TotalHours * distanceMultiplierFactor) / 12);
        avalonDistanceText02.text = (avalonDistanceText01.text = distance.ToString("00.00") + " Light years");

        float requiredTransmission = (60 + ((float)t.TotalHours * TransmissionFactor) / 12);
        requiredTransmissionText02.text = (requiredTransmissionText01.text = requiredTransmission.ToString("00.00") + " Light years");
    }

    string GetFormattedTime(TimeSpan time)
    {
        // Hours come from TotalHours, so they do not wrap at a day: 26 h 5 min 3 s shows as
        // 26:05:03.
        return ((long)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
    }

    #region Get Correct Time From Internet

    void FetchTime()
    {
        string url = "http://www.timeapi.org/utc/now";
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the request suspends the coroutine until the download has finished or failed.
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // A reply that is not a date falls back to the device time, as a transport error does.
            if (!DateTime.TryParse(www.text, out currentDateTime))
            {
                currentDateTime = System.DateTime.Now;
            }
        }
        else
        {
            currentDateTime = System.DateTime.Now;
            Debug.Log("WWW Error: " + www.error);
        }
    }

    #endregion Get Correct Time From Internet
}
