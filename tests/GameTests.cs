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
		File.Delete(PlayerPrefs.path);
		Console.SetOut(output);
		scene = new Scene();
	}

	public void Dispose()
	{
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

	[Fact]
	public void TitleShowsSavedBestBobsFishAndScrolls()
	{
		PlayerPrefs.SetInt(GamePanel.PREFS_HIGH_SCORE, 7);
		Relaunch();
		float low = 0, high = 0;
		for (int i = 0; i < 200; i++)
		{
			scene.Frame(false);
			low = Math.Min(low, FishY);
			high = Math.Max(high, FishY);
		}
		Assert.Equal("SWIMMY FISH", scene.panel.m_titleLabel.text);
		Assert.Equal("7", scene.panel.m_bestLabel.text);
		Assert.InRange(low, -1f, -.99f);
		Assert.InRange(high, .99f, 1f);
		Assert.InRange(scene.panel.m_sand.transform.position.x, -20f, -3.9f);
		Assert.InRange(scene.panel.m_bubblesContainer.transform.position.x, -20f, 0f);
		Assert.Empty(scene.container.transform.children);
	}
}
