/*
 * Adds INDEX_SCORE (0) to CloudScore; Start only runs the base Start.
 */
using UnityEngine;

public class CloudScoreSwipe : CloudScore {

	public const int INDEX_SCORE 				= 0;
	
	public override void Start(){
		
		base.Start();
		
		
	}
}
