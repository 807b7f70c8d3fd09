using UnityEngine;
using Xunit;

// One short test a job of shared/JOBS.md, driven as the host drives the game.
public class JobTests {
	[Fact]
	public void BootsANewPlayerToTheTutorialPromptAndALaterOneToTheMenu() {
		Game.Boot();
		string screen = Game.Run("show");
		Assert.Contains("focused: Panel_PreGame", screen);
		Assert.Contains("[canvasTutorial]", screen);
		Assert.DoesNotContain("[canvasMenu]", screen);
		Assert.Equal(new Vector3(0, -5.5f, 0), Character.PrimaryPlayer._rigidBody.position);

		Game.Save.NumRuns = 1;
		Game.Save.scoreContainer.LogStat(7);
		GM.inst.SaveGame();
		Game.Boot(folder: Game.Folder);
		screen = Game.Run("show");
		Assert.Contains("[canvasMenu]", screen);
		Assert.Contains("bestScore: BEST 7", screen);
	}
}
