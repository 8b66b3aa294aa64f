// Stand-in for the Simple Android Notifications plug-in: no notification reaches a device; it
// keeps what is scheduled and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public static class NotificationManager
    {
        public static List<(TimeSpan Delay, string Title, string Message)> Scheduled = new List<(TimeSpan, string, string)>();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            Scheduled.Add((delay, title, message));
            Debug.Log("[Notifications] in " + delay.TotalHours + " h: " + title + " / " + message);
            return Scheduled.Count;
        }

        public static void CancelAll()
        {
            if (Scheduled.Count > 0) Debug.Log("[Notifications] cancelled " + Scheduled.Count);
            Scheduled.Clear();
        }
    }
}
