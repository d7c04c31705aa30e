/*
 * Declares the calls each platform implementation must supply: one-time setup, scheduling one-shot
 * or repeating notifications by int or string id with or without status, title and content, and
 * removing them by ids or all at once.
 */
using System;

namespace MIVEFEN.Notifications
{
    namespace Internal
    {
        /// <summary>
        /// The platform side of local notifications that NotificationsBase forwards to.
        /// </summary>
        public interface INotificationSetter
        {
            void Init();
            int GetCurrentStartNotifId();
            void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat);
            void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content);
            void SetNotification(int id, DateTime timeToFire);
            void SetNotification(int id, DateTime timeToFire, string status, string title, string content);
            void SetNotification(string id, DateTime timeToFire, string status, string title, string content);
            /// <summary>
            /// The global:: prefix selects the Notification type in the root namespace, not any
            /// type of that name inside MIVEFEN.
            /// </summary>
            void SetNotification(global::Notification notification);
            void Remove(int[] id);
            void RemoveAll(bool clearExisting);
            void SetTileNotificationWP8(string id, DateTime dateTime);
        }
    }
}
