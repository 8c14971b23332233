/*
 * Records the ball and every team player into a sliding window of the last 240 fixed steps, then
 * plays that window back in slow motion. Init builds the per-frame lists from the team sizes.
 * StartRecording clears them, and FixedUpdate then writes one frame per unpaused fixed step.
 * PlayReplay slows time and makes the ball kinematic. Update then snaps everything to frame 0 and
 * blends toward each later frame, stopping at the first unrecorded slot or the last slot. On
 * stopping it calls EndReplay to restore timing and then invokes the callback that was passed to
 * PlayReplay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Replay : MonoBehaviour {
	
	/// <summary>
	/// Window length in fixed steps. After Init each list below always holds exactly this many
	/// frames, because an overflow removes one frame and inserts one.
	/// </summary>
	const int ARRAY_FRAMES_SIZE = 240;
	
	/// <summary>
	/// One ball sample. active stays false until RecordFrame writes the slot, which is how playback
	/// finds where the recording stops.
	/// </summary>
	public struct R_BALL {
		public Vector3		position;
		public Quaternion	rotation;
		public bool			active;
		public float timeScale;

		public R_BALL(Vector3 p, Quaternion r) {
			position = p;
			rotation = r;
			active = false;
			this.timeScale = 1.0f;
		}
		
	};
	
	/// <summary>
	/// One player sample: the pose plus base-layer animator state, so playback can re-enter the
	/// same animation at the same point.
	/// </summary>
	public struct R_PLAYER {
		public Vector3 			position;
		public Quaternion 		rotation;
		public int				hashCurrentAnimation;
		public float			normalizedTimeCurrentAnimation;
		public float			normalizedTimeCurrentTransition;
		public int				transitionHash;
		
		public R_PLAYER(Vector3 p, Quaternion r) {
			position = p;
			rotation = r;
			normalizedTimeCurrentTransition = 0;
			hashCurrentAnimation = 0;
			normalizedTimeCurrentAnimation = 0;
			transitionHash = 0;
		}
	};
	
	List<R_BALL> ball;							// all the ball of the current match
	List<List<R_PLAYER>> players;				// all of the player of the current match
	
	public bool isReplayOn;			// the replay is on
	[HideInInspector] public bool ballEntered;		// ball has already entered
	
	/// <summary>
	/// Index of the last written slot. -1 means nothing has been recorded yet, so the first
	/// RecordFrame writes slot 0.
	/// </summary>
	int currentRecordFrame;
	/// <summary>
	/// Slot that playback is moving toward; lastPlayFrame is the slot it is moving from.
	/// </summary>
	int currentPlayFrame;
	int lastPlayFrame;
	int iLength;
	
	/// <summary>
	/// Playback blend factor between lastPlayFrame and currentPlayFrame. Each Update adds timeScale
	/// to it, and it resets to 0 on each new frame.
	/// </summary>
	float lerp;
	
	float timeScale;
	bool recording;
	
	/// <summary>
	/// Captured in Init so EndReplay can undo the scaling that PlayReplay applies to
	/// Time.fixedDeltaTime.
	/// </summary>
	float originalFixedDeltaTime;

	public delegate void OnCompleteReplay ();

	OnCompleteReplay callback;

	// Use this for initialization
	public void Init () {
		// Must run before any recording or playback. It creates both lists and sizes each player
		// list from the current team lengths, so the teams must already exist and keep those
		// sizes. Players are stored Team1 first, then Team2.
		originalFixedDeltaTime = Time.fixedDeltaTime;
		isReplayOn = false;
		recording = false;
		//	create ball array
		iLength = ARRAY_FRAMES_SIZE;
		ball = new List<R_BALL>();
		for (int i = 0; i < iLength; i++) {
			ball.Add(new R_BALL());
		}
		
		//	create players dictionary
		players = new List<List<R_PLAYER>>();
		for (int i = 0; i < iLength; i++) {
			players.Add( new List<R_PLAYER>(Game.Instance.Team1.Length + Game.Instance.Team2.Length));
			
			//	players from left to right
			int k = 0;
			for (int j = 0; j < Game.Instance.Team1.Length; j++, k++) {
				players[i].Add(new R_PLAYER(Vector3.zero, Quaternion.identity));
			}
			
			//	players from right to left
			for (int j = 0; j < Game.Instance.Team2.Length; j++, k++) {
				players[i].Add(new R_PLAYER(Vector3.zero, Quaternion.identity));
			}
			
		}
		
		currentRecordFrame = -1;
	}
	
	
	public void StartRecording () {
		// Restarts at slot 0 and marks every slot inactive, so a replay only plays frames recorded
		// from this call onward.
		currentRecordFrame = -1;
		
		for (int i = 0; i < ball.Count; i++) {
			R_BALL r = ball[i];
			r.active = false;
			r.timeScale = TimeManagement.GetTimeScale();
			ball[i] = r;
		}
		
		recording = true;
	}
	
	public void StopRecording () {
		recording = false;
	}
	
	/// <summary>
	/// Recording runs on fixed steps, so each slot is one physics step; paused steps add no frame.
	/// </summary>
	void FixedUpdate () {
		if ( Game.Instance.isPaused) {
			return;
		}
		
		if (recording) {
			RecordFrame();
		}
	}
	
	void RecordFrame () {
		currentRecordFrame++;
		
		//	Outside indexes, all need to be shifted
		//	Inside indexes, These elements are just overwritten
		//	We need the record to be smooth, can't rewind ;)
		if (currentRecordFrame >= iLength) {
			// Once the window is full, the oldest frame at index 0 is dropped and a blank one is
			// appended, keeping 240 slots with the newest last. Example: after 250 steps the slots
			// hold steps 11 to 250.
			ball.RemoveAt(0);
			ball.Insert(iLength-1, new R_BALL());
			
			players.RemoveAt(0);
			List<R_PLAYER> r = new List<R_PLAYER>();
			for (int i = 0; i < (Game.Instance.Team1.Length + Game.Instance.Team2.Length); i++) {
				r.Add(new R_PLAYER());
			}
			players.Insert(iLength-1, r);
			
			// Clamped so that every later step writes the last slot after its shift.
			currentRecordFrame = iLength-1;
		}
		
		// Structs are copied out, changed and stored back, because struct elements of a List can't
		// be modified in place.
		R_BALL b = ball[currentRecordFrame];
		b.position = Game.Instance.ball.GetComponent<Rigidbody>().position;
		b.rotation = Game.Instance.ball.GetComponent<Rigidbody>().rotation;
		b.active = true;
		b.timeScale = TimeManagement.GetTimeScale();
		ball[currentRecordFrame] = b;
		
		int iPlayer = 0;
		for (int i = 0; i < Game.Instance.Team1.Length; i++) {
			R_PLAYER p = players[currentRecordFrame][iPlayer];
			
			p.position = Game.Instance.Team1[i].transform.position;
			p.rotation = Game.Instance.Team1[i].transform.rotation;

			// The transition time is only written while the base layer is transitioning; otherwise
			// the slot keeps whatever it already held.
			if (Game.Instance.Team1[i].animator.IsInTransition(0)) { // Transition Information
				p.normalizedTimeCurrentTransition = Game.Instance.Team1[i].animator.GetAnimatorTransitionInfo(0).normalizedTime;
			}
				
			{
			p.hashCurrentAnimation = Game.Instance.Team1[i].animator.GetCurrentAnimatorStateInfo(0).nameHash;
			}
				
			{
			p.normalizedTimeCurrentAnimation = Game.Instance.Team1[i].animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}
			players[currentRecordFrame][iPlayer] = p;
			iPlayer++;
		}
		
		for (int i = 0; i < Game.Instance.Team2.Length; i++) {
			R_PLAYER p = players[currentRecordFrame][iPlayer];
			
			p.position = Game.Instance.Team2[i].transform.position;
			p.rotation = Game.Instance.Team2[i].transform.rotation;
			p.hashCurrentAnimation = Game.Instance.Team2[i].animator.GetCurrentAnimatorStateInfo(0).nameHash;
			p.normalizedTimeCurrentAnimation = Game.Instance.Team2[i].animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			
			players[currentRecordFrame][iPlayer] = p;
			iPlayer++;
		}
		
		
	}//RecordFrame
	
	
	public void PlayReplay (OnCompleteReplay c) {
		// Starts playback at slot 0, the oldest stored frame. The 0.85 scale slows both game time
		// and fixed steps, and it is also the per-Update blend step. The ball becomes kinematic
		// with no interpolation so physics doesn't override the positions Update writes.
		isReplayOn = true;
		callback = c;
		ballEntered = false;
		
		currentPlayFrame = 0;
		lastPlayFrame = 0;
		
		timeScale = 0.85f;
		
		TimeManagement.SetTimeScale(0.85f);
		Time.fixedDeltaTime = originalFixedDeltaTime * timeScale;
		
		Game.Instance.ball.GetComponent<Rigidbody>().isKinematic = true;
		Game.Instance.ball.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
	}
	
	public void EndReplay () {
		// Restores the normal time scale and fixed step. The ball Rigidbody is left kinematic.
		isReplayOn = false;
		ballEntered = false;
		
		TimeManagement.SetTimeScale(1f);
		// Time Management will handle the correct Time.timeScale and Time.fixedDeltaTime
		// of the current match, it just turns back to how it was
		Time.fixedDeltaTime = originalFixedDeltaTime;
		
	}
	
	void Update () {
		if (Game.Instance.isPaused) {
			return;
		}
		
		if (isReplayOn) {
			// Playback reads upward from slot 0, which after any shift is the oldest frame held.
			R_BALL frame = ball[currentPlayFrame];
			if ( !frame.active) {	// loaded from another match, invalid
				EndReplay();
				if (callback != null) callback();
				return;
			}
			
			// The first frame snaps the ball and players into place, including animator state,
			// then moves straight on to frame 1 without blending.
			if (currentPlayFrame == 0) {
				Game.Instance.ball.transform.position = ball[currentPlayFrame].position;
				Game.Instance.ball.transform.rotation = ball[currentPlayFrame].rotation;
				
				int iPlayer = 0;
				for (int i = 0; i < Game.Instance.Team1.Length; i++) {
					Game.Instance.Team1[i].transform.position = players[currentPlayFrame][iPlayer].position;
					Game.Instance.Team1[i].transform.rotation = players[currentPlayFrame][iPlayer].rotation;
					Game.Instance.Team1[i].animator.Play(players[currentPlayFrame][iPlayer].hashCurrentAnimation, 
							0, players[currentPlayFrame][iPlayer].normalizedTimeCurrentAnimation);
					iPlayer++;
				}
				
				for (int i = 0; i < Game.Instance.Team2.Length; i++) {
					Game.Instance.Team2[i].transform.position = players[currentPlayFrame][iPlayer].position;
					Game.Instance.Team2[i].transform.rotation = players[currentPlayFrame][iPlayer].rotation;
					Game.Instance.Team2[i].animator.Play(players[currentPlayFrame][iPlayer].hashCurrentAnimation, 
							0, players[currentPlayFrame][iPlayer].normalizedTimeCurrentAnimation);
					iPlayer++;
				}
				
				lerp = 0;
				lastPlayFrame = currentPlayFrame;
				currentPlayFrame++;

				if (currentPlayFrame == iLength) {
					EndReplay();
					if (callback != null) callback();
				}	

				// The camera switches to its replay mode only on this first frame.
				Game.Instance.cameraController.ChangeState(ECameraState.CS_TEAM_REPLAY);
			} else {
				// Each Update adds 0.85 to the blend. Example: the first Update gives 0.85 and the
				// second gives 1.7. Lerp clamps 1.7 to 1, and that value also advances to the next
				// frame, so each recorded step lasts two rendered frames.
				lerp += timeScale;
				
				Game.Instance.ball.transform.position = Vector3.Lerp (ball[lastPlayFrame].position, ball[currentPlayFrame].position, lerp);
				Game.Instance.ball.transform.rotation = Quaternion.Lerp (ball[lastPlayFrame].rotation, ball[currentPlayFrame].rotation, lerp);
				
				int iPlayer = 0;
				for (int i = 0; i < Game.Instance.Team1.Length; i++) {
					Game.Instance.Team1[i].transform.position = Vector3.Lerp (players[lastPlayFrame][iPlayer].position,
																				players[currentPlayFrame][iPlayer].position ,
																				lerp);
					
					Game.Instance.Team1[i].transform.rotation = Quaternion.Lerp (players[lastPlayFrame][iPlayer].rotation, 
																					players[currentPlayFrame][iPlayer].rotation, 
																					lerp);
					
					int nameHash = Game.Instance.Team1[i].animator.GetCurrentAnimatorStateInfo(0).nameHash;
					int hashCurrentAnimation = players[currentPlayFrame][iPlayer].hashCurrentAnimation;
					
					float normalizedTimeCurrentAnimationLast = players[lastPlayFrame][iPlayer].normalizedTimeCurrentAnimation;
					float normalizedTimeCurrentAnimationNew = players[currentPlayFrame][iPlayer].normalizedTimeCurrentAnimation;
						
					float currentNormalizedTime;
					// If the normalized time went down, the animation looped or changed state
					// between samples, so the new time is used as is instead of blending
					// backwards. Example: last 0.9 and new 0.1 give 0.1, while last 0.2 and new
					// 0.6 at lerp 0.5 give 0.4.
					if (normalizedTimeCurrentAnimationLast >= normalizedTimeCurrentAnimationNew) {
						currentNormalizedTime = normalizedTimeCurrentAnimationNew;
					} else {
						currentNormalizedTime = Mathf.Lerp ( normalizedTimeCurrentAnimationLast ,
															normalizedTimeCurrentAnimationNew ,
															lerp);
					}
					
					// Calling Play on every Update pins the animator to the recorded state instead
					// of letting it advance on its own.
					Game.Instance.Team1[i].animator.Play(hashCurrentAnimation, 0, currentNormalizedTime);
					
					iPlayer++;
				}
				
				
				// Team2 follows Team1 in each frame's list, so iPlayer carries on from where the
				// Team1 loop stopped.
				for (int i = 0; i < Game.Instance.Team2.Length; i++) {
					Game.Instance.Team2[i].transform.position = Vector3.Lerp (players[lastPlayFrame][iPlayer].position,
																				players[currentPlayFrame][iPlayer].position ,
																				lerp);
					
					Game.Instance.Team2[i].transform.rotation = Quaternion.Lerp (players[lastPlayFrame][iPlayer].rotation, 
																					players[currentPlayFrame][iPlayer].rotation, 
																					lerp);

					int nameHash = Game.Instance.Team2[i].animator.GetCurrentAnimatorStateInfo(0).nameHash;
					
					int hashCurrentAnimation = players[currentPlayFrame][iPlayer].hashCurrentAnimation;
					float normalizedTimeCurrentAnimationLast = players[lastPlayFrame][iPlayer].normalizedTimeCurrentAnimation;
					float normalizedTimeCurrentAnimationNew = players[currentPlayFrame][iPlayer].normalizedTimeCurrentAnimation;
					
					float currentNormalizedTime;
					
					if (normalizedTimeCurrentAnimationLast >= normalizedTimeCurrentAnimationNew) {
						currentNormalizedTime = normalizedTimeCurrentAnimationNew;
						
					} else {
						currentNormalizedTime = Mathf.Lerp ( normalizedTimeCurrentAnimationLast ,
															normalizedTimeCurrentAnimationNew ,
															lerp);
					}

					Game.Instance.Team2[i].animator.Play(hashCurrentAnimation, 0, currentNormalizedTime);
					
					iPlayer++;
				}
				
				
				// Playback ends once the index passes the last slot, so a full window plays all
				// 240 frames.
				if (lerp >= 1) {	//	next frame
					lastPlayFrame = currentPlayFrame;
					currentPlayFrame++;
					lerp = 0;
					
					if (currentPlayFrame == iLength) {
						EndReplay();
						if (callback != null) callback();
					}
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Moves each element down one index, leaving the last element duplicated in its place.
	/// </summary>
	void ShiftArray <T> (T[] array) {
		for (int i = 1; i < array.Length; i++) {
			array[i-1] = array[i];
		}
	}
	
	void ShiftArray <T> (T[][] array) {
		for (int i = 1; i < array.Length; i++) {
			array[i-1] = array[i];
		}
	}

}// Replay
