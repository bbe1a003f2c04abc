using System.Linq;
using Xunit;

// The map scene (SceneMap): opening it, the player's progress, the level window, lives and options.
public class MapTests : GameTest
{
	// Play on the menu opens the map: a new player stands on level 1 with 5 lives and no gold, and the first-waypoint
	// tutorial points at it.
	[Fact]
	public void PlayOpensTheMapOnLevelOneWithTheTutorial()
	{
		Start();
		string map = Run("click BtnPlay# ButtonPlay", "wait 2", "show");
		Assert.Contains("scene: SceneMap\n", map);
		Assert.Contains("level: 1\n", map);
		Assert.Contains("lives: 5  gold: 0\n", map);
		Assert.Contains(": " + Texts.getText(700) + "\n", map);
		Assert.True(Host.Live<FirstWaypointClick>().Single().IsActive());
	}
}
