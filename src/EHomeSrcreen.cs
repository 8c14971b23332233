/// <summary>
/// The screens of the home menu that UIHome switches between. Screens without a value of their own
/// (footers, the player draft) report HS_UNKNOWN or the default.
/// </summary>
public enum EHomeSrcreen
{
	HS_ARCADE,
	HS_MULTIPLAYER,
	HS_GLOBAL_EVENTS,
	HS_TEAMMANAGER,
	HS_PLAYER_POWER_UPS,
	HS_PLAYER_SELECT,
	HS_PLAYER_EDIT,
	HS_CHARACTER_CREATION,
	HS_ACHIEVEMENTS,
	HS_LEADERBOARD,
	HS_MAILBOX,
	HS_SHOP,
	HS_SOCIAL,
	HS_GLORY,
	HS_LEADERBOARD_EVENTS,
	HS_DAILYMISSIONS,
	HS_OPTIONS,
	HS_UNKNOWN
}
