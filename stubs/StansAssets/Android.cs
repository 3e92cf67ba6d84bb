// Stand-in for Stan's Assets Android Native bits (activity results, local notifications, native message, +1 button), written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>Android activity result codes (the plugin's own spelling).</summary>
public enum AdroidActivityResultCodes
{
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1
}

/// <summary>Outcome of an Android activity; succeeded when code is RESULT_OK.</summary>
public class AndroidActivityResult : Result
{
    public AndroidActivityResult(AdroidActivityResultCodes code)
        : base(code == AdroidActivityResultCodes.RESULT_OK ? null : new Error((int)code, "Activity result " + code))
    {
        this.code = code;
    }

    public AdroidActivityResultCodes code { get; }
}

public class AndroidNotificationBuilder
{
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Time = time;
    }

    public int Id { get; }
    /// <summary>Delay in seconds.</summary>
    public int Time { get; }
}

/// <summary>Keeps the scheduled notifications instead of handing them to Android.</summary>
public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        Scheduled.Add(builder);
        return builder.Id;
    }
}

/// <summary>Native Android dialog: nothing to show here, it is logged.</summary>
public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("[Android message] " + title + ": " + message);
        return new AndroidMessage();
    }
}

public enum AN_PlusBtnSize
{
    SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation
{
    ANNOTATION_BUBBLE
}

/// <summary>Google +1 button: the device's overlay shows it for its URL at its position; the host clicks there.</summary>
public class AN_PlusButton
{
    static readonly List<AN_PlusButton> shown = new List<AN_PlusButton>();

    internal static void ResetStandIn() { shown.Clear(); }

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
        Url = url;
        shown.Add(this);
    }

    public string Url { get; }
    int x, y;

    public event Action ButtonClicked;

    public void SetPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>Host hook: the player clicks the overlay at (x, y); each +1 button there raises ButtonClicked.</summary>
    public static void ClickAt(int x, int y)
    {
        foreach (AN_PlusButton b in shown.FindAll(b => b.x == x && b.y == y)) b.ButtonClicked?.Invoke();
    }
}
