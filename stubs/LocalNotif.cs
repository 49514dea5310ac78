// Stand-in for the device's local notifications: scheduled notifications are kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotifParams
{
    public DateTime when;
    public string text;
    public string tag;

    public NotifParams(DateTime when, string text, string tag) { this.when = when; this.text = text; this.tag = tag; }
}

public class LocalNotif
{
    public static readonly LocalNotif I = new LocalNotif();

    public readonly List<NotifParams> notifs = new List<NotifParams>();

    public void addNotif(NotifParams p)
    {
        notifs.Add(p);
        Debug.Log("LocalNotif " + p.tag + " at " + p.when + ": " + p.text);
    }
}
