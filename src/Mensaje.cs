using UnityEngine;

/// <summary>
/// A mailbox message. tipo tells an info message from a gift; a gift's accion is its kind
/// (one of the REGALO_ prefixes) followed by an id.
/// </summary>
public class Mensaje
{
	public const string TIPO_INFO = "info";
	public const string TIPO_REGALO = "regalo";

	public const string REGALO_SOFT = "soft_";
	public const string REGALO_HARD = "hard_";
	public const string REGALO_CONSUMIBLE = "consumible_";
	public const string REGALO_ITEM = "item_";
	public const string REGALO_PLAYER = "player_";
	public const string REGALO_VIDA = "vida_";

	public int id;
	public string tipo;
	public string accion;
	public string texto;
	public int regalo;
	public ProfileData sender;
	public string fbrequest;

	public Mensaje()
	{
	}
}
