// The host's part: builds what the game's Unity scene holds, wires GamePanel to it, and runs frames.
using SwimmyFish;
using UnityEngine;

public class Scene
{
	public readonly GamePanel panel;
	public readonly PlayerFish fish;
	public readonly GameObject container;

	public Scene()
	{
		UICamera.mainCamera = new GameObject("UI Camera").AddComponent<Camera>();
		// AudioManager's PlaySFX reads the AudioSource on its own object. The clips are listed in
		// the order its indexes use: 0 score, 1 swim, 2 crash.
		GameObject audio = new GameObject("Audio");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>().m_clips = new[] { new AudioClip { name = "score" }, new AudioClip { name = "swim" }, new AudioClip { name = "crash" } };

		panel = new GameObject("Game Panel").AddComponent<GamePanel>();
		panel.m_titleLabel = Label("");
		panel.m_gameOverLabel = Label("GAME OVER");
		// The final score label is parented under the game-over label.
		panel.finalScoreLabel = Label("", panel.m_gameOverLabel.transform);
		panel.m_scoreLabel = Label("0");
		panel.m_bestLabel = Label("0");

		panel.m_fish = fish = new GameObject("Fish").AddComponent<PlayerFish>();
		// Of the boxes built here, only the fish gets a Rigidbody2D. Physics2D.Simulate moves only
		// the fish and sends OnTriggerEnter2D only to it.
		fish.gameObject.AddComponent<Rigidbody2D>();
		fish.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, .6f);
		panel.m_sand = new GameObject("Sand").AddComponent<ForegroundReef>();
		panel.m_bubblesContainer = new GameObject("Bubbles").AddComponent<Bubbles>();
		panel.m_loopAndPostContainer = container = new GameObject("Loops And Posts");

		GameObject prefab = new GameObject("Loop And Post");
		// Physics2D.Simulate skips inactive objects and their children, so the prefab itself never
		// collides. Instantiate copies activeSelf, so copies of the prefab also start inactive.
		prefab.SetActive(false);
		panel.m_pipesPrefab = prefab.AddComponent<LoopAndPost>();
		// These are local heights within one obstacle. The post spans 0 to 18, the score zone 18
		// to 22 and the loop 22 to 24, so a fish passing between post and loop touches only the
		// score zone.
		Box("Post", prefab, 9, 18);
		panel.m_pipesPrefab.m_scoreZone = Box("Score Zone", prefab, 20, 4);
		// PlayerFish scores only on this tag; touching any other box counts as a crash.
		panel.m_pipesPrefab.m_scoreZone.tag = "ScoreZone";
		panel.m_pipesPrefab.m_loop = Box("Loop", prefab, 23, 2);

		// The stub engine has no loop that calls Start, so it is sent by hand once every field of
		// the panel is wired.
		panel.gameObject.SendMessage("Start");
	}

	static UILabel Label(string text, Transform parent = null)
	{
		UILabel label = new GameObject(text).AddComponent<UILabel>();
		label.text = text;
		label.transform.parent = parent;
		return label;
	}

	static GameObject Box(string name, GameObject parent, float y, float height)
	{
		GameObject box = new GameObject(name);
		box.transform.parent = parent.transform;
		box.transform.localPosition = new Vector2(0, y);
		box.AddComponent<BoxCollider2D>().size = new Vector2(.6f, height);
		return box;
	}

	public void Frame(bool mouseDown)
	{
		Input.mouseDown = mouseDown;
		// Physics runs before Update, so the fish's move and any trigger events from this step
		// come before the panel's Update in the same frame.
		Physics2D.Simulate(Time.fixedDeltaTime);
		panel.gameObject.SendMessage("Update");
	}
}
