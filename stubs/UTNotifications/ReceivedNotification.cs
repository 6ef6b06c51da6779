// Stand-in for the UTNotifications plugin's received notification (not here): never raised, since nothing is delivered.
namespace UTNotifications {
	public class ReceivedNotification {
	}
}
