/*
 * These xUnit facts drive the game through Scene and check labels, the fish's height, speed and
 * tilt, obstacle positions, and the lines the stubs print. Each test gets a fresh Scene and an
 * empty prefs file in the temp folder. Console output is captured in a StringWriter, so sound, ad
 * and Game Center calls can be asserted as text. Helpers step frames with the button up or down
 * and read state through the stub's Transform and Rigidbody2D.
 */
using System;
using System.IO;
using SwimmyFish;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static state, so they stay in this one class, and each
// leaves its scene's fish and obstacles inactive.
public class GameTests : IDisposable
{
	readonly StringWriter output = new StringWriter();
	Scene scene;

	public GameTests()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "SwimmyFishTestPrefs.txt");
		// The prefs file is deleted so a best score saved by an earlier test cannot leak in;
		// GetInt then falls back to its default.
		File.Delete(PlayerPrefs.path);
		Console.SetOut(output);
		scene = new Scene();
	}

	public void Dispose()
	{
		// GameObject.all is static and keeps every earlier scene's objects. Deactivating them
		// keeps their boxes out of Physics2D.Simulate, which filters by activeInHierarchy.
		scene.fish.gameObject.SetActive(false);
		scene.container.SetActive(false);
	}

	void Relaunch()
	{
		Dispose();
		scene = new Scene();
	}

	void Frames(int count, bool mouseDown = false)
	{
		for (int i = 0; i < count; i++)
			scene.Frame(mouseDown);
	}

	float FishY => scene.fish.transform.position.y;
	float Velocity => scene.fish.rigidbody2D.velocity.y;
	float Tilt => scene.fish.transform.rotation.eulerAngles.z;
	bool TitleShown => scene.panel.m_titleLabel.gameObject.activeSelf;
	Transform Pipe(int index) => scene.container.transform.children[index];

	// Starts a round and holds the fish, without gravity, at a height above the first pipe's foot
	void HoldFishAtFirstPipe(float height)
	{
		scene.panel.StartGame();
		scene.Frame(false);
		Physics2D.gravity = Vector2.zero;
		scene.fish.rigidbody2D.velocity = Vector2.zero;
		// A height of 20 centres the fish on the score zone. At 17.5 the fish, half-height .3,
		// reaches only 17.8, so it touches the post (up to 18) but not the zone from 18.
		scene.fish.transform.localPosition = new Vector2(0, Pipe(0).position.y + height);
		// The first obstacle sits at x 15 after the first frame and moves .2 a frame, so 80 frames
		// carry it to about x -1, past the fish at x 0.
		Frames(80);
	}

	[Fact]
	public void TitleShowsSavedBestBobsFishAndScrolls()
	{
		PlayerPrefs.SetInt(GamePanel.PREFS_HIGH_SCORE, 7);
		Relaunch();
		float low = 0, high = 0;
		for (int i = 0; i < 190; i++)
		{
			scene.Frame(false);
			low = Math.Min(low, FishY);
			high = Math.Max(high, FishY);
		}
		Assert.Equal("SWIMMY FISH", scene.panel.m_titleLabel.text);
		Assert.Equal("7", scene.panel.m_bestLabel.text);
		Assert.InRange(low, -1f, -.99f);
		Assert.InRange(high, .99f, 1f);
		Assert.InRange(scene.panel.m_sand.transform.position.x, -20f, -3.7f);
		Assert.InRange(scene.panel.m_bubblesContainer.transform.position.x, -20f, -1f);
		// No obstacles spawn on the title screen.
		Assert.Empty(scene.container.transform.children);
	}

	[Fact]
	public void PlayHidesTitleAndFishFalls()
	{
		scene.panel.StartGame();
		Frames(10);
		Assert.False(TitleShown);
		Assert.True(FishY < -.2f);
	}

	[Fact]
	public void NewPressInViewportSwimsUpAndTiltFollowsSpeed()
	{
		scene.panel.StartGame();
		scene.Frame(true);
		// A new press gives speed 7 and tilt 25. The same press held into the next frame adds
		// nothing. A press at the top of the screen, mousePosition y = Screen.height, does not
		// swim either.
		Assert.Equal(7f, Velocity);
		Assert.Equal(25f, Tilt);
		Assert.Contains("[sound] swim", output.ToString());
		scene.Frame(true);
		Assert.True(Velocity < 7f);
		scene.Frame(false);
		Input.mousePosition = new Vector3(0, Screen.height, 0);
		scene.Frame(true);
		Input.mousePosition = Vector3.zero;
		Assert.True(Velocity < 7f);
		scene.fish.rigidbody2D.velocity = new Vector2(0, -20);
		scene.Frame(false);
		// A fall of -20 is capped to -15 within one frame.
		Assert.Equal(-15f, Velocity);
		Assert.Equal(-65.25f, Tilt, 3);
	}

	[Fact]
	public void ObstaclesAppearMoveLeftAndDiePastMinus15()
	{
		scene.panel.StartGame();
		scene.fish.gameObject.SetActive(false);
		scene.Frame(false);
		Transform first = Pipe(0);
		Assert.Equal(15f, first.position.x);
		scene.Frame(false);
		// 15 to 14.8 is .2 a frame, which is 10 units a second at .02 s a frame.
		Assert.Equal(14.8f, first.position.x, 3);
		Frames(200);
		// After 200 more frames the first obstacle is near x -25, past -15, so it has been
		// deactivated.
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(10.6f, Pipe(1).position.x - Pipe(0).position.x, 1);
		Assert.All(scene.container.transform.children, pipe => Assert.InRange(pipe.position.y, -23f, -18f));
	}

	[Fact]
	public void RingAddsPointOnlyInRound()
	{
		GameEventManager.TriggerUpdateScore();
		// A score event outside a round leaves the score at 0.
		Assert.Equal("0", scene.panel.m_scoreLabel.text);
		HoldFishAtFirstPipe(20);
		Assert.Equal("1", scene.panel.m_scoreLabel.text);
		Assert.Equal("1", scene.panel.m_bestLabel.text);
		Assert.Contains("[sound] score", output.ToString());
	}

	[Fact]
	public void PostCrashShowsScoreOnce()
	{
		HoldFishAtFirstPipe(17.5f);
		Assert.True(scene.panel.m_gameOverLabel.gameObject.activeSelf);
		Assert.Equal("Score: 0", scene.panel.finalScoreLabel.text);
		Assert.Contains("[sound] crash", output.ToString());
		Assert.Contains("[game center] score 0", output.ToString());
		// The output is cleared so the second crash event must print nothing at all.
		output.GetStringBuilder().Clear();
		GameEventManager.TriggerFishCrash();
		Assert.Empty(output.ToString());
	}

	[Fact]
	public void CrashedFishSinksToSandAndNextLaunchShowsBest()
	{
		HoldFishAtFirstPipe(20);
		// Gravity is restored because HoldFishAtFirstPipe zeroed it. Over 100 frames the fish must
		// come to rest at the sand's height, -6.
		Physics2D.gravity = new Vector2(0, -12);
		GameEventManager.TriggerFishCrash();
		Assert.Equal("[FFFF00]NEW BEST! [-]Score: 1", scene.panel.finalScoreLabel.text);
		for (int i = 0; i < 100; i++)
		{
			scene.Frame(false);
			Assert.InRange(Tilt, -90f, 25f);
		}
		Assert.Equal(-6f, FishY);
		Relaunch();
		Assert.Equal("1", scene.panel.m_bestLabel.text);
	}

	[Fact]
	public void TapOrRestartBringsBackTitleOnlyOneSecondAfterLanding()
	{
		for (int round = 0; round < 2; round++)
		{
			scene.panel.StartGame();
			// 51 idle frames let the fish fall. Per the test's name, the title returns only 50
			// frames after landing, so the press and restart right after must leave it hidden.
			Frames(51);
			Frames(1, true);
			scene.panel.RestartNewGame();
			Assert.False(TitleShown);
			Frames(50);
			if (round == 0)
				Frames(1, true);
			else
				scene.panel.RestartNewGame();
			Assert.True(TitleShown);
			scene.Frame(false);
		}
		// At least one interstitial was requested across the two rounds.
		Assert.Contains("[ads] show interstitial", output.ToString());
	}
}
