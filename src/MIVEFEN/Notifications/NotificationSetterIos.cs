/*
 * Implements INotificationSetter without scheduling anything. Most members have empty bodies, the
 * two id queries return fixed values, and two members throw NotImplementedException instead of
 * returning.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Notifications
{
    namespace Internal
    {
        public class NotificationSetterIos : INotificationSetter
        {
            public void Init()
            {
            }

            public int GetCurrentStartNotifId()
            {
                // Returns the constant -1 on every call; the string variant below returns an empty
                // string rather than a formatted number.
                return -1;
            }

            public string GetCurrentStartNotifIdString()
            {
                return string.Empty;
            }

            public void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
            {
            }

            public void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
            {
            }

            /// <summary>
            /// Unlike the other scheduling overloads in this class, this two-argument one throws
            /// NotImplementedException, so a caller that reaches it gets an exception rather than a
            /// silent no-op.
            /// </summary>
            public void SetNotification(int id, DateTime timeToFire)
            {
                throw new System.NotImplementedException();
            }

            public void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
            {
            }

            public void SetNotification(string id, DateTime timeToFire, string status, string title, string content)
            {
            }

            public void Remove(int[] id)
            {
            }

            public void RemoveAll(bool clearExisting = true)
            {
            }

            public void SetTileNotificationWP8(string id, DateTime dateTime)
            {
                throw new System.NotImplementedException();
            }

            /// <summary>
            /// Never reads its argument, so any Notification, including null, is accepted and
            /// ignored.
            /// </summary>
            public void SetNotification(global::Notification notification)
            {
            }

        }
    }
}
