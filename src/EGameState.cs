/// <summary>
/// The match states of GameStateController.
/// </summary>
public enum EGameState
{
	GS_SINGLEPLAYER_INTRO,
	GS_SINGLEPLAYER_INGAME,
	GS_SINGLEPLAYER_END,
	GS_TEAM_INTRO,
	GS_TEAM_GAME,
	GS_TEAM_END,
	GS_3P_INTRO,
	GS_3P_INGAME,
	GS_3P_END,
	GS_RULETA_GAME
}
