/*
 * Adapts the INotificationSetter contract to the static NotificationsAndroid bridge. Each call is
 * forwarded unchanged to the bridge method of the same name, so ids, fire times, repeat intervals
 * and texts reach the bridge exactly as the caller passed them. The class holds no state of its
 * own, and anything kept between calls lives behind NotificationsAndroid.
 */
using System;

namespace MIVEFEN.Notifications
{
    namespace Internal
    {
        public class NotificationSetterAndroid : INotificationSetter
        {
            public void Init()
            {
                NotificationsAndroid.Init();
            }


            public int GetCurrentStartNotifId()
            {
                return NotificationsAndroid.GetCurrNum();
            }

            /// <summary>
            /// Formats the bridge's current number with int.ToString, so 42 becomes "42" and a
            /// negative value keeps its minus sign.
            /// </summary>
            public string GetCurrentStartNotifIdString()
            {
                return this.GetCurrentStartNotifId().ToString();
            }

            public void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
            {
                NotificationsAndroid.SetRepeatingNotification(id, timeToFire, millisToRepeat);
            }

            public void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
            {
                NotificationsAndroid.SetRepeatingNotification(id, timeToFire, millisToRepeat, status, title, content);
            }

            public void SetNotification(int id, DateTime timeToFire)
            {
                NotificationsAndroid.SetNotification(id, timeToFire);
            }

            public void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
            {
                NotificationsAndroid.SetNotification(id, timeToFire, status, title, content);
            }

            public void SetNotification(string id, DateTime timeToFire, string status, string title, string content)
            {
                NotificationsAndroid.SetNotification(id, timeToFire, status, title, content);
            }

            public void Remove(int[] id)
            {
                NotificationsAndroid.Remove(id);
            }

            /// <summary>
            /// clearExisting defaults to true and is passed straight through; what gets cleared is
            /// decided by the bridge.
            /// </summary>
            public void RemoveAll(bool clearExisting = true)
            {
                NotificationsAndroid.RemoveAll(clearExisting);
            }

            /// <summary>
            /// Has an empty body, so a tile request is accepted and ignored here without reaching
            /// the bridge.
            /// </summary>
            public void SetTileNotificationWP8(string id, DateTime dateTime)
            {
            }

            /// <summary>
            /// Unpacks the Notification into the single nine-argument bridge call: both the numeric
            /// Id and IdString, plus the repeat interval, vibrate flag and custom sound id. A null
            /// notification throws here, before anything is scheduled.
            /// </summary>
            public void SetNotification(global::Notification notification)
            {
                NotificationsAndroid.SetNotification(notification.Id, notification.IdString, notification.TimeToFire, notification.MillisToRepeat, notification.Status, notification.Title, notification.Content, notification.Vibrate, notification.CustomSoundId);
            }

        }
    }
}
