/*
 * Static helpers grouped by concern: save-file paths under persistentDataPath, epoch-based clocks
 * and countdowns, localised time strings, and layout positions for icons spread about a centre.
 * There are also screen and world hit tests against collider bounds, error reporting, local
 * notifications and an Android loading dialog. The countdown and notification ids are both built
 * on GetSecondsSinceEpoch.
 */
using UnityEngine;
using System;
using System.IO;

public class UtilityFunctions : MonoBehaviour
{
    public UtilityFunctions()
    {
    }

    #region File Stuffs

    public static string GetDocsPathForFileName(string filename)
    {
        return Application.persistentDataPath + "/" + filename;
    }

    /// <summary>
    /// Returns false and logs the missing path when the file is absent.
    /// </summary>
    public static bool CheckDocsFileExists(string filename)
    {
        string filePath = GetDocsPathForFileName(filename);
        FileInfo fileInfo = new FileInfo(filePath);
        if (fileInfo == null || !fileInfo.Exists)
        {
            Debug.LogWarning("Docs file does not exist at " + filePath);
            return false;
        }
        return true;
    }

    #endregion

    #region Time Stuffs

    public static long GetSecondsSinceEpoch()
    {
        // Counts from midnight on 1 January 1970 using the local clock, so the value includes the
        // device's offset from UTC; the cast drops fractions of a second.
        DateTime epoch = new DateTime(1970, 1, 1);
        TimeSpan span = DateTime.Now.Subtract(epoch);
        return (long)span.TotalSeconds;
    }

    public static int GetDaysSinceEpoch()
    {
        DateTime epoch = new DateTime(1970, 1, 1);
        TimeSpan span = DateTime.Now.Subtract(epoch);
        // Returns whole days only, because the cast drops the fraction.
        return (int)span.TotalDays;
    }

    public static int GetSecondsRemainingFrom(long timeStarted, int timeLimit)
    {
        long nowSeconds = GetSecondsSinceEpoch();
        // Example: started at 1000 with a limit of 300, and now is 1100, so the result is 200.
        // Once the limit has passed, the result is negative.
        int timePassed = (int)(nowSeconds - timeStarted);
        int secondsLeft = timeLimit - timePassed;
        return secondsLeft;
    }

    public static string GetTimeColonStringFromSeconds(int seconds, bool showHours)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
        return GetTimeColonStringFromTimeSpan(timeSpan, showHours);
    }

    public static string GetTimeColonStringFromTimeSpan(TimeSpan timeSpan, bool showHours)
    {
        int secs = timeSpan.Seconds;
        int mins = timeSpan.Minutes;
        // Only the 0 to 59 components are used. Example: 3725 s gives 01:02 with hours on and 2:05
        // with hours off, so the hours format drops seconds and the other format drops hours.
        if (showHours)
            return timeSpan.Hours.ToString().PadLeft(2,'0') + ":" + mins.ToString().PadLeft(2,'0');
        else
            return mins.ToString().PadLeft(1,'0') + ":" + secs.ToString().PadLeft(2,'0');
    }

    public static string GetTimeAndUnitStringFromSeconds(int seconds, bool abbreviate)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
        return GetTimeAndUnitStringFromTimeSpan(timeSpan, abbreviate);
    }

    public static string GetTimeAndUnitStringFromTimeSpan(TimeSpan timeSpan, bool abbreviate)
    {
        return GetTimeAmountFromTimeSpan(timeSpan) + " " + GetTimeUnitStrFromTimeSpan(timeSpan, abbreviate);
    }

    public static int GetTimeAmountFromTimeSpan(TimeSpan timeSpan)
    {
        // Picks the largest unit that fits and rounds up: 36 h gives 2 (days), 90 min gives 2
        // (hours) and 45 s gives 45. Exactly one day falls to the hours branch as 24, exactly 60 s
        // falls to the seconds branch as 60, and zero or negative spans give 0.
        if (timeSpan.TotalDays > 1)
            return Mathf.CeilToInt((float)timeSpan.TotalDays);
        else if (timeSpan.TotalHours >= 1)
            return Mathf.CeilToInt((float)timeSpan.TotalHours);
        else if (timeSpan.TotalMinutes > 1)
            return Mathf.CeilToInt((float)timeSpan.TotalMinutes);
        else if (timeSpan.TotalSeconds > 0)
            return Mathf.CeilToInt((float)timeSpan.TotalSeconds);
        else
            return 0;    
    }

    public static string GetTimeUnitStrFromTimeSpan(TimeSpan timeSpan, bool abbreviate)
    {
        // The day, hour and minute thresholds match GetTimeAmountFromTimeSpan. Below a minute,
        // exactly one second uses the singular key and anything else, including zero or negative
        // spans, uses plural seconds.
        if (timeSpan.TotalDays > 1)
            return abbreviate ? Language.Get("DAYS_PLURAL") : Language.Get("DAYS_PLURAL");
        else if (timeSpan.TotalHours >= 1)
            return abbreviate ? Language.Get("HOURS_PLURAL_ABR") : Language.Get("HOURS_PLURAL");
        else if (timeSpan.TotalMinutes > 1)
            return abbreviate ? Language.Get("MINUTES_PLURAL_ABR") : Language.Get("MINUTES_PLURAL");
        else if (timeSpan.TotalSeconds > 1)
            return abbreviate ? Language.Get("SECONDS_PLURAL_ABR") : Language.Get("SECONDS_PLURAL");
        else if (timeSpan.TotalSeconds == 1)
            return abbreviate ? Language.Get("SECOND_SINGULAR_ABR") : Language.Get("SECOND_SINGULAR");
        else
            return abbreviate ? Language.Get("SECONDS_PLURAL_ABR") : Language.Get("SECONDS_PLURAL");
    }

    #endregion

    #region Position and size functions

    public static float GetSpreadXPositionFromCentre(float gap, int index, int totalObjects, float centerX)
    {
        float posX;

        // If the total count is even, the centre will be somewhere between two
        // objects, so offset by half gap

        if ((totalObjects % 2) == 0)
        {
            // With an even count the centre falls between the middle two objects, so the start
            // moves half a gap inward. Example: gap 10, 4 objects and centre 0 give -15, -5, 5,
            // 15.
            posX = centerX - gap * (Mathf.FloorToInt(totalObjects/2) - 0.5f);
        }
        else
        {
            // With an odd count the middle object sits on the centre; 3 objects at gap 10 give
            // -10, 0, 10.
            posX = centerX - gap * (Mathf.FloorToInt(totalObjects/2));
        }
        posX = posX + gap*index;
        return posX;
    }

    public static Vector2 GetSpreadXYPositionFromCentre(int index, int totalObjects, float centerX, float gapX, float startY, float gapY)
    {
        float row = GetRowNumberForIcon(totalObjects, index);
        float posX = GetXPosForIcon(totalObjects, index, centerX, gapX);
        float posY = startY + gapY * row;
        return new Vector2(posX, posY);
    }

    /// <summary>
    /// Even totals put two icons on every row. Odd totals put one icon alone on row 0 and two on
    /// each later row, matching GetRowNumberForIcon.
    /// </summary>
    public static int GetTotalIconsOnRow(int totalObjects, int row)
    {
        int totalIconsOnRow = 1;
        if (totalObjects % 2 == 0)
        {
            totalIconsOnRow = 2;
        }
        else
        {
            if (row > 0)
                totalIconsOnRow = 2;
        }
        return totalIconsOnRow;
    }

    /// <summary>
    /// Example: with 5 icons, indices 0 to 4 land on rows 0, 1, 1, 2, 2; with 4 icons they land on
    /// rows 0, 0, 1, 1.
    /// </summary>
    public static float GetRowNumberForIcon(int totalObjects, int index)
    {
        // Even indices move down one row for every two icons
        if (index%2 == 0)
            return index / 2;

        // One is on the first row if there is an even number of icons, otherwise on the second row
        if (index == 1)
        {
            if (totalObjects%2 == 0)
                return 0;
            else
                return 1;
        }

        // Three is on the second row if there is an even number of icons, otherwise on the third row
        if (index == 3)
        {
            if (totalObjects%2 == 0)
                return 1;
            else
                return 2;
        }

        // Later odd indices follow the same pattern, e.g. five on the third row with an even number
        return totalObjects%2 == 0 ? index / 2 : index / 2 + 1;
    }

    /// <summary>
    /// Each pair sits at centre plus or minus gapX. Even totals put even indices on the left and
    /// odd on the right. Odd totals centre index 0, then put odd indices left and even right; for
    /// example, 3 icons at centre 0 with gap 10 give 0, -10, 10.
    /// </summary>
    public static float GetXPosForIcon(int totalObjects, int index, float centerX, float gapX)
    {
        // Index 0 is on the left for an even number of icons, otherwise centred
        if (index == 0)
        {
            if (totalObjects%2 == 0)
                return centerX - gapX;
            else
                return centerX;
        }

        // Odd icons on one side, even icons on the other depends on whether there are an even number of icons or not
        if (index%2 == 1)
        {
            if (totalObjects%2 == 0)
                return centerX + gapX;
            else
                return centerX - gapX;
        }
        if (index%2 == 0)
        {
            if (totalObjects%2 == 0)
                return centerX - gapX;
            else
                return centerX + gapX;
        }

        return 0;
    }

    #endregion

    #region Collider Checking Stuffs

    // Default to main camera if other isn't specified

    public static bool IsScreenPointWithinCollider(Vector3 screenPos, Collider collider)
    {
        // Relies on Camera.main, so the scene needs a camera tagged as main for this overload.
        return IsScreenPointWithinCollider(screenPos, collider, Camera.main);
    }

    public static bool IsScreenPointWithinCollider(Vector3 screenPos, Collider collider, Camera myCamera)
    {
        Vector3 worldPos = myCamera.ScreenToWorldPoint(screenPos);
        return IsWorldPointWithinCollider(worldPos, collider);
    }

    public static bool IsWorldPointWithinCollider(Vector3 worldPos, Collider collider)
    {
        // Moving the point onto the collider's own z makes the test two-dimensional: only the
        // bounds' x and y ranges matter.
        Vector3 worldPosZeroed = new Vector3(worldPos.x, worldPos.y, collider.transform.position.z);
        if (collider.bounds.Contains(worldPosZeroed))
        {
            return true;
        }
        return false;
    }

    #endregion

    #region Error Tracking

    // Log an error to analytics and the console
    public static void LogError(string eventStr, string errorStr)
    {
        Debug.LogWarning(errorStr);
        // The warning is logged even when no FrameworkRunner exists; only the tracking is skipped.
        if (FrameworkRunner.Instance != null)
        {
            FrameworkRunner.Instance.TrackError(eventStr, errorStr);
        }
    }

    #endregion

    public static void CancelNotificationWithID(int idNum)
    {
        // Negative ids are not valid
        if (idNum < 0)
        {
            // This also covers the -1 that ScheduleNotificationDate returns for dates that have
            // already passed.
            return;
        }
        ELANManager.CancelLocalNotification(idNum);
    }

    public static void CancelAllNotifications()
    {
        ELANManager.CancelAllNotifications();
    }

    public static int GetNewNotificationID()
    {
        long secondsSinceEpoch = GetSecondsSinceEpoch();
        // Taking seconds modulo 1,000,000 keeps the id between 0 and 999999. The ids repeat about
        // every 11.6 days, and two calls in the same second get the same id.
        int notificationID = (int)(secondsSinceEpoch % 1000000);
        return notificationID;
    }

    public static int ScheduleNotificationDate(string body, string action, DateTime date, int idNum)
    {
        DateTime now = PlayerModule.Instance().GetTodayDateTime();
        TimeSpan span = date.Subtract(now);
        // Dates that are now or already past are not scheduled and return -1. Minutes are
        // truncated, so 90.7 minutes schedules at 90.
        if (span.TotalMinutes <= 0)
            return -1;

        int noteID = ScheduleNotificationMinutes(body, action, (int)span.TotalMinutes, idNum);
        return noteID;
    }

    public static int ScheduleNotificationMinutes(string body, string action, int minutes, int idNum)
    {
        int seconds = minutes * 60;
        // Converts minutes to seconds and sends the notification under a fixed title, returning
        // the id that SendNotification gives back.
        int noteID = ELANManager.SendNotification("Shopaholic 2", body, seconds);
        return noteID;
    }

    #region Activity View

    public static void ShowActivityView()
    {
        // Shows an Android progress dialog with an empty title and the localised loading text;
        // HideActivityView closes it.
        EtceteraAndroid.showProgressDialog(string.Empty, Language.Get("LOADING"));
    }

    public static void HideActivityView()
    {
        EtceteraAndroid.hideProgressDialog();
    }

    #endregion
}
