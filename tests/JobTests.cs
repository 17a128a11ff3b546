/*
 * Drives the game through one scene and a shared frame loop, and checks each behaviour by what it
 * leaves in game state, PlayerPrefs, transforms, UI text and captured console output. The
 * constructor resets the frame loop, PlayerPrefs, the two GM.EM event fields, the current state
 * and the Application flags. It then builds a new Scene and runs one frame, so each test starts at
 * the main menu. Play, Crash, Zombies and Zombie let tests enter a round, end it and inspect the
 * enemy pool.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// GM.EM's events, PlayerPrefs and the frame loop are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, on the example's scene and frames of the engine stand-in,
/// then the rules those rest on.
/// </summary>
public class JobTests {

	/// <summary>
	/// Rebuilt for every test, and again in the restart test after Loop.Clear; tests reach the
	/// scene's objects through its fields.
	/// </summary>
	Scene s;
	/// <summary>
	/// Receives console output once the constructor redirects it, so text checks see only this
	/// test's share sheets, ad calls and level loads.
	/// </summary>
	StringWriter m_Log = new StringWriter();

	public JobTests() {
		// Clearing the loop first means components from an earlier test's scene get no more
		// frames.
		Loop.Clear();
		PlayerPrefs.DeleteAll();
		// The event fields are private statics, so reflection nulls them; otherwise handlers
		// subscribed by earlier scenes would still run on this test's state changes and kills.
		foreach (string e in new[] { "OnChangedGameState", "OnZombieKilled" })
			typeof(GM.EM).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GM.GAMESTATE_CURRENT = GameState.mainmenu;
		Application.isEditor = false;
		Application.isMobilePlatform = true;
		Application.loadedLevelName = "";
		// Redirected before the scene is built, so anything printed during setup is captured too.
		Console.SetOut(m_Log);
		s = new Scene();
		// This first frame is what LaunchShowsTheMainMenu checks.
		Loop.Run(1);
	}

	/// <summary>
	/// The 1.6 seconds pass both points that PlayLoadsTheLevelThenStartsTheRound pins down: the
	/// level has loaded by 1.4 seconds, and the state is game_play by 1.6. The boat can therefore
	/// be steered when this returns.
	/// </summary>
	void Play() {
		GM.EM.Do_ChangeGameState(GameState.game_start);
		Loop.RunSeconds(1.6f);
	}

	/// <summary>
	/// Ends a round through the collision path; the trigger path is exercised in
	/// CrashEndsTheRoundAndBanksIt.
	/// </summary>
	void Crash() {
		s.m_Boat.gameObject.SendMessage("OnCollisionEnter", new Collision(s.m_Obstacle));
	}

	/// <summary>
	/// Inactive pool entries are spares, so only active ones count as zombies in play.
	/// </summary>
	int Zombies { get { return s.m_Spawner.m_EnemiePool.Count(z => z.activeSelf); } }

	GameObject Zombie { get { return s.m_Spawner.m_EnemiePool.First(z => z.activeSelf); } }

	static float X(UGUI_iTween _t) { return _t.GetComponent<RectTransform>().anchoredPosition.x; }

	[Fact]
	public void LaunchShowsTheMainMenu() {
		Assert.Equal(GameState.mainmenu, GM.GAMESTATE_CURRENT);
		Assert.Equal("0", s.m_GameLogic.m_txtScore.text);
		Assert.Equal("500 Cr", s.m_GameLogic.m_txtMainCredits.text);
		Assert.Equal(s.m_GameLogic.m_StartPos.position, s.m_Boat.transform.position);
		Assert.True(GM.PP.IsBoatUnlocked(0));
		Assert.True(s.m_MenuPanel.activeSelf);
		Assert.False(s.m_GamePanel.activeSelf || s.m_EndPanel.activeSelf);
	}

	[Fact]
	public void PanelsFollowTheEnableAndDisableLists() {
		GM.EM.Do_ChangeGameState(GameState.game_play);
		Assert.True(s.m_GamePanel.activeSelf);
		GM.EM.Do_ChangeGameState(GameState.game_fail);
		Assert.False(s.m_GamePanel.activeSelf);
		Assert.True(s.m_EndPanel.activeSelf);
	}

	[Fact]
	public void ExcludeselfHidesThePanelInEveryOtherState() {
		// Going back to mainmenu before each state makes the panel visible again, so every check
		// shows that the new state hid it.
		foreach (GameState state in new[] { GameState.game_start, GameState.game_play, GameState.mainmenu_store }) {
			GM.EM.Do_ChangeGameState(GameState.mainmenu);
			GM.EM.Do_ChangeGameState(state);
			Assert.False(s.m_MenuPanel.activeSelf);
		}
	}

	[Fact]
	public void PlayLoadsTheLevelThenStartsTheRound() {
		GM.EM.Do_ChangeGameState(GameState.game_start);
		// At 1.4 seconds the level is loaded, but the round has not started and the boat cannot be
		// steered yet.
		Loop.RunSeconds(1.4f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(GameState.game_start, GM.GAMESTATE_CURRENT);
		Assert.False(s.m_Boat.m_CanControl);
		Loop.RunSeconds(0.2f);
		Assert.Equal(GameState.game_play, GM.GAMESTATE_CURRENT);
		Assert.True(s.m_Boat.m_CanControl);
		Loop.RunSeconds(3);
		Assert.True(Zombies > 0);
	}

	[Fact]
	public void HeldButtonRampsAndTheBoatMovesAndTurns() {
		Play();
		UIButton right = s.m_Boat.rightTurn;
		right.OnPointerDown(new PointerEventData());
		Loop.RunSeconds(0.4f);
		float held = right.inputValue;
		// Holding the button for 0.4 seconds brings the input to 0.6. After release it falls but
		// is still above zero 0.2 seconds later.
		Assert.Equal(0.6f, held, 3);
		right.OnPointerUp(new PointerEventData());
		Loop.RunSeconds(0.2f);
		Assert.InRange(right.inputValue, 0.01f, held - 0.01f);
		Assert.True(s.m_Boat.FORWARDSPEED > 1);
		Assert.InRange(s.m_Boat.transform.eulerAngles.y, 1f, 180f);
		// Emission tracks speed: at a forward speed of 15, the first particle system emits 15 / 30
		// * 40 = 20.
		Assert.Equal(s.m_Boat.FORWARDSPEED / 30 * 40, s.m_PowerBoat.m_PSystems[0].emissionRate, 3);

		// With isEditor set, the Horizontal axis drives h instead of the on-screen buttons.
		Application.isEditor = true;
		Input.SetAxis("Horizontal", -1);
		Loop.Run(1);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(-1, s.m_Boat.h);
	}

	[Fact]
	public void ZombiesSpawnOnlyInPlayAndWalkToTheirTarget() {
		Loop.RunSeconds(5);
		Assert.Equal(0, Zombies);
		Play();
		Loop.RunSeconds(3);
		// Picks a zombie more than 3 units from (0, -1, 0), so it is still walking during the next
		// five frames.
		GameObject z = s.m_Spawner.m_EnemiePool.First(g => g.activeSelf && Vector3.Distance(g.transform.position, new Vector3(0, -1, 0)) > 3);
		Vector3 target = z.GetComponent<brasania_EnemyMove>().m_TargetPos;
		float before = Vector3.Distance(z.transform.position, target);
		Assert.True(before <= s.m_Spawner.m_Radius);
		Loop.Run(5);
		// Five frames at a steady deltaTime shorten the gap by 5 * deltaTime, which is one unit
		// per second.
		Assert.Equal(before - 5 * Time.deltaTime, Vector3.Distance(z.transform.position, target), 3);
	}

	[Fact]
	public void ZombieThatArrivesIsRecycledWithoutScore() {
		Play();
		Loop.RunSeconds(3);
		GameObject z = Zombie;
		// One unit from (0, -1, 0), the zombie must be recycled within a frame: it is either
		// inactive or respawned more than 2 units away. It gives no score and no effect.
		z.transform.position = new Vector3(1, -1, 0);
		Loop.Run(1);
		Assert.True(!z.activeSelf || Vector3.Distance(z.transform.position, new Vector3(0, -1, 0)) > 2);
		Assert.Equal(0, s.m_GameLogic.m_CurrentScore);
		Assert.DoesNotContain(s.m_PSPool.m_PSPool, p => p.activeSelf);
	}

	[Fact]
	public void NoSpawnWhenThePoolIsAllActive() {
		// Half a second of menu frames gives the spawner time to fill its pool. With every entry
		// forced active, SpawnEnemy must move none of them.
		Loop.RunSeconds(0.5f);
		foreach (GameObject z in s.m_Spawner.m_EnemiePool)
			z.SetActive(true);
		Vector3[] before = s.m_Spawner.m_EnemiePool.Select(z => z.transform.position).ToArray();
		s.m_Spawner.SpawnEnemy();
		Assert.Equal(before, s.m_Spawner.m_EnemiePool.Select(z => z.transform.position).ToArray());
	}

	[Fact]
	public void RunningAZombieDownScoresWithAnEffectAndAReplacement() {
		Play();
		Loop.RunSeconds(3);
		int active = Zombies;
		// A trigger from the boat's collider scores one, and a replacement keeps the active count
		// the same. One effect appears at y 0.
		Zombie.SendMessage("OnTriggerEnter", s.m_BoatCollider);
		Assert.Equal("1", s.m_GameLogic.m_txtScore.text);
		Assert.Equal(active, Zombies);
		GameObject fx = s.m_PSPool.m_PSPool.Single(p => p.activeSelf);
		Assert.Equal(0, fx.transform.position.y);
		// The collision path also scores, and the pooled effect turns itself off within 1.1
		// seconds.
		Zombie.SendMessage("OnCollisionEnter", new Collision(s.m_BoatCollider));
		Assert.Equal(2, s.m_GameLogic.m_CurrentScore);
		Loop.RunSeconds(1.1f);
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void CrashEndsTheRoundAndBanksIt() {
		Play();
		// Three kills on a best of 0 and 500 credits bank 3 as the best and add 10 credits per
		// kill: 500 + 30 = 530.
		for (int i = 0; i < 3; i++)
			GM.EM.Do_CZombieKilled();
		s.m_Boat.gameObject.SendMessage("OnTriggerEnter", s.m_Obstacle);
		Assert.Equal(GameState.game_fail, GM.GAMESTATE_CURRENT);
		Assert.Equal(3, GM.PP.BEST);
		Assert.Equal(530, GM.PP.CREDITS);
		Assert.Equal("Zombies:\n3\n\nBest:\n3\nCr Gained:\n30", s.m_GameLogic.m_txtEndOfLevel.text);
		Assert.False(s.m_Boat.m_CanControl);
		Assert.Equal(0, s.m_Boat.FORWARDSPEED);
		Assert.Equal(Vector3.zero, s.m_BoatBody.velocity);
		// The menu credit text updates by 0.7 seconds after the crash, and the interstitial comes
		// between 0.7 and 0.8 seconds.
		Loop.RunSeconds(0.7f);
		Assert.Equal("530 Cr", s.m_GameLogic.m_txtMainCredits.text);
		Assert.DoesNotContain("didDisplayInterstitial", m_Log.ToString());
		Loop.RunSeconds(0.1f);
		Assert.Contains("didDisplayInterstitial: Default", m_Log.ToString());
	}

	[Fact]
	public void BestIsKeptWhenARoundScoresLess() {
		// A best of 5 beats one kill, so BEST stays at 5 while the kill still pays 10 credits,
		// giving 510.
		GM.PP.BEST = 5;
		Play();
		GM.EM.Do_CZombieKilled();
		Crash();
		Assert.Equal(5, GM.PP.BEST);
		Assert.Equal(510, GM.PP.CREDITS);
	}

	[Fact]
	public void NothingIsBankedWithoutAnEndOfLevelText() {
		// Without the end-of-level text the round still fails, but neither the best nor the
		// credits change.
		s.m_GameLogic.m_txtEndOfLevel = null;
		Play();
		GM.EM.Do_CZombieKilled();
		Crash();
		Assert.Equal(GameState.game_fail, GM.GAMESTATE_CURRENT);
		Assert.Equal(0, GM.PP.BEST);
		Assert.Equal(500, GM.PP.CREDITS);
	}

	[Fact]
	public void MenuClearsZombiesAndPutsTheBoatBack() {
		Play();
		Loop.RunSeconds(3);
		GM.EM.Do_CZombieKilled();
		Assert.NotEqual(s.m_GameLogic.m_StartPos.position, s.m_Boat.transform.position);
		Assert.True(Zombies > 0);
		s.m_GameLogic.reset();
		Assert.Equal(0, Zombies);
		Assert.Equal(s.m_GameLogic.m_StartPos.position, s.m_Boat.transform.position);
		Assert.Equal("0", s.m_GameLogic.m_txtScore.text);
	}

	[Fact]
	public void ChoosingABoatShowsItAndItsButton() {
		// Boat 1 is locked, so the lock button slides to x 0 and play slides out to -400. Going
		// back to boat 0 reverses this, with play at 0 and the lock button out at 400.
		s.m_Boat.ChangeBoat(1);
		Loop.RunSeconds(0.3f);
		Assert.Equal(new[] { false, true, false, false }, s.m_Boat.m_Boats.Select(b => b.activeSelf));
		Assert.Equal(0, X(s.m_Boat.m_btnLockTweens[0]));
		Assert.Equal(-400, X(s.m_Boat.m_btnPlayTween));
		s.m_Boat.ChangeBoat(-1);
		Loop.RunSeconds(0.3f);
		Assert.Equal(0, X(s.m_Boat.m_btnPlayTween));
		Assert.Equal(400, X(s.m_Boat.m_btnLockTweens[0]));
	}

	[Fact]
	public void ChoosingWrapsAtBothEnds() {
		// With four boats, -1 from index 0 wraps to 3 and +1 from 3 wraps to 0.
		s.m_Boat.ChangeBoat(-1);
		Assert.Equal(3, s.m_Boat.m_CurrentIdx);
		s.m_Boat.ChangeBoat(1);
		Assert.Equal(0, s.m_Boat.m_CurrentIdx);
	}

	[Fact]
	public void BuyingUnlocksAndSelectsTheBoat() {
		// Buying boat 1 takes 1200 down to 200, which is 1000 credits.
		GM.PP.CREDITS = 1200;
		s.m_Boat.ChangeBoat(1);
		s.m_Boat.BuyBoatWithCr();
		Loop.RunSeconds(0.3f);
		Assert.Equal(200, GM.PP.CREDITS);
		Assert.True(GM.PP.IsBoatUnlocked(1));
		Assert.Equal(1, GM.PP.BOATIDX);
		Assert.Equal(0, X(s.m_Boat.m_btnPlayTween));
		Assert.Equal(400, X(s.m_Boat.m_btnLockTweens[0]));
	}

	[Fact]
	public void TooFewCreditsShakesTheLockButtonOnly() {
		s.m_Boat.ChangeBoat(1);
		Transform button = s.m_Boat.m_btnLockTweens[0].transform;
		Vector3 home = button.position;
		// At 500 credits the purchase fails: only the lock button shakes, and it is back at its
		// start position within half a second.
		s.m_Boat.BuyBoatWithCr();
		Loop.Run(5);
		Assert.NotEqual(home, button.position);
		Assert.Equal(500, GM.PP.CREDITS);
		Assert.False(GM.PP.IsBoatUnlocked(1));
		Loop.RunSeconds(0.5f);
		Assert.Equal(home, button.position);
	}

	[Fact]
	public void ProgressIsReadBackAfterARestart() {
		Assert.Equal(0, GM.PP.BEST);
		Assert.Equal(500, GM.PP.CREDITS);
		// With empty prefs, only boat 0 of indices 0 to 19 is unlocked.
		Assert.DoesNotContain(Enumerable.Range(1, 19), i => GM.PP.IsBoatUnlocked(i));
		GM.PP.CREDITS = 1500;
		GM.PP.BEST = 7;
		GM.PP.UnlockBoat(2);
		GM.PP.BOATIDX = 2;
		// PlayerPrefs survive the rebuild, so the new scene must read the saved values back.
		Loop.Clear();
		s = new Scene();
		Loop.Run(1);
		Assert.Equal(7, GM.PP.BEST);
		Assert.Equal("1500 Cr", s.m_GameLogic.m_txtMainCredits.text);
		Assert.True(GM.PP.IsBoatUnlocked(2));
		Assert.Equal(2, s.m_Boat.m_CurrentIdx);
	}

	[Fact]
	public void AdsReachTheServiceAndTheRewardPays() {
		// The ad service reports a rewarded video after 31 frames; the editor reward adds 50
		// credits, taking 500 to 550.
		Loop.Run(31);
		Assert.True(s.m_Ads.hasRewardedVideo);
		s.m_Ads.ShowInterstitial();
		s.m_Ads.MoreApps();
		Assert.Contains("didDisplayInterstitial: Default", m_Log.ToString());
		Assert.Contains("didDisplayMoreApps: Default", m_Log.ToString());
		Application.isEditor = true;
		s.m_Ads.ShowRewardedVideo();
		Assert.Equal(550, GM.PP.CREDITS);
	}

	[Fact]
	public void SharingShowsTheAppOrTheScore() {
		s.m_Sharing.ShareApp();
		GM.EM.Do_CZombieKilled();
		GM.EM.Do_CZombieKilled();
		// Two kills make the shared score 2, and only the score share asks for a screenshot.
		s.m_Sharing.ShareScore();
		Assert.Contains("Check out Boat Game", m_Log.ToString());
		Assert.Contains("Just scored 2 in Boat Game", m_Log.ToString());
		Assert.Contains("[screenshot attached]", m_Log.ToString());
	}

	[Fact]
	public void EnergySpentFromFullRefillsWhenDue() {
		brasania_TimerSystem energy = s.m_Energy;
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Spending one of five leaves 4, bar 1 at 0.8 and the next refill 9 to 11 seconds away.
		// Moving m_NextRegen 11 seconds earlier makes the refill due within a second.
		energy.SubtractFromCurrent(1);
		Assert.Equal(4, PlayerPrefs.GetInt(energy.m_PP_CurrentKey));
		Assert.Equal(0.8f, energy.m_Bars[1].fillAmount, 3);
		Assert.InRange(energy.m_NextRegen - now, 9, 11);
		energy.m_NextRegen -= 11;
		Loop.RunSeconds(1);
		Assert.Equal(5, PlayerPrefs.GetInt(energy.m_PP_CurrentKey));
		Assert.Equal(1f, energy.m_Bars[0].fillAmount);
	}

	[Fact]
	public void ClearPPWipesThePrefs() {
		GM.PP.CREDITS = 900;
		GameObject go = new GameObject("Timer");
		// Built inactive, so m_ClearPP is set before the component starts up on activation; the
		// credits drop back to the default 500.
		go.SetActive(false);
		go.AddComponent<brasania_TimerSystem>().m_ClearPP = true;
		go.SetActive(true);
		Assert.Equal(500, GM.PP.CREDITS);
	}

	[Fact]
	public void SplashFadesInHoldsAndFadesOut() {
		// The splash fades in from 0, is fully opaque by 1 second, holds, and has faded out by 2.5
		// seconds.
		Assert.Equal(0, s.m_Splash.color.a);
		Loop.RunSeconds(0.25f);
		Assert.InRange(s.m_Splash.color.a, 0.3f, 0.7f);
		Loop.RunSeconds(0.75f);
		Assert.Equal(1, s.m_Splash.color.a);
		Loop.RunSeconds(1.5f);
		Assert.Equal(0, s.m_Splash.color.a);
	}

	[Fact]
	public void LevelLoadsAfterTheDelayThroughTheLoadingScene() {
		GameObject go = new GameObject("Loader");
		go.SetActive(false);
		BRASANIA_LoadLevel loader = go.AddComponent<BRASANIA_LoadLevel>();
		loader.m_Delay = 1;
		loader.m_LevelName = "Level2";
		loader.m_UseLoadingScene = true;
		loader.m_ChangeStateWhenDone = true;
		loader.m_EndGameState = GameState.game_play;
		go.SetActive(true);
		// After the 1 second delay the loading scene loads instead of Level2, and the state stays
		// mainmenu until about a second later.
		Loop.RunSeconds(0.9f);
		Assert.Equal("", Application.loadedLevelName);
		Loop.RunSeconds(0.2f);
		Assert.Equal("TR_LOADING", Application.loadedLevelName);
		Assert.Contains("Level loaded: TR_LOADING" + Environment.NewLine, m_Log.ToString());
		Assert.Equal(GameState.mainmenu, GM.GAMESTATE_CURRENT);
		// Not additive: the old scene is gone, and the loader outlives it for the end state.
		Loop.RunSeconds(1);
		Assert.Equal(GameState.game_play, GM.GAMESTATE_CURRENT);
	}

	[Fact]
	public void UISlidesInOnListedStatesAndHomeOnOthers() {
		GameObject go = new GameObject("Banner");
		go.SetActive(false);
		go.AddComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
		UGUI_iTween banner = go.AddComponent<UGUI_iTween>();
		banner.m_Trigger = UGUI_iTween.TweenTrigger.start;
		banner.m_TweenProperty = UGUI_iTween.TweenProperty.x;
		go.SetActive(true);
		RectTransform title = s.m_Title.GetComponent<RectTransform>();
		// The title slides to y 0 on the menu and to 300 after game_start, and the banner goes
		// from x 100 to 0.
		Loop.RunSeconds(0.3f);
		Assert.Equal(0, title.anchoredPosition.y);
		Assert.Equal(0, X(banner));
		GM.EM.Do_ChangeGameState(GameState.game_start);
		Loop.RunSeconds(0.3f);
		Assert.Equal(300, title.anchoredPosition.y);
	}
}
