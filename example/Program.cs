/*
 * Drives the game from standard input in place of a player. It builds a Scene, plays half a second
 * of frames, then reads one command per line and acts on it through the scene's components or GM.
 * After most commands it plays one more frame and prints a status line with the game state, score
 * text, credits text and active zombie count. Left, right and wait take an optional number of
 * seconds as a second word. PlayerPrefs are written to disk on quit or at the end of input.
 */
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does the host's part that Unity plays: builds the scene, runs frames, and turns typed commands into
/// the player's touches and the physics contacts. One command a line; `quit` or the end of input ends.
/// </summary>
public static class Program {

	public static void Main(string[] _args) {
		// The switch is set before the Scene is built, because the Scene constructor activates
		// every object and so already runs their Awake and OnEnable.
		if (_args.Contains("--editor")) {
			Application.isEditor = true;
			Application.isMobilePlatform = false;
		}
		Scene s = new Scene();
		// The menu as the player first sees it, half a second in.
		Loop.RunSeconds(0.5f);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Runs of spaces give no empty words, so "left   2" is two words; a blank line is
			// skipped with no echo and no frame.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			float seconds;
			// A missing or unreadable second word means one second: "left" and "left 2,5" both
			// give 1, while "left 2.5" gives 2.5, because the invariant culture reads only a dot
			// as the decimal point.
			if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				seconds = 1f;
			Console.WriteLine("> " + line.Trim());
			switch (w[0]) {
			// RunSeconds rounds the seconds to fixed frames of 0.02 s, so "wait 1" plays 50 frames
			// and "wait 0.5" plays 25.
			case "wait": Loop.RunSeconds(seconds); break;
			case "play": GM.EM.Do_ChangeGameState(GameState.game_start); break;
			// The axis sign gives the direction: -1 for left and +1 for right.
			case "left": Hold(s.m_Boat.leftTurn, -1, seconds); break;
			case "right": Hold(s.m_Boat.rightTurn, 1, seconds); break;
			case "hit": Hit(s); break;
			// The boat's behaviours get OnCollisionEnter with a Collision whose collider is the
			// rock tagged "obstacle".
			case "crash": s.m_Boat.gameObject.SendMessage("OnCollisionEnter", new Collision(s.m_Obstacle)); break;
			case "menu": s.m_GameLogic.reset(); break;
			case "next": s.m_Boat.ChangeBoat(1); break;
			case "prev": s.m_Boat.ChangeBoat(-1); break;
			case "buy": s.m_Boat.BuyBoatWithCr(); break;
			case "reward": s.m_Ads.ShowRewardedVideo(); break;
			case "moreapps": s.m_Ads.MoreApps(); break;
			case "shareapp": s.m_Sharing.ShareApp(); break;
			case "sharescore": s.m_Sharing.ShareScore(); break;
			case "spend": s.m_Energy.SubtractFromCurrent(1); break;
			case "refill": s.m_Energy.AddToCurrent(1); break;
			// Prints its report and uses continue to skip the extra frame and the status line.
			case "show": Show(s); continue;
			// Saves here because return leaves Main before the save after the loop.
			case "quit": PlayerPrefs.Save(); return;
			default: Console.WriteLine("Unknown command: " + w[0]); continue;
			}
			// One frame after each command lets Update, due Invokes and coroutines react before
			// the status is read.
			Loop.Run(1);
			// Prints one line such as "[mainmenu | score 0 | 12 | zombies 3]", built from the text
			// fields as they stand.
			Console.WriteLine(string.Format("[{0} | score {1} | {2} | zombies {3}]", GM.GAMESTATE_CURRENT, s.m_GameLogic.m_txtScore.text, s.m_GameLogic.m_txtMainCredits.text, Active(s.m_Spawner.m_EnemiePool)));
		}
		// Unity saves the prefs on quit.
		PlayerPrefs.Save();
	}

	/// <summary>Holds a turn button down for the time, then lets go; in the editor the Horizontal axis moves too.</summary>
	static void Hold(UIButton _button, float _axis, float _seconds) {
		// The button is pressed before the axis is set and released before the axis goes back to
		// 0. Without that reset the Horizontal axis would keep its value into later commands.
		_button.OnPointerDown(new PointerEventData());
		Input.SetAxis("Horizontal", _axis);
		Loop.RunSeconds(_seconds);
		_button.OnPointerUp(new PointerEventData());
		Input.SetAxis("Horizontal", 0);
	}

	/// <summary>The nearest active zombie touches the boat: the contact is reported to both.</summary>
	static void Hit(Scene _s) {
		// Picks the active zombie closest to the boat's position. When none is active,
		// FirstOrDefault gives null.
		GameObject zombie = _s.m_Spawner.m_EnemiePool.Where(z => z.activeSelf)
			.OrderBy(z => Vector3.Distance(z.transform.position, _s.m_Boat.transform.position)).FirstOrDefault();
		if (zombie == null) {
			Console.WriteLine("No zombie is out.");
			return;
		}
		// Each side gets the other's collider: the zombie first, then the boat.
		zombie.SendMessage("OnTriggerEnter", _s.m_BoatCollider);
		_s.m_Boat.gameObject.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
	}

	static int Active(GameObject[] _pool) {
		// A null pool or null entries count as 0, so the status line works before the spawner has
		// filled its pool.
		return _pool == null ? 0 : _pool.Count(g => g != null && g.activeSelf);
	}

	static void Show(Scene _s) {
		brasania_BoatController b = _s.m_Boat;
		Console.WriteLine("state: " + GM.GAMESTATE_CURRENT + "    level loaded: " + Application.loadedLevelName);
		Console.WriteLine("score text: " + _s.m_GameLogic.m_txtScore.text + "    credits text: " + _s.m_GameLogic.m_txtMainCredits.text);
		// Newlines are turned into spaces so the text stays on one report line.
		Console.WriteLine("end of level text: " + _s.m_GameLogic.m_txtEndOfLevel.text.Replace("\n", " "));
		Console.WriteLine("best: " + GM.PP.BEST + "    credits: " + GM.PP.CREDITS);
		// "model shown" lists the indexes of the active boat models, for example "0" right after
		// the scene is built.
		Console.WriteLine("boat: " + b.m_CurrentIdx + (GM.PP.IsBoatUnlocked(b.m_CurrentIdx) ? " (unlocked)" : " (locked)") + "    model shown: "
			+ string.Join(",", Enumerable.Range(0, b.m_Boats.Length).Where(i => b.m_Boats[i].activeSelf)));
		// The Play and Lock buttons start at x -400 and +400, and the title starts at y 300, as
		// Scene lays them out.
		Console.WriteLine("Play button x: " + X(b.m_btnPlayTween) + "    Lock button x: " + X(b.m_btnLockTweens[0]) + "    title y: " + _s.m_Title.GetComponent<RectTransform>().anchoredPosition.y);
		Console.WriteLine("boat at " + b.transform.position + " heading " + b.transform.eulerAngles.y.ToString("F0") + "    FORWARDSPEED: " + b.FORWARDSPEED.ToString("F2")
			+ "    wake: " + string.Join(", ", _s.m_PowerBoat.m_PSystems.Select(p => p.emissionRate.ToString("F1"))));
		Console.WriteLine("zombies active: " + Active(_s.m_Spawner.m_EnemiePool) + "    effects active: " + Active(_s.m_PSPool.m_PSPool));
		Console.WriteLine("energy: " + _s.m_Energy.m_CurrentValue + "/" + _s.m_Energy.m_MaxValue + "    bar fill: " + _s.m_Energy.m_Bars[0].fillAmount.ToString("F2"));
		Console.WriteLine("panels shown: " + string.Join(", ", new[] { _s.m_MenuPanel, _s.m_GamePanel, _s.m_EndPanel }.Where(p => p.activeSelf).Select(p => p.name))
			+ "    splash alpha: " + _s.m_Splash.color.a.ToString("F2"));
	}

	static float X(UGUI_iTween _tween) {
		// Needs a RectTransform on the object; Scene.Slider adds one to each tweened object.
		return _tween.GetComponent<RectTransform>().anchoredPosition.x;
	}
}
