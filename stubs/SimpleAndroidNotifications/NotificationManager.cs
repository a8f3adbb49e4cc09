// Stand-in for the Simple Android Notifications plug-in's NotificationManager, NotificationParams, NotificationCallback, NotificationIcon and NotificationExecuteMode (a device service, not rebuilt): keeps what is scheduled, shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Alert,
        Star
    }

    public enum NotificationExecuteMode
    {
        Inexact
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode ExecuteMode;
        public string CallbackData;
    }

    /// <summary>
    /// What a notification that launched the app carried.
    /// </summary>
    public class NotificationCallback
    {
        public int Id;
        public string Data;
    }

    public static class NotificationManager
    {
        private static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        /// <summary>
        /// Stand-in only: the notifications waiting to be shown, in the order they were scheduled.
        /// </summary>
        public static IList<NotificationParams> Scheduled
        {
            get { return scheduled.AsReadOnly(); }
        }

        /// <summary>
        /// Schedules the notification and returns its id. As on the device, a notification with
        /// the same id replaces the one waiting.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            scheduled.Add(notificationParams);
            return notificationParams.Id;
        }

        /// <summary>
        /// The app here is never launched by tapping a notification, so there is none.
        /// </summary>
        public static NotificationCallback GetNotificationCallback()
        {
            return null;
        }
    }
}
