using UnityEngine;

/// <summary>
/// A match that can be played: its texts, its data, the rewards per medal and the cartoons shown
/// before and after it. Part of the saved campaigns.
/// </summary>
[System.Serializable]
public class Match
{
	public string Name;
	public string Description;
	public int NumeroMissio;
	public MatchData MatchData;

	public int[] SoftReward;
	public int[] HardReward;
	public int[] ExpReward;

	public EditedMatch.PopupType cartoonImage;
	public string cartoonLiteral;
	public EditedMatch.PopupType cartoonImageWin;
	public string cartoonLiteralWin;
	public EditedMatch.PopupType cartoonImageLose;
	public string cartoonLiteralLose;

	public Match()
	{
	}

	public Match(string name, string description, MatchData matchData)
	{
		Name = name;
		Description = description;
		MatchData = matchData;
	}
}
