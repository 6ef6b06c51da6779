/// <summary>
/// The three booster kinds, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum BoosterType
{
	multi,
	magnet,
	shield
}
