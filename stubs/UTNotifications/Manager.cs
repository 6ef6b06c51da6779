// Stand-in for the UTNotifications plugin's manager (not here): keeps the scheduled local notifications in a list; shows nothing.
using System;
using System.Collections.Generic;

namespace UTNotifications {
	public class Manager {
		public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
		public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);
		public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);

		static Manager instance;

		public static Manager Instance {
			get {
				if (instance == null)
					instance = new Manager();
				return instance;
			}
		}

		// Test hook: a fresh manager (nothing scheduled, no subscribers).
		public static void ResetForTest() {
			instance = null;
		}

		public event OnNotificationClickedHandler OnNotificationClicked;
		public event OnNotificationsReceivedHandler OnNotificationsReceived;
		public event OnSendRegistrationIdHandler OnSendRegistrationId;

		public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false) {
			return true;
		}

		public void SetNotificationsEnabled(bool enabled) {
		}

		public void CancelAllNotifications() {
			Scheduled.Clear();
		}

		public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1) {
			Scheduled.RemoveAll(n => n.id == id);
			Scheduled.Add(new ScheduledNotification { triggerAt = triggerDateTime, title = title, text = text, id = id, profile = notificationProfile });
		}
	}

	// A notification waiting for its date (what the device would show then).
	public class ScheduledNotification {
		public DateTime triggerAt;
		public string title;
		public string text;
		public int id;
		public string profile;
	}
}
