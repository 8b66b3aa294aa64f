/*
 * Sweeps a trail-drawing marker across the screen at a chosen height. Play puts it at -Pos_x, and
 * a coroutine moves it right at speed units per second until x reaches Pos_x. Stop parks it at
 * InitPos, clears the trail and halts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BestLineAnimation : MonoBehaviour
{
	private Vector3 InitPos = new Vector3(0, -10, 0);
	public float Pos_x = 500;
	[Tooltip("초당 이동거리")]
	public float speed = 250;

	private IEnumerator cou;
	private TrailRenderer trail;
	// Start is called before the first frame update
	void Start()
	{
		trail = GetComponent<TrailRenderer>();
	}
	public void Play(float Pos_y)
	{
		transform.position = new Vector3(-Pos_x, Pos_y);
		cou = Ani();
		trail.enabled = true;
		StartCoroutine(cou);
	}

	public void Play(float Pos_y, float Speed)
	{
		speed = Speed;
		Play(Pos_y);
	}

	public void Stop()
	{
		transform.position = InitPos;
		trail.enabled = false;
		trail.Clear();
		if(cou != null) StopCoroutine(cou);
	}

	private IEnumerator Ani()
	{
		// With Pos_x 500 and speed 250, the 1000-unit sweep takes about 4 seconds.
		while(transform.position.x < Pos_x) {
			transform.position = transform.position + new Vector3(speed * Time.deltaTime, 0);
			yield return null;
		}
		yield return null;
	}
}
