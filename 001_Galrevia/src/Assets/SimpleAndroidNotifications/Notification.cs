/*
 * Schedules local Android notifications for energy recharge, a daily play reminder and a daily
 * login bonus, and records which notification launched the app. Update polls flags on an
 * EnergyGate and a DailyLoginRewardSystem every frame. When a flag is set, Update clears it and
 * calls createnotification or loginrewardnotification once. createnotification turns the countdown
 * label text and the per-unit refill time into a delay, then sends the recharge notifications and
 * a 24-hour reminder through NotificationManager. Start compares the launching notification's
 * callback data with the CallbackData strings set here, so the strings on both sides must match.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class Notification : MonoBehaviour 
    {
        /// <summary>
        /// Source of the energy state: Update reads its energyused flag and passes its current and
        /// maximum energy, countdown labels and per-unit refill time into createnotification. When
        /// null, the energy check is skipped.
        /// </summary>
        public EnergyGate gate;
        /// <summary>
        /// When null, the login-reward check in Update is skipped.
        /// </summary>
        public DailyLoginRewardSystem loginreward;
        /// <summary>
        /// Holds the most recently chosen localized message. createnotification sets it first to a
        /// recharge message and later to a reminder message, so each notification gets the value
        /// current when its params are built.
        /// </summary>
        string str;

        private void Start() 
        {
            // The callback data of the notification that opened the app is compared with the
            // CallbackData strings used by the senders below. With no such notification, or with
            // any other data, nothing is tracked.
            if (NotificationManager.GetNotificationCallback() != null && NotificationManager.GetNotificationCallback().Data == "EnergyRecharged")
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, "ClickOnEnergyRechargedNotification", "ClickOnEnergyRechargedNotification");
            }
            else if (NotificationManager.GetNotificationCallback() != null && NotificationManager.GetNotificationCallback().Data == "24HourReminder")
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, "ClickOn24HourReminderNotification", "ClickOn24HourReminderNotification");
            }
        }

        /// <summary>
        /// Schedules only while energy is below maximum. The delay is the countdown left on the
        /// first label plus one full refill period for each missing unit beyond the one already
        /// counting. energypersecond, energyperminute and energyperhour together form the refill
        /// time of one unit.
        /// </summary>
        public void createnotification(int energyCurrent, int energyMaximum, UILabel[] labelTimeRemainDisplay, int energypersecond, int energyperminute, int energyperhour)
        {
            // Unity's integer Random.Range excludes the upper bound, so the value is 1 to 4 and
            // one of the four cases always sets str.
            int random = UnityEngine.Random.Range(1, 5);
            switch(random)
            {
                case 1:
                    str = GameSetting.GetLocalizedString("Zap! You’re good to go! With your energy levels up, it’s time to play!");
                    break;
                case 2:
                    str = GameSetting.GetLocalizedString("Zap Power: Fully Recharged. You’re ready for your next math adventure!");
                    break;
                case 3:
                    str = GameSetting.GetLocalizedString("Rest time’s over, play time is here! Boost your math superpowers now with Zapzapmath!");
                    break;
                case 4:
                    str = GameSetting.GetLocalizedString("You’ve waited long enough, now start playing! Round 1 of Zapzapmath starts now");
                    break;
            }

            // Same as energyCurrent < energyMaximum; at full energy nothing is scheduled.
            if (energyCurrent <= energyMaximum - 1)
            {
                // The label text must split on ':' into at least two fields whose first two
                // characters are digits, such as "05:30". Otherwise the indexing or Double.Parse
                // throws and nothing is sent.
                string[] tempString = labelTimeRemainDisplay[0].text.Split(':');
                Debug.Log(labelTimeRemainDisplay[0].text);
                Debug.Log(tempString[0][0].ToString());
                Debug.Log(tempString[0][1].ToString());
                Debug.Log(tempString[1][0].ToString());
                Debug.Log(tempString[1][1].ToString());
                // Each field is parsed from its first two characters: for "05:30" the first gives
                // 5 and the second gives 30.
                double hours = Double.Parse(tempString[0][0].ToString() + tempString[0][1].ToString());
                double minutes = Double.Parse(tempString[1][0].ToString() + tempString[1][1].ToString());
                Debug.Log(hours);
                Debug.Log(minutes);

                // The first field is passed as minutes and the second as seconds, so "05:30"
                // yields 5 minutes 30 seconds.
                TimeSpan TimeDuration = System.TimeSpan.FromMinutes(hours);
                TimeSpan TimeSeconds = System.TimeSpan.FromSeconds(minutes);
                TimeDuration = TimeDuration.Add(TimeSeconds);
                Debug.Log(TimeDuration);
                Debug.Log(TimeSeconds);

                //the user will start consuming the energy from the point he uses it several minutes into the current energy hour
                //add on on top to count for the energy full time
                for (int count = 0; count < (energyMaximum - 1) - energyCurrent; count++)
                {
                    // Each pass adds one unit's refill time. The loop runs (energyMaximum - 1) -
                    // energyCurrent times because the label already covers the unit counting down.
                    // Example: label "05:30", energy 3 of 5 and a refill of 1 h 0 m 0 s give one
                    // pass and a delay of 1:05:30.
                    TimeSeconds = System.TimeSpan.FromSeconds(energypersecond);
                    TimeDuration = TimeDuration.Add(TimeSeconds);

                    TimeSeconds = System.TimeSpan.FromMinutes(energyperminute);
                    TimeDuration = TimeDuration.Add(TimeSeconds);

                    TimeSeconds = System.TimeSpan.FromHours(energyperhour);
                    TimeDuration = TimeDuration.Add(TimeSeconds);
                }

                Debug.Log("notification come after " + TimeDuration.Hours + "h" + TimeDuration.Minutes + "m" + TimeDuration.Seconds + "s");

                // Recharge notification with Id 0, fired after the computed delay; its
                // CallbackData is the value Start checks for the recharge launch event.
                NotificationParams notificationParmas = new NotificationParams
                {
                    Id = 0,
                    Delay = TimeDuration,
                    Title = "Zapzapmath",
                    Message = str,
                    Ticker = str,
                    Sound = true,
                    Vibrate = true,
                    SmallIcon = NotificationIcon.Star,
                    SmallIconColor = new Color(0, 0.5f, 0),
                    LargeIcon = "app_icon",
                    ExecuteMode = NotificationExecuteMode.Inexact,
                    CallbackData = "EnergyRecharged",
                };
                // TimeDuration.Hours is only the hours component, so whole days are dropped from
                // the tracked name; a 1:05:30 delay is recorded with 1.
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, TimeDuration.Hours.ToString() + " later notification energy full", TimeDuration.Hours.ToString() + " later notification energy full");
                NotificationManager.SendCustom(notificationParmas);

                // A second recharge notification with the same Id, delay, message and callback
                // data, differing only in its Alert icon.
                notificationParmas = new NotificationParams
                {
                    Id = 0,
                    Delay = TimeDuration,
                    Title = "Zapzapmath",
                    Message = str,
                    Ticker = str,
                    Sound = true,
                    Vibrate = true,
                    SmallIcon = NotificationIcon.Alert,
                    SmallIconColor = new Color(0, 0.5f, 0),
                    LargeIcon = "app_icon",
                    ExecuteMode = NotificationExecuteMode.Inexact,
                    CallbackData = "EnergyRecharged",
                };
                NotificationManager.SendCustom(notificationParmas);

                TimeDuration = TimeDuration.Subtract(System.TimeSpan.FromMinutes(20.0f));
                Debug.Log("notification come after " + TimeDuration.Hours + "h" + TimeDuration.Minutes + "m" + TimeDuration.Seconds + "s");

                notificationParmas = new NotificationParams
                {
                    Id = 2,
                    Delay = TimeDuration,
                    Title = "Zapzapmath",
                    Message = "Zap Energy halfway to recharge 1",
                    Ticker = "Ticker",
                    Sound = true,
                    Vibrate = true,
                    Light = true,
                    SmallIcon = NotificationIcon.Star,
                    SmallIconColor = new Color(0, 0, 0),
                    LargeIcon = string.Empty,
                };

                if (DateTime.Now.Hour >= 18)
                {
                    TimeDuration = System.TimeSpan.FromHours(20);
                }
                else
                {
                    TimeDuration = System.TimeSpan.FromHours(24);
                }

                // A fresh random pick replaces str with one of four reminder messages for the
                // 24-hour notification.
                random = UnityEngine.Random.Range(1, 5);
                switch (random)
                {
                    case 1:
                        str = GameSetting.GetLocalizedString("What a difference a day makes. Make today’s Zapzapmath score better than tomorrow’s.");
                        break;
                    case 2:
                        str = GameSetting.GetLocalizedString("24 hours have passed since you played Zapzapmath. Time is of the essence, player.");
                        break;
                    case 3:
                        str = GameSetting.GetLocalizedString("Don’t let more time pass when you can score now. Zapzapmath awaits.");
                        break;
                    case 4:
                        str = GameSetting.GetLocalizedString("Your math skills can improve while you wait in line. A round of Zapzapmath can help!");
                        break;
                }
                // Reminder with Id 1, fired a fixed 24 hours after this call regardless of the
                // energy delay; its CallbackData matches Start's second check.
                notificationParmas = new NotificationParams
                {
                    Id = 1,
                    Delay = TimeSpan.FromHours(24f),
                    Title = "Zapzapmath",
                    Message = str,
                    Ticker = str,
                    Sound = true,
                    Vibrate = true,
                    SmallIcon = NotificationIcon.Alert,
                    SmallIconColor = new Color(0, 0.5f, 0),
                    LargeIcon = "app_icon",
                    ExecuteMode = NotificationExecuteMode.Inexact,
                    CallbackData = "24HourReminder",
                };
                NotificationManager.SendCustom(notificationParmas);
            }
        }

        /// <summary>
        /// Schedules the login-bonus notification 23 hours ahead with Id 0. Its CallbackData is the
        /// same string the recharge notification uses, so a launch from it is tracked by Start as a
        /// recharge click.
        /// </summary>
        public void loginrewardnotification()
        {
            NotificationParams notificationParmas = new NotificationParams
            {
                Id = 0,
                Delay = TimeSpan.FromHours(23f),
                Title = "Zapzapmath",
                Message = "Come back and claim your daily login bonus",
                Ticker = "Come back and claim your daily login bonus",
                Sound = true,
                Vibrate = true,
                SmallIcon = NotificationIcon.Star,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon",
                ExecuteMode = NotificationExecuteMode.Inexact,
                CallbackData = "EnergyRecharged",
            };
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, "23 hour later notification come out", "23 hour later notification come out");
            NotificationManager.SendCustom(notificationParmas);
        }

        void OnApplicationPause(bool state)
        {
        }

        /// <summary>
        /// Each flag is cleared before its notification method runs, so every time another
        /// component sets a flag, one scheduling call follows in the next Update.
        /// </summary>
        private void Update()
        {
            if (gate != null)
            {
                if (gate.energyused)
                {
                    Debug.Log("noted creating notification");
                    gate.energyused = false;
                    createnotification(gate.currenergy, gate.energyMaximum, gate.labelTimeRemainDisplay, gate.timeNextEnergySecond, gate.timeNextEnergyMinute, gate.timeNextEnergyHour);
                }
            }

            if (loginreward != null)
            {
                if (loginreward.notification)
                {
                    Debug.Log("noted creating notification");
                    loginreward.notification = false;
                    loginrewardnotification();
                }
            }
        }
    }
}
