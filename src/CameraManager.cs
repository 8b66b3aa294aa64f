/*
 * Moves, zooms and tilts the camera smoothly so that a chosen vertical span of the world fills the
 * view. SetCameraSetting turns a bottom and a top point into a target local position and, for an
 * orthographic camera, a target size. Update then eases toward those targets over SmoothTime, and
 * while following a rocket it also rolls the camera toward RollingDegree. Shake adds a decaying
 * random offset on top. Init records the current state, cancels running transitions and restores
 * SmoothTime to SmoothMoveTime.
 */
using UnityEngine;
using System.Collections;
public class CameraManager : MonoBehaviour
{
	private Vector3 StartPos;
	private Vector3 TargetPos;
	private Quaternion StartQua;
	private float StartSize, TargetSize;
	private float SizeTimer, PosTimer, RotationTimer;
	private bool ProcessingSize;
	private bool ProcessingPos;

	private bool AmIFollowing;
	private float PosZ;
	public Vector3 RollingDegree = new Vector3(0, 0, 12);
	public static float WaitingTime = 1;
	public const float RollingTime = 10;
	public float SmoothMoveTime = 0.2f;
	private float SmoothTime = 0.2f;

	private Camera MyCamera;
	/// <summary>
	/// Sets the largest shake offset for each strength index; Shake lowers any index above 2 to the
	/// last entry.
	/// </summary>
	public static float[] CameraShakingPower = {0.4f, 0.3f, 0.2f};
	/// <summary>
	/// Picks the decay curve in Shake: 0 is linear, 1 is a cosine ease-out, and any other value
	/// rises from zero.
	/// </summary>
	public static int ShakingType = 0;
	public static float SmoothTimeBomb = 2.0f;
	// Use this for initialization
	void Start()
	{
		AmIFollowing = false;
		MyCamera = GetComponent<Camera>();
		ProcessingPos = false;
		ProcessingSize = false;
	}

	// Update is called once per frame
	void Update()
	{
		if(AmIFollowing) {
			// The roll goes from zero to RollingDegree over RollingTime seconds. Vector3.Lerp
			// clamps t, so the last frame lands exactly on RollingDegree before following stops.
			if(Time.time - RotationTimer > RollingTime) {
				AmIFollowing = false;
			}
			transform.rotation = Quaternion.Euler(Vector3.Lerp(Vector3.zero, RollingDegree, (Time.time - RotationTimer) / RollingTime));
		}
		if(ProcessingPos) {
			if(Time.time - PosTimer > SmoothTime) {
				ProcessingPos = false;
			}
			// When PosTimer lies in the future, as after a bomb ViewOfAll, t is negative and Lerp
			// clamps it to 0. The camera then stays at StartPos until the delay passes.
			transform.localPosition = Vector3.Lerp(StartPos, TargetPos, (Time.time - PosTimer) / SmoothTime);
		}
		if(ProcessingSize) {
			if(Time.time - SizeTimer > SmoothTime) {
				ProcessingSize = false;
			}
			if(Time.time > SizeTimer)
				MyCamera.orthographicSize = Mathf.Lerp(StartSize, TargetSize, (Time.time - SizeTimer) / SmoothTime);
		}
	}
	public void Init()
	{
		StartSize = MyCamera.orthographicSize;
		StartPos = transform.position;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		ProcessingPos = false;
		ProcessingSize = false;
		SmoothTime = SmoothMoveTime;
	}
	/// <summary>
	/// Frames the span from the world origin to Top and starts the roll timer.
	/// </summary>
	public void StartFollowRocket(Vector3 Top)
	{
		AmIFollowing = true;
		SetCamera(Vector3.zero, Top);
		RotationTimer = Time.time;
	}
	public void FinishFollowRocket()
	{
		AmIFollowing = false;
	}

	public void SetCamera(Vector3 Bottom, Vector3 Top)
	{
		SetCamera(Bottom, Top, false);
	}
	public void SetCamera(Vector3 Bottom, Vector3 Top, bool IsUIOn)
	{
		// With IsUIOn, the top margin grows from 10 to 30 percent of the final view.
		if(IsUIOn)
			SetCameraSetting(Bottom, Top, 0.1f, 0.3f);
		else
			SetCameraSetting(Bottom, Top, 0.1f, 0.1f);

	}
	public void ShakeCamera(float Duration, int index)
	{
		StartCoroutine(Shake(Duration, index));
	}
	IEnumerator Shake(float _duration, int index)
	{
		float timer = 0;
		Vector3 OriginalPos = transform.localPosition;
		if(index > 2) {
			index = 2;
		}
		while(timer <= _duration) {
			float Amount;
			if(ShakingType == 0) {
				// At timer 0, types 0 and 1 start at full power and fall to zero at _duration;
				// type 2 starts at zero and rises to full power.
				Amount = (1.0f - (timer / _duration)) * CameraShakingPower[index];
			} else if(ShakingType == 1) {
				Amount = Mathf.Cos((Mathf.PI / 2.0f) * (timer / _duration)) * CameraShakingPower[index];
			} else {
				Amount = (1.0f - Mathf.Cos((Mathf.PI / 2.0f) * (timer / _duration))) * CameraShakingPower[index];
			}
			transform.localPosition = (Vector3)Random.insideUnitCircle * Amount + OriginalPos;
			timer += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = OriginalPos;
	}

	public void ViewOfAll(Vector3 Top, bool IsBomb)
	{
		ViewOfAll(Top);
		if(!IsBomb) return;
		SetSmoothTime(SmoothTimeBomb);
		// Moving PosTimer WaitingTime seconds ahead delays the move, which then eases over
		// SmoothTimeBomb. The size change starts at once, and SmoothTime keeps this value until
		// Init or SetSmoothTime replaces it.
		PosTimer = Time.time + WaitingTime;
	}
	public void ViewOfAll(Vector3 Top, float SmoothTime)
	{
		SetSmoothTime(SmoothTime);
		ViewOfAll(Top);
	}
	public void ViewOfAll(Vector3 Top)
	{
		// Frames from y = 0 up to Top, at Top's x and z, with no bottom margin and 10 percent
		// above.
		SetCameraSetting(Top - new Vector3(0, Top.y), Top, 0, 0.1f);
	}
	//Pos는 월드좌표
	public void SetCameraSetting(Vector3 Bottom, Vector3 Top, float MarginBottom, float MarginTop)
	{
		float Height = Top.y - Bottom.y;
		// Margins are fractions of the final view. With Bottom.y 0, Top.y 8 and margins 0.1 each,
		// tmp is 8 / 0.8 = 10, so the span widens to -1..9 and the content fills 80 percent of it.
		float tmp = 1.0f / (1.0f - (MarginBottom + MarginTop)) * Height;
		SetCameraSetting(Bottom - new Vector3(0, tmp * MarginBottom), Top + new Vector3(0, tmp * MarginTop));
	}


	void SetCameraSetting(Vector3 Bottom, Vector3 Top)
	{
		float Height = ((Top.y - Bottom.y) / 2);
		// A perspective camera instead moves back to PosZ = -Height / tan(fov / 2), so half the
		// span fits half the vertical field of view, and it never sits nearer than -10. At 60
		// degrees and Height 5 that gives about -8.66, which is pulled back to -10.
		if(MyCamera.orthographic) {
			// Half the span becomes the orthographic size, raised to at least 5. In the example
			// above, Height is 5 and the centre lands at y = -1 + 5 = 4.
			if(Height < 5.0f) Height = 5.0f;
			PosZ = -10f;
			SetSize(Height);
		} else {
			//3차원
			PosZ = Height / Mathf.Tan(MyCamera.fieldOfView * Mathf.Deg2Rad / 2f) * -1;
			//적당한 줌양
			if(PosZ > -10)
				PosZ = -10;
		}

		// Targets the centre of the span at depth PosZ, taken relative to the parent because
		// Update writes localPosition.
		SetPosition(Bottom + new Vector3(0, Height, PosZ) - transform.parent.transform.position);
	}
	void SetPosition(Vector3 Pos)
	{
		ProcessingPos = true;
		PosTimer = Time.time;
		TargetPos = Pos;
		// Starting from the current local position lets a new target take over from a running move
		// without a jump.
		StartPos = transform.localPosition;
	}

	void SetSize(float Size)
	{
		ProcessingSize = true;
		SizeTimer = Time.time;
		TargetSize = Size;
		StartSize = MyCamera.orthographicSize;
	}
	public void SetSmoothTime(float t)
	{
		SmoothTime = t;
	}
}
