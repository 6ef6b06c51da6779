/*
 * Schedules local push notifications through UTNotifications. Start stores the static instance and
 * subscribes handlers to the manager's events; Initialize must be called afterwards, and it stops
 * early when the manager's Initialize returns false. On success it applies _notificationsEnabled,
 * cancels every scheduled notification and books one per entry of the notifications table, with
 * title and message text looked up by ID through JsonReader.
 */
using UnityEngine;
using UTNotifications;
using System.Collections.Generic;
using System;


public class HelperNotifications : MonoBehaviour
{
    public bool _notificationsEnabled = true;

    public static string notifProfil = "_notifbaseprofil";

    /// <summary>
    /// Each entry gives a day offset from today and a clock time; the first entry sets no notifID
    /// of its own.
    /// </summary>
    public static readonly NotificationData[] notifications = new NotificationData[]
    {
        new NotificationData(){notifDay = 1, notifHours = 20},
        new NotificationData(){notifID = 1, notifDay = 3, notifHours = 20},
        new NotificationData(){notifID = 2, notifDay = 7, notifHours = 20}
    };

    public static string notificationPPKey = "isNotificationsSended";

    public static HelperNotifications instance;

    void Start()
    {
        instance = this;

        UTNotifications.Manager manager = UTNotifications.Manager.Instance;
        manager.OnSendRegistrationId += SendRegistrationId;
        manager.OnNotificationClicked += OnNotificationClicked;
        manager.OnNotificationsReceived += OnNotificationsReceived;
    }

    public void Initialize()
    {
        UTNotifications.Manager manager = UTNotifications.Manager.Instance;
        bool initialized = manager.Initialize(true, 0, false);

        if (!initialized)
        {
            // not ready
            return;
        }

        UTNotifications.Manager.Instance.SetNotificationsEnabled(_notificationsEnabled);
        SetUpNotifications();
    }

    void SetUpNotifications()
    {
        // Cancelling first means a repeated Initialize replaces the schedule instead of stacking
        // duplicates.
        UTNotifications.Manager.Instance.CancelAllNotifications();

        DateTime currentDate = DateTime.Now;

        foreach (var notification in notifications)
        {
            // Example: run on any day, the entry with notifDay 3 and notifHours 20 lands three
            // days later at hour 20 plus notifMinutes, whatever the current time of day.
            DateTime notifDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, notification.notifHours, notification.notifMinutes, 0);
            notifDate = notifDate.AddDays(notification.notifDay);

            ScheduleNotification(notification.notifID, notifDate);
        }
    }

    void SendRegistrationId(string providerName, string registrationId)
    {
    }

    void OnNotificationClicked(UTNotifications.ReceivedNotification notification)
    {
    }

    void OnNotificationsReceived(IList<UTNotifications.ReceivedNotification> receivedNotifications)
    {
    }

    public void ScheduleNotification(int notificationID, int time)
    {
    }

    public void ScheduleNotification(int notificationID, DateTime time)
    {
        // Text keys are built from the ID, so ID 2 reads PushNotifTitle2 and PushNotifMessage2.
        UTNotifications.Manager.Instance.ScheduleNotification(
            time, // notif date and time
            JsonReader.instance.ChooseText("PushNotifTitle" + notificationID), // notif title
            JsonReader.instance.ChooseText("PushNotifMessage" + notificationID), // message
            notificationID, // notif id (contextual id)
            null, // userInfo dictionary
            notifProfil); // profile (unused for iOS, use for Android)
    }
}
