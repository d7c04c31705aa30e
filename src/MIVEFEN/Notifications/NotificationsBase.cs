/*
 * Gives MonoBehaviour subclasses a set of protected notification calls. Each call writes a tagged
 * Debug.Log line and then forwards to one INotificationSetter held per instance. That field starts
 * as a NotificationSetterAndroid and is not reassigned in this class, so every call reaches the
 * NotificationsAndroid bridge whatever platform runs the game. InitInternal only forwards to the
 * setter's Init, and nothing here checks that it ran before scheduling. The id-based overloads are
 * marked Obsolete in favour of passing a Notification object.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Notifications
{
    namespace Internal
    {
        public abstract class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
        {
            /// <summary>
            /// Prefixes every log line. Because it is static in a generic class, one copy exists
            /// for each closed type T.
            /// </summary>
            private static string logTag = "[NotificationsBase] ";

            /// <summary>
            /// Created during field initialisation, before any Unity callback runs on the
            /// component.
            /// </summary>
            private INotificationSetter notif = new NotificationSetterAndroid();

            protected void InitInternal()
            {
                Debug.Log(logTag +"InitInternal");
                notif.Init();
            }

            protected int GetCurrentStartNotifId()
            {
                Debug.Log(logTag + "GetCurrentStartNotifId");
                return notif.GetCurrentStartNotifId();
            }

            protected string GetCurrentStartNotifIdString()
            {
                Debug.Log(logTag + "GetCurrentStartNotifIdString");
                // Logs twice, once here and once inside GetCurrentStartNotifId. It then formats
                // that int with ToString, so 7 becomes "7"; the setter's own string variant is not
                // called.
                return this.GetCurrentStartNotifId().ToString();
            }

            protected void SetNotification(Notification notification)
            {
                // Id and TimeToFire are read for the log before forwarding, so a null notification
                // throws NullReferenceException here rather than inside the setter.
                Debug.Log(logTag + "SetNotification for notification object " + notification.Id + " " + notification.TimeToFire);
                notif.SetNotification(notification);
            }

            /// <summary>
            /// Obsolete carries no message or error flag, so callers get only a compiler warning;
            /// the call still logs and forwards as normal.
            /// </summary>
            [Obsolete]
            protected void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
            {
                Debug.Log(logTag + "SetRepeatingNotification, id: " + id + ", timeToFire: " + timeToFire + ", millisToRepeat: " + millisToRepeat);
                notif.SetRepeatingNotification(id, timeToFire, millisToRepeat);
            }

            [Obsolete]
            protected void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
            {
                Debug.Log(logTag + "SetRepeatingNotification, id: " + id + ", timeToFire: " + timeToFire + ", millisToRepeat: " + millisToRepeat + ", status: " + status + ", title: " + title + ", content = " + content);
                notif.SetRepeatingNotification(id, timeToFire, millisToRepeat, status, title, content);
            }

            [Obsolete]
            protected void SetNotification(int id, DateTime timeToFire)
            {
                Debug.Log(logTag + "SetNotification, id: " + id + ", timeToFire: " + timeToFire);
                notif.SetNotification(id, timeToFire);
            }

            [Obsolete]
            protected void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
            {
                Debug.Log(logTag + "SetNotification, id: " + id + ", timeToFire: " + timeToFire + ", status: " + status + ", title: " + title + ", content = " + content);
                notif.SetNotification(id, timeToFire, status, title, content);
            }

            [Obsolete]
            protected void SetNotification(string id, DateTime timeToFire, string status, string title, string content)
            {
                Debug.Log(logTag + "SetNotification, id: " + id + ", timeToFire: " + timeToFire + ", status: " + status + ", title: " + title + ", content = " + content);
                notif.SetNotification(id, timeToFire, status, title, content);
            }

            protected void Remove(int[] id)
            {


                // Logs each id on its own line before the single Remove call. A null array throws
                // in this loop; an empty one logs nothing and is still forwarded.
                foreach (var notificationId in id)
                    Debug.Log(logTag + "Remove, id: " + notificationId);

                notif.Remove(id);
            }

            protected void RemoveAll(bool clearExisting = true)
            {
                Debug.Log(logTag + "Remove all, clearExisting: " + clearExisting);
                notif.RemoveAll(clearExisting);
            }

            protected void SetTileNotificationWP8(string id, DateTime dateTime)
            {
                // The log line leaves out the id and date, but both are forwarded unchanged.
                Debug.Log(logTag + "SetTileNotificationWP8 ");
                notif.SetTileNotificationWP8(id, dateTime);
            }
        }

    }
}
