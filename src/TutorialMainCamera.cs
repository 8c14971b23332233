/*
 * Holds four permission flags for shooting, swiping, and turning the camera left or right.
 * SetState recomputes them from the shared tutorial's status and step: it starts with everything
 * allowed and narrows them per phase, and some special modes lock all swiping at the end. DidSwipe
 * clears every flag at particular steps, and OnBackFromGlory advances the controller only at
 * T_FASE4_ITEM step 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class TutorialMainCamera : MonoBehaviour, ITutorial
{
	//controles de direitos da camera

	public bool canSwipe;
	public bool canShoot;
	public bool canSwipeLeft; //virar a camera
	public bool canSwipeRight; //virar a camera

	void OnEnable()
	{
		if (!God.instance.tutorial.lTutorials.Contains(this))
		{
			God.instance.tutorial.lTutorials.Add(this);
		}
		SetState();
	}


	#region SEND SIGNALS
	public void OnBackFromGlory()
	{
		// This is the same status and step in which TutorialGloryBody places the hand on rectBack.
		if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM && God.instance.tutorial.step == 2 )
		{
			God.instance.tutorial.DoMagicStep();
		}
	}

	public void DidSwipe()
	{
		if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM )
		{
			// After a swipe at step 3 or 10, all four flags are cleared, so input stays locked
			// until SetState runs again.
			if( God.instance.tutorial.step == 3 || God.instance.tutorial.step == 10)
			{
				this.canSwipe = false;
				this.canShoot = false;
				this.canSwipeLeft = false;
				this.canSwipeRight = false;
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER )
		{
			if( God.instance.tutorial.step == 4 )
			{
				this.canSwipe = false;
				this.canShoot = false;
				this.canSwipeLeft = false;
				this.canSwipeRight = false;
			}
		}
	}
	#endregion

	public void SetState()
	{
		// Start fully permissive; each branch below only takes rights away or grants single ones
		// back.
		this.canShoot = true;
		this.canSwipe = true;
		this.canSwipeLeft = true;
		this.canSwipeRight= true;

		if( God.instance.tutorial.status == Tutorial.ETutorialState.T_START_MENU )
		{
			this.canSwipeLeft = false;
			this.canSwipeRight = false;
			this.canSwipe = false;

			if( God.instance.tutorial.step == 0 )
			{
				this.canShoot = true;
				this.canSwipe = false;
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE2_ARCADE )
		{
			this.canSwipeLeft = false;
			this.canSwipeRight = false;
			this.canSwipe = false;

			if( God.instance.tutorial.step == 0 )
			{
				this.canShoot = true;
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE3 )
		{
			this.canSwipeLeft = false;
			this.canSwipeRight = false;
			this.canSwipe = false;

			if( God.instance.tutorial.step == 0 )
			{
				this.canShoot = true;
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE4_ITEM )
		{
			this.canSwipe = false;
			this.canSwipeLeft = false;
			this.canSwipeRight= false;

			// In this phase step 3 allows only a left swipe, step 4 allows nothing, and step 10
			// allows only a right swipe; other steps keep shooting allowed and all swiping off.
			if( God.instance.tutorial.step == 3 )
			{
				this.canShoot = false;
				this.canSwipeLeft = true;
				this.canSwipe = false;
			}
			else if( God.instance.tutorial.step == 4 )
			{
				this.canShoot = false;
			}
			else if( God.instance.tutorial.step == 10 )
			{
				this.canShoot = false;
				this.canSwipeRight = true;
				this.canSwipeLeft = false;
			}
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE5 )
		{
			this.canSwipe = false;
			this.canSwipeLeft = false;
			this.canSwipeRight= false;
			this.canShoot = true;
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE6_BOSS )
		{
			this.canSwipe = false;
			this.canSwipeLeft = false;
			this.canSwipeRight= false;
			this.canShoot = true;
		}
		else if( God.instance.tutorial.status == Tutorial.ETutorialState.T_FASE7_NEW_MEMBER )
		{
			this.canSwipe = false;
			this.canSwipeLeft = false;
			this.canSwipeRight = false;
			this.canShoot = true;

			if( God.instance.tutorial.step == 4 )
			{
				this.canShoot = false;
				this.canSwipeLeft = true;
			}
		}

		// Checked last, so these modes override every phase: swiping is off in all directions
		// while any is set, while canShoot keeps the value chosen above.
		if( God.instance.tutorial.isMultiplayer || God.instance.tutorial.isEvents || God.instance.tutorial.isPWChange || God.instance.tutorial.isMission )
		{
			this.canSwipe = false;
			this.canSwipeLeft = false;
			this.canSwipeRight = false;
		}
	}
}
