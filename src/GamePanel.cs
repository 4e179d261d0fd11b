using System;
using System.Collections.Generic;
using UnityEngine;

namespace SwimmyFish
{
	public class GamePanel : MonoBehaviour
	{
		public const string PREFS_HIGH_SCORE = "HighScore";

		public UILabel m_titleLabel;						// Title Label
		public UILabel m_gameOverLabel;						// Game Over Label

		public UILabel m_scoreLabel;						// Score Label
		public UILabel m_bestLabel;							// Best Label

		public PlayerFish m_fish;							// Player Controlled FIsh
		public ForegroundReef m_sand;						// Scrolling Sand
		public LoopAndPost m_pipesPrefab;					// Torpedo Tube Prefab
		public Bubbles m_bubblesContainer;					// Bubbles Container

		public GameObject m_loopAndPostContainer;			// Container that holds torpedo tubes
		public UILabel finalScoreLabel;						// Last Score After Game Over

		private const float FISH_X_OFFSET = 0;				// X Pos of Fish
		private const float FISH_Y_START = 0f;				// Y Pos of Scene
		private const float FISH_BOB_HEIGHT = 1f;			// Height of the Fish Bob on the Title Screen
		private const float FISH_BOB_SPEED = 2f;			// Initial Fish Bob Speed
		private List<LoopAndPost> m_pipes;					// List of Torpedo Tubes

		private const int STATE_TITLE = 0;					// Game State = Title Screen
		private const int STATE_GAME = 1;					// Game State = Main Game
		private const int STATE_GAME_FISH_CRASH = 2;		// Game State = Fish crashed, falling to the bottom
		private const int STATE_GAME_OVER = 3;				// Game State = Game Over
		private int m_gameState;							// Current Game State

		private const float SAND_SPEED = -0.02f;			// How Fast to Scroll the Sand
		private const float PIPE_SPEED = -0.2f;				// How Fast to Move the Pipes

		private const float TAP_VELOCITY = 7;				// Controls how fast to push the Fish Up
		private const float GRAVITY = -12;					// Default Gravity
		private const float TERMINAL_VELOCITY = -15;		// Controls how fast we fall
		private const float FISH_GROUND_Y_OFFSET = -6;		// When the Fish Dies, Stop at this height
		private float m_fishHeight;							// Current Location of Fish
		private float m_timer;								// Super Generic Timer

		private bool m_isTouching;							// Are we currently touching the screen.  
		private bool m_isNewTouch;							// Did we just start touching the screen this frame

		private int m_score;								// Current Score
		private int m_bestScore;							// Best Score

		private const float BUBBLES_X_SPEED = -0.5f;		// Speed of Background Bubbles Moving Right to Left

		// Use this for initialization
		void Start()
		{
			// The first run skips resetting the interstitial timer.
			if (!GameGlobal.firstRun)
				AdManager.resetInterstitialTime();

			m_pipes = new List<LoopAndPost>();
			m_titleLabel.text = PBProjectProperties.AppTitle.ToUpper();
			ResetGame();
			m_bestScore = PlayerPrefs.GetInt(PREFS_HIGH_SCORE, 0);
			m_bestLabel.text = m_bestScore.ToString();

			GameEventManager.FishCrash += FishCrashed;
			GameEventManager.UpdateScore += UpdateScore;
		}

		// Reset States, destroy Torpedo Tubes, reset gravity, reset timer, reset score
		private void ResetGame()
		{
			m_titleLabel.gameObject.SetActive(true);
			m_gameOverLabel.gameObject.SetActive(false);

			m_fish.transform.localPosition = new Vector2(FISH_X_OFFSET, FISH_Y_START);
			m_fish.transform.rotation = Quaternion.identity;
			m_gameState = STATE_TITLE;
			Physics2D.gravity = Vector2.zero;
			m_timer = 0;
			for (int i = 0; i < m_pipes.Count; i++)
			{
				m_pipes[i].gameObject.SetActive(false);
				GameObject.Destroy(m_pipes[i].gameObject);
			}
			m_score = 0;
			m_scoreLabel.text = m_score.ToString ();
			m_pipes.Clear();
		}

		// Displays game over, reports high score, plays sfx
		private void FishCrashed()
		{
			// Crashing fires from both the ground check in UpdateGame and the FishCrash event, so
			// a repeat call while already falling is ignored to avoid replaying the sound and
			// re-reporting the score.
			if (m_gameState == STATE_GAME_FISH_CRASH)
				return;

			m_gameState = STATE_GAME_FISH_CRASH;
			m_gameOverLabel.gameObject.SetActive(true);
			finalScoreLabel.text = "Score: " + m_score;
			// m_bestScore is raised in UpdateScore as points arrive, but the saved best is still the one
			// from before this round (it is saved when the fish lands), so only beating it is NEW BEST.
			if (m_score > PlayerPrefs.GetInt(PREFS_HIGH_SCORE, 0))
				finalScoreLabel.text = "[FFFF00]NEW BEST! [-]" + finalScoreLabel.text;
			AudioManager.PlaySFX(2, 1f, 0f);
			GameCenterManager.ReportHighscore(m_score, 0);
		}

		// Sent when a fish passes through the ring
		private void UpdateScore()
		{
			// Extra check to make sure we are in a good state
			if (m_gameState != STATE_GAME)
				return;

			AudioManager.PlaySFX(0, 1F, 0F);
			m_score++;
			m_bestScore = Mathf.Max(m_bestScore, m_score);
			m_scoreLabel.text = m_score.ToString();
			m_bestLabel.text = m_bestScore.ToString();
		}

		// Update touching logic, update game states
		private void Update()
		{
			// Cleared every frame so m_isNewTouch is true only on the first frame of a press;
			// holding the button does not repeat jumps.
			m_isNewTouch = false;
			if (UICamera.mainCamera != null && Input.GetMouseButton(0))
			{
				// Presses above the UI camera's viewport height are treated as not touching, so
				// taps there neither jump the fish nor count as a new touch.
				if (Input.mousePosition.y < Screen.height * UICamera.mainCamera.rect.height)
				{
					if (!m_isTouching)
					{
						m_isNewTouch = true;
						m_isTouching = true;
					}
				}
				else
					m_isTouching = false;
			}
			else
				m_isTouching = false;

			if (m_gameState == STATE_TITLE)
				UpdateTitleScreen();	// Show Title Screen
			else if (m_gameState == STATE_GAME)
				UpdateGame();			// Play Game
			else if (m_gameState == STATE_GAME_FISH_CRASH)
				UpdateFishCrash();		// See if fish reached the bottom, popup game over
			else if (m_gameState == STATE_GAME_OVER)
			{
				m_timer += Time.deltaTime;

				//We dont have ads, so just reset the game
				if (!GameGlobal.hasAds)
				{
					// Without ads, a fresh tap after more than one second of game over starts a
					// new round; the delay stops the tap that crashed the fish from skipping the
					// screen.
					if (m_timer > 1 && m_isNewTouch)
						ResetGame();
				}
			}
		}

		public void RestartNewGame()
		{
			// m_timer only counts up in the game over state, so restarts are ignored until one
			// second after the fish lands.
			if (m_timer < 1)
				return;

			ResetGame();
			AdManager.showInterstitial();
		}

		// Start the game
		public void StartGame()
		{
			m_gameState = STATE_GAME;
			m_titleLabel.gameObject.SetActive(false);
			Physics2D.gravity = new Vector2(0, GRAVITY);
			GameGlobal.isPlaying = true;
		}

		// Update Sand, Bubbles, and Bob Fish
		private void UpdateTitleScreen()
		{
			m_sand.UpdateReefXOffset(SAND_SPEED);
			if (m_bubblesContainer.gameObject.activeInHierarchy)
				m_bubblesContainer.UpdateBubbleXOffset(BUBBLES_X_SPEED);
			// The fish bobs between FISH_Y_START - 1 and + 1, one full cycle every pi seconds of
			// m_timer.
			m_fishHeight = FISH_Y_START + (Mathf.Sin(m_timer * FISH_BOB_SPEED) * FISH_BOB_HEIGHT);
			m_fish.transform.localPosition = new Vector2(FISH_X_OFFSET, m_fishHeight);
			m_timer += Time.deltaTime;
		}

		// Update Sand, Torpedo Tubes, Bubbles, Handle Fish Movement, Check When Fish is at the Sand
		private void UpdateGame()
		{
			// Move the Sand
			m_sand.UpdateReefXOffset(SAND_SPEED);

			// Move any pipes
			for (int i = 0; i < m_pipes.Count; i++)
				m_pipes[i].UpdatePipeXOffset(PIPE_SPEED);

			// Update Bubbles
			if (m_bubblesContainer.gameObject.activeInHierarchy)
				m_bubblesContainer.UpdateBubbleXOffset(BUBBLES_X_SPEED);

			//Create new pipes
			if (m_pipes.Count == 0 || m_pipes[m_pipes.Count - 1].GetPipeXOffset() < 4.5f)
			{
				LoopAndPost newPipe = (LoopAndPost)GameObject.Instantiate(m_pipesPrefab);
				newPipe.transform.parent = m_loopAndPostContainer.transform;
				// Range with min above max still returns a value between -23 and -18.
				newPipe.transform.localPosition = new Vector2(15f, UnityEngine.Random.Range(-18f, -23f));
				newPipe.transform.localScale = Vector3.one;
				newPipe.gameObject.SetActive(true);
				m_pipes.Add(newPipe);
			}
			//Remove old pipes
			if (m_pipes[0].GetPipeXOffset() < -15)
			{
				LoopAndPost dyingPipe = m_pipes[0];
				dyingPipe.gameObject.SetActive(false);
				m_pipes.RemoveAt(0);
				GameObject.Destroy(dyingPipe.gameObject);
			}

			// Fish Jump
			if (m_isNewTouch)
			{
				m_fish.rigidbody2D.velocity = new Vector2(0, TAP_VELOCITY);
				AudioManager.PlaySFX(1, 1f, 0f);
			}

			// Reset Terminal Velocity
			float yVelo = m_fish.rigidbody2D.velocity.y;
			// Clamps the fall speed; the x velocity is zeroed as well.
			if (yVelo < TERMINAL_VELOCITY)
			{
				m_fish.rigidbody2D.velocity = new Vector2(0, TERMINAL_VELOCITY);
				yVelo = m_fish.rigidbody2D.velocity.y;
			}

			// Reset Fish Rotation
			m_fish.transform.rotation = Quaternion.identity;
			// Rising or nearly level tilts nose up 25 degrees; falling tilts down, e.g. at -15 the
			// angle is (-14.5 / 20) * 90 = -65.25 degrees.
			if (yVelo > -.5f)
				m_fish.transform.Rotate(Vector3.forward, 25);
			else
				m_fish.transform.Rotate(Vector3.forward, ((yVelo + .5f) / 20) * 90);

			// If Fish has reached the bottom of the scene
			if (m_fish.transform.localPosition.y < FISH_GROUND_Y_OFFSET)
				FishCrashed();
		}

		// Update Fish Animation as it falls to the bottom, as soon as it reaches the bottom, show game over popup
		private void UpdateFishCrash()
		{
			if (m_fish.transform.localPosition.y < FISH_GROUND_Y_OFFSET)
			{
				// Fish has reached the bottom, stop it
				m_fish.transform.localPosition = new Vector2(FISH_X_OFFSET, FISH_GROUND_Y_OFFSET);
				m_fish.rigidbody2D.velocity = Vector3.zero;
				Physics2D.gravity = Vector2.zero;

				m_gameState = STATE_GAME_OVER;
				m_timer = 0;
				GameGlobal.isPlaying = false;
				// The best score is saved only once the fish lands, not when it is first reached.
				PlayerPrefs.SetInt(PREFS_HIGH_SCORE, m_bestScore);
			}
			else
			{
				// Update Fish Rotation
				float yVelo = m_fish.rigidbody2D.velocity.y;
				if (yVelo < TERMINAL_VELOCITY)
				{
					m_fish.rigidbody2D.velocity = new Vector2(0, TERMINAL_VELOCITY);
					yVelo = m_fish.rigidbody2D.velocity.y;
				}
				m_fish.transform.rotation = Quaternion.identity;
				// Tilts as in UpdateGame, e.g. at -15 the angle is -65.25 degrees.
				m_fish.transform.Rotate(Vector3.forward, ((yVelo + .5f) / 20) * 90);
			}
		}
	}
}
