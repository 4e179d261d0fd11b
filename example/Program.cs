// The start: builds the scene, then plays it from typed commands, one a line.
using System;
using System.Linq;
using SwimmyFish;
using UnityEngine;

Scene scene = new Scene();
GamePanel panel = scene.panel;
Show();
// Input is trimmed so stray spaces still match a command, and end of input (ReadLine gives null)
// stops the loop just as "quit" does.
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
	string[] words = line.Split(' ');
	if (line == "play")
		panel.StartGame();
	else if (line == "tap")
	{
		// A tap takes two frames, pressed and then released, so the button is not left held when
		// the next command runs.
		scene.Frame(true);
		scene.Frame(false);
	}
	else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
		for (int i = 0; i < frames; i++)
			scene.Frame(false);
	else if (line == "restart")
		panel.RestartNewGame();
	else
	{
		// Unknown or malformed commands, such as "wait" with no number, print this help and skip
		// Show, so no state line is printed.
		Console.WriteLine("commands: play, tap, wait N (frames, 50 a second), restart, quit");
		continue;
	}
	Show();
}

void Show()
{
	UILabel title = panel.m_titleLabel, over = panel.m_gameOverLabel;
	Transform fish = scene.fish.transform;
	string screen = title.gameObject.activeSelf ? title.text : over.gameObject.activeSelf ? over.text + " " + panel.finalScoreLabel.text : "playing";
	// This takes the first obstacle, in child order, whose ring centre is still to the right of x
	// -1. The fish starts at x 0.
	string ring = string.Join("", scene.container.transform.children.Select(t => t.GetComponent<LoopAndPost>().m_scoreZone.transform.position)
		.Where(p => p.x > -1).Take(1).Select(p => $" | next ring x {p.x:0.0} y {p.y:0.0}"));
	Console.WriteLine($"{screen} | score {panel.m_scoreLabel.text} best {panel.m_bestLabel.text} | fish y {fish.position.y:0.00} tilt {fish.rotation.eulerAngles.z:0}{ring}");
}
