/// <summary>
/// Names the three music contexts: menu, game and high score.
/// </summary>
public enum MusicState
{
	Menu,
	Game,
	HighScore
}
