/// <summary>
/// One local reminder: sent notifDay days from today at notifHours:notifMinutes.
/// </summary>
public class NotificationData
{
	public int notifID;
	public int notifDay;
	public int notifHours;
	public int notifMinutes;
}
