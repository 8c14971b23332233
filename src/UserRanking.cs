/*
 * Extends ProfileData with a ranking result and a ranking position, both plain get-set properties.
 */
using UnityEngine;

public class UserRanking : ProfileData {
	
	float result;
	int rankingPosition;
	
	public UserRanking(){}
	
	public float Result{
		get { return result; }
		set { result = value; }
	}
	
	public int RankingPosition{
		get { return rankingPosition; }
		set { rankingPosition = value; }
	}

	
}
