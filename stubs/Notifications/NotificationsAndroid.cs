// Stand-in for the notifications plug-in's Android device bridge (MIVEFEN.Notifications.Internal;
// no device here): it records the id and time of what is scheduled in Scheduled, so it can be read, and removes it.
using System;
using System.Collections.Generic;

namespace MIVEFEN.Notifications.Internal
{
    public class ScheduledNotification
    {
        public int Id;
        public DateTime Time;
    }

    public static class NotificationsAndroid
    {
        /// What is scheduled now, in the order it was set; a new one replaces one with the same id.
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Init()
        {
        }

        public static int GetCurrNum()
        {
            return Scheduled.Count;
        }

        public static void SetNotification(int id, string idString, DateTime timeToFire, long millisToRepeat, string status, string title, string content, bool vibrate, string customSoundId)
        {
            Remove(new[] { id });
            Scheduled.Add(new ScheduledNotification { Id = id, Time = timeToFire });
        }

        public static void SetNotification(int id, DateTime timeToFire)
        {
            SetNotification(id, null, timeToFire, 0, null, null, null, false, null);
        }

        public static void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
        {
            SetNotification(id, null, timeToFire, 0, status, title, content, false, null);
        }

        /// A string id that is not a number is kept under its hash.
        public static void SetNotification(string id, DateTime timeToFire, string status, string title, string content)
        {
            int n;
            SetNotification(int.TryParse(id, out n) ? n : id.GetHashCode(), id, timeToFire, 0, status, title, content, false, null);
        }

        public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
        {
            SetNotification(id, null, timeToFire, millisToRepeat, null, null, null, false, null);
        }

        public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
        {
            SetNotification(id, null, timeToFire, millisToRepeat, status, title, content, false, null);
        }

        public static void Remove(int[] ids)
        {
            Scheduled.RemoveAll(n => Array.IndexOf(ids, n.Id) >= 0);
        }

        public static void RemoveAll(bool clearExisting)
        {
            Scheduled.Clear();
        }
    }
}
