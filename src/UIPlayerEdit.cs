using UnityEngine;

/// <summary>
/// Screen that edits one player of the team: name, number and the items worn.
/// </summary>
public class UIPlayerEdit : BaseUI
{
	/// <summary>
	/// The item kinds the screen can select.
	/// </summary>
	public enum PlayerEditableItem
	{
		Ball
	}

	public void startPlayerEdit(int playerNum)
	{
		throw new System.NotImplementedException();
	}

	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_PLAYER_EDIT;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
