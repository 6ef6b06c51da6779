/// <summary>
/// Counters of the rating popup shown on the end screen. Nothing saves them: they last for the
/// session.
/// </summary>
public static class SugestRatting
{
	// New high scores since the last prompt; restarts at 1 after each prompt.
	public static int highscoreCount = 1;
	// Set by the config (EditableValues).
	public static int stepToSugest;
	public static int popupRateDisplayCount;
	public static int haveAllreadyRate;
}
