// Stand-in for Prime31's Play Game Services toast placement (not here).
public enum GPGToastPlacement {
	Top
}
