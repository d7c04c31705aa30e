/*
 * Holds the data of one notification, including its two ids, fire time, repeat interval and texts,
 * behind get and set properties that do no checks.
 */
using System;
using UnityEngine;

public class Notification {
    int id;
    string idString;
    DateTime timeToFire;
    long millisToRepeat;
    string status;
    string title;
    string content;
    bool vibrate;
    string customSoundId;
    
    /// <summary>
    /// Only the ids and the fire time are required; the rest default to a repeat of 0, null texts
    /// and sound, and no vibration.
    /// </summary>
    public Notification(int id, string idString, DateTime timeToFire, long millisToRepeat = 0, string status = null, string title = null, string content = null, bool vibrate = false, string customSoundId = null) {
        Id = id;
        IdString = idString;
        TimeToFire = timeToFire;
        MillisToRepeat = millisToRepeat;
        Status = status;
        Title = title;
        Content = content;
        Vibrate = vibrate;
        CustomSoundId = customSoundId;
    }

    public int Id {
        get {
            return id;
        }

        set {
            id = value;
        }
    }

    public string IdString {
        get {
            return idString;
        }

        set {
            idString = value;
        }
    }

    /// <summary>
    /// Stored as given, Kind included; no conversion to UTC happens here.
    /// </summary>
    public DateTime TimeToFire {
        get {
            return timeToFire;
        }

        set {
            timeToFire = value;
        }
    }

    /// <summary>
    /// The scheduler in Notifications passes 604800000 here, which is seven days counted in
    /// milliseconds.
    /// </summary>
    public long MillisToRepeat {
        get {
            return millisToRepeat;
        }

        set {
            millisToRepeat = value;
        }
    }

    public string Status {
        get {
            return status;
        }

        set {
            status = value;
        }
    }

    public string Title {
        get {
            return title;
        }

        set {
            title = value;
        }
    }

    public string Content {
        get {
            return content;
        }

        set {
            content = value;
        }
    }

    public bool Vibrate {
        get {
            return vibrate;
        }

        set {
            vibrate = value;
        }
    }

    public string CustomSoundId {
        get {
            return customSoundId;
        }

        set {
            customSoundId = value;
        }
    }
}
