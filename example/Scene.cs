/*
 * Lays out the game's objects in code. These are the player boat with its body, buttons, models,
 * menu tweens and wake effects, plus the game logic and its texts, and a spawner and effect pool
 * fed by template objects. It also builds the ad, sharing and energy components, three panels
 * switched by game state, a fading splash, a sliding title, a level loader and a rock tagged
 * obstacle. Objects come from Make inactive and are listed in m_Built, and fields are wired while
 * no script runs. The last loop then activates them in creation order. The extra boat models and
 * the two templates are left inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene laid out in code, as the scene file would: each object made inactive, its
/// fields set, then all activated together, so Awake and OnEnable run now and Start on the first frame.
/// </summary>
public class Scene {

	public brasania_BoatController m_Boat;
	public Rigidbody m_BoatBody;
	public Collider m_BoatCollider;
	public brasania_PowerBoat m_PowerBoat;
	public brasania_GameLogic m_GameLogic;
	public brasania_EnemySpawner m_Spawner;
	public brasania_PSPool m_PSPool;
	public brasania_Chartboost m_Ads;
	public brasania_NP_Sharing m_Sharing;
	public brasania_TimerSystem m_Energy;
	public GameObject m_MenuPanel, m_GamePanel, m_EndPanel;
	public Image m_Splash;
	public UGUI_iTween m_Title;
	public Collider m_Obstacle;

	/// <summary>
	/// These objects are activated at the end of the constructor in the order they were made. Make
	/// leaves out the ones asked to stay inactive.
	/// </summary>
	List<GameObject> m_Built = new List<GameObject>();

	public Scene() {
		Transform start = Make("Start").transform;
		// The start point sits at z -10; the game logic gets it as m_StartPos.
		start.position = new Vector3(0, 0, -10);

		GameObject boat = Make("Boat");
		boat.tag = "Player";
		m_BoatCollider = boat.AddComponent<Collider>();
		m_BoatBody = boat.AddComponent<Rigidbody>();
		// With the stub's fixed 0.02 s frame, each frame scales the velocity by 1 - 2 × 0.02 =
		// 0.96 and the spin by 1 - 10 × 0.02 = 0.8.
		m_BoatBody.drag = 2f;
		m_BoatBody.angularDrag = 10f;
		m_Boat = boat.AddComponent<brasania_BoatController>();
		m_Boat.accelerate = Make("Accelerate button").AddComponent<UIButton>();
		m_Boat.brake = Make("Brake button").AddComponent<UIButton>();
		m_Boat.leftTurn = Make("Left button").AddComponent<UIButton>();
		m_Boat.rightTurn = Make("Right button").AddComponent<UIButton>();
		m_Boat.m_Boats = new GameObject[4];
		// Only model 0 is put in m_Built; models 1 to 3 stay inactive until the boat controller
		// shows them.
		for (int i = 0; i < 4; i++)
			m_Boat.m_Boats[i] = Make("Boat model " + i, i == 0);
		// The Play button rests at x -400 and tweens on mainmenu. The Lock button rests at x +400
		// and lists no states.
		m_Boat.m_btnPlayTween = Slider("Play button", -400, GameState.mainmenu);
		m_Boat.m_btnLockTweens = new UGUI_iTween[] { Slider("Lock button", 400) };
		m_PowerBoat = boat.AddComponent<brasania_PowerBoat>();
		m_PowerBoat.m_BoatController = m_Boat;
		m_PowerBoat.m_PSystems = new ParticleSystem[] { Make("Wake left").AddComponent<ParticleSystem>(), Make("Wake right").AddComponent<ParticleSystem>() };
		// There is one maximum for each wake system, in the same order as m_PSystems.
		m_PowerBoat.m_PSMax = new float[] { 40f, 40f };

		m_GameLogic = Make("Game logic").AddComponent<brasania_GameLogic>();
		m_GameLogic.m_txtScore = Make("Score text").AddComponent<Text>();
		m_GameLogic.m_txtMainCredits = Make("Credits text").AddComponent<Text>();
		m_GameLogic.m_txtEndOfLevel = Make("End of level text").AddComponent<Text>();
		m_GameLogic.m_StartPos = start;
		m_GameLogic.m_PlayerTransform = boat.transform;

		// The zombie and hit effect are made outside Make, so they never enter m_Built and stay
		// inactive. They serve only as the templates handed to the spawner and the effect pool.
		GameObject zombie = new GameObject("Zombie");
		zombie.SetActive(false);
		zombie.AddComponent<Collider>();
		zombie.AddComponent<brasania_EnemyMove>().m_TargetPos = new Vector3(0, -1, 0);
		GameObject hit = new GameObject("Hit effect");
		hit.SetActive(false);
		hit.AddComponent<ParticleSystem>();
		hit.AddComponent<brasania_AutoDisable>();
		GameObject enemies = Make("Enemies");
		m_Spawner = enemies.AddComponent<brasania_EnemySpawner>();
		m_Spawner.m_PFB_Enemy = zombie;
		m_Spawner.m_MinWaitTime = 0.5f;
		m_Spawner.m_MaxWaitTime = 1.5f;
		// The spawner and the effect pool share the Enemies object.
		m_PSPool = enemies.AddComponent<brasania_PSPool>();
		m_PSPool.m_PFB_PS = hit;

		m_Ads = Make("Chartboost").AddComponent<brasania_Chartboost>();
		m_Sharing = Make("Sharing").AddComponent<brasania_NP_Sharing>();
		m_Sharing.m_AppName = "Boat Game";
		m_Sharing.m_GameLogic = m_GameLogic;
		m_Energy = Make("Energy").AddComponent<brasania_TimerSystem>();
		m_Energy.m_Bars = new Image[] { Make("Energy bar").AddComponent<Image>(), Make("Energy bar small").AddComponent<Image>() };
		m_Energy.m_RegenInterval = 10;

		// The first array lists the states that show a panel, and the rest list the states that
		// hide it. The in-game panel shows on game_play and hides on mainmenu or game_fail. The
		// end panel shows on game_fail and hides on mainmenu or game_start.
		m_MenuPanel = Panel("Menu panel", new GameState[] { GameState.mainmenu }, GameState.excludeself);
		m_GamePanel = Panel("In-game panel", new GameState[] { GameState.game_play }, GameState.mainmenu, GameState.game_fail);
		m_EndPanel = Panel("End of round panel", new GameState[] { GameState.game_fail }, GameState.mainmenu, GameState.game_start);

		GameObject splash = Make("Splash");
		m_Splash = splash.AddComponent<Image>();
		BRASANIA_Fade fade = splash.AddComponent<BRASANIA_Fade>();
		fade.m_FadeInTime = 0.5f;
		fade.m_WaitTime = 1f;
		fade.m_FadeOutTime = 0.5f;

		// The title starts as a Slider with x home 0. The next lines switch it to the gamestate
		// trigger and the y property and replace its position with (0, 300).
		m_Title = Slider("Title", 0, GameState.mainmenu);
		m_Title.m_Trigger = UGUI_iTween.TweenTrigger.gamestate;
		m_Title.m_TweenProperty = UGUI_iTween.TweenProperty.y;
		m_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);

		// On game_start the loader waits 0.5 s, loads "Level" and then sets game_play. The load
		// must be additive: in this host a level loaded alone destroys every object that
		// DontDestroyOnLoad did not keep, which would remove this whole scene.
		BRASANIA_LoadLevel loader = Make("Level loader").AddComponent<BRASANIA_LoadLevel>();
		loader.m_LoadTrigger = BRASANIA_LoadLevel.LoadTrigger.gamestate;
		loader.m_GameState = GameState.game_start;
		loader.m_LevelName = "Level";
		loader.m_Delay = 0.5f;
		loader.m_Additive = true;
		loader.m_ChangeStateWhenDone = true;
		loader.m_EndGameState = GameState.game_play;

		GameObject rock = Make("Rock");
		rock.tag = "obstacle";
		// The rock sits at z 40, ahead of the start point; the crash command reports a collision
		// with it.
		rock.transform.position = new Vector3(0, 0, 40);
		m_Obstacle = rock.AddComponent<Collider>();

		// Each SetActive(true) runs that object's Awake and OnEnable here, in creation order from
		// the start point to the rock.
		foreach (GameObject go in m_Built)
			go.SetActive(true);
	}

	/// <summary>
	/// A UI button or title that slides along x (home at _home, in at 0), forward on the listed states.
	/// </summary>
	UGUI_iTween Slider(string _name, float _home, params GameState[] _states) {
		GameObject go = Make(_name);
		// Adding a RectTransform replaces the plain Transform, so transform is the RectTransform
		// that Program.X reads.
		go.AddComponent<RectTransform>().anchoredPosition = new Vector2(_home, 0);
		UGUI_iTween tween = go.AddComponent<UGUI_iTween>();
		tween.m_TweenProperty = UGUI_iTween.TweenProperty.x;
		tween.m_GameStates = _states;
		return tween;
	}

	GameObject Panel(string _name, GameState[] _enable, params GameState[] _disable) {
		GameObject go = Make(_name);
		ToggleOnGameState toggle = go.AddComponent<ToggleOnGameState>();
		toggle.m_EnableGameStates = _enable;
		toggle.m_DisableGameStates = _disable;
		return go;
	}

	/// <summary>
	/// Objects start inactive so AddComponent does not wake their scripts before their fields are
	/// set. Passing false for _activate keeps the object off m_Built, so it stays inactive.
	/// </summary>
	GameObject Make(string _name, bool _activate = true) {
		GameObject go = new GameObject(_name);
		go.SetActive(false);
		if (_activate)
			m_Built.Add(go);
		return go;
	}
}
