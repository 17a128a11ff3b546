/// <summary>
/// Names each state the game can be in: startup, menu screens, play, and end results.
/// </summary>
public enum GameState{
	init,
	excludeself,
	mainmenu_loading,
	mainmenu,
	mainmenu_settings,
	mainmenu_store,
	mainmenu_tutorial,
	mainmenu_groupselection,
	mainmenu_levelselection,
	game_start,
	game_play,
	game_correct,
	game_fail,
	hintsadded
}
