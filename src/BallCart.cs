/*
 * Hands out shot balls in list order: InitWithBalls activates a number of them, GetBall removes
 * and returns the first until count runs out, and realBalls keeps the list as it was at Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCart : MonoBehaviour
{
	public List<Ball> balls;

	private List<Ball> realBalls;

	private int count;

	private void Start()
	{
		realBalls = new List<Ball>();
		realBalls.Clear();
		realBalls.AddRange(balls);
	}

	public List<Ball> GetRealBalls()
	{
		return realBalls;
	}

	/// <summary>
	/// Example with n 3: balls 0 and 1 are shown with the game ball material, and balls[4] is shown
	/// and placed at index 2. The list needs at least five entries.
	/// </summary>
	public void InitWithBalls(int n)
	{
		count = n;
		if (n == 1)
		{
			balls[0] = balls[4];
			balls[0].gameObject.SetActive(true);
			return;
		}
		for (int i = 0; i < n - 1; i++)
		{
			balls[i].gameObject.SetActive(true);
			balls[i].mat1 = Game.Instance.matBall;
			balls[i].GetComponent<Renderer>().material = balls[i].mat1;
		}
		balls[4].gameObject.SetActive(true);
		balls[n - 1] = balls[4];
	}

	public void RemoveBalls()
	{
		for (int i = 0; i < balls.Count; i++)
		{
			balls[i].gameObject.SetActive(false);
		}
		count = 0;
	}

	public bool isEmpty()
	{
		return count == 0;
	}

	public Ball GetBall()
	{
		Ball ball = null;
		if (count == 0)
		{
			return null;
		}
		for (int i = 0; i < balls.Count; i++)
		{
			ball = balls[i];
			break;
		}
		balls.Remove(ball);
		count--;
		return ball;
	}
}
