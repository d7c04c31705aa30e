/*
 * Schedules the game's local notifications through NotificationsBase. On Awake the object survives
 * scene loads, publishes itself as Instance, and runs Set, which clears everything and then books
 * the daily reward reminders at 18:00 and one reminder nine days out. Every notification made here
 * repeats every 604800000 ms, which is seven days, and vibrates.
 */
using System;
using MIVEFEN.Notifications.Internal;
using UnityEngine;

namespace MIVEFEN.Notifications.Implementation {
    public class Notifications : NotificationsBase<Notifications> {

        static readonly int targetHour = 17;
        public static readonly int targetHourDaily = 18;
        static readonly string defaultPopupStatus = "Are you ready?!";
        static readonly string title = "Duty Calls!";
        static readonly string message = "Clear the sky from enemies!";
        static readonly string titleDaily = "Get your daily reward!";
        static readonly string messageDaily = "Choose a box and win awesome prize!";
        static readonly string title7day = "Our forces are ready!";
        static readonly string message7day = "Now it’s the time to destroy them!";

        public static Notifications Instance;

        public Notifications() : base() {

        }

        void Awake() {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Init();
        }

        public void Init() {
            InitInternal();
            Set();
        }

        public void Set() {
            RemoveAll(true);
            CreateDailiesNotifications(targetHourDaily);
            CreateNotification7day(3);
        }

        void CreateNotification7day(int id) {
            DateTime time = System.DateTime.Now;
            time = time.AddDays(9);
            // This time is built without a Kind, so it is Unspecified, unlike the daily times,
            // which keep the Kind of DateTime.Now.
            time = new DateTime(time.Year, time.Month, time.Day, 18, 0, 0, 0);
            CreateNotification(time, title7day, message7day, id);
        }

        void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0) {
            DateTime time = NearestDay(day, hour);
            // Times less than two hours away, or already past today, are skipped rather than
            // scheduled.
            if((time - System.DateTime.Now).TotalHours < 2) {
                return;
            } else {
                CreateNotification(time, title, message, id);
            }
        }

        void CreateDailiesNotifications(int hour, int id = 0) {
            DateTime timeNow = System.DateTime.Now;
            // Today's slot is booked only before the hour. At 15:30 with hour 18, ids 0, 1 and 2
            // cover today, tomorrow and the day after; at 19:00, only ids 1 and 2 are set.
            if(timeNow.Hour < hour) {
                CreateNotification(new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, hour, 0, 0, 0, timeNow.Kind), titleDaily, messageDaily, id);
            }

            DateTime regularTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, hour, 0, 0, 0, timeNow.Kind);
            CreateNotification(regularTime.AddDays(1), titleDaily, messageDaily, id + 1);
            CreateNotification(regularTime.AddDays(2), titleDaily, messageDaily, id + 2);
        }

        void CreateNotification(DateTime date, string title, string message, int id = 0) {
            SetNotification(new Notification(id, string.Empty, date, 604800000L, defaultPopupStatus, title, message, true));
        }

        DateTime NearestDay(DayOfWeek dayOfWeek, int hour) {
            DateTime now = System.DateTime.Now;
            // Adding 7 before the modulo keeps the count between 0 and 6; from Wednesday to Friday
            // it is (5 - 3 + 7) % 7 = 2, and the same weekday gives 0, meaning today.
            int daysUntilDayOfWeek = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
            DateTime nextDateOfWeek = now.AddDays(daysUntilDayOfWeek);
            return new DateTime(nextDateOfWeek.Year, nextDateOfWeek.Month, nextDateOfWeek.Day, hour, 0, 0, 0, nextDateOfWeek.Kind);
        }

        public void RemoveNotif(int id) {
            Remove(new[] { id });
        }

        /// <summary>
        /// Rebuilds the schedule without today's reminder, keeping ids 1 and 2 for the next two
        /// days and id 3 for the nine-day one.
        /// </summary>
        public void RemoveNextDailyNotif() {
            RemoveAll(true);
            
            DateTime timeNow = System.DateTime.Now;
            DateTime regularTime = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, targetHourDaily, 0, 0, 0, timeNow.Kind);
            CreateNotification(regularTime.AddDays(1), titleDaily, messageDaily, 1);
            CreateNotification(regularTime.AddDays(2), titleDaily, messageDaily, 2);
            CreateNotification7day(3);
        }
    }
}
