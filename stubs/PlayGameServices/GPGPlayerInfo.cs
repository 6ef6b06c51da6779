// Stand-in for Prime31's Play Game Services player record (not here): the display name.
public class GPGPlayerInfo {
	public string name;
}
