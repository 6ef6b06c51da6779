using System.IO;
using UnityEngine;
using Xunit;

public class BootTests {

	[Fact]
	public void BootShowsTheMainMenuWithTheSavedTotals() {
		using (World world = new World()) {
			Assert.Empty(Engine.Exceptions);
			Assert.Equal("0", World.Text("GUIObject/coinsCounter"));
		}
	}
}
