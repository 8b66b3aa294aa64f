/*
 * Walks a pulsing fairy from its starting X toward x = 0 over WalkDuration seconds, then destroys
 * it. MoveFaster makes its clock run MultiSpeed times as fast for both the walk and the pulse.
 */
using UnityEngine;

public class FairySide : MonoBehaviour
{
    public float RandomScaleMin = 0.2f;

    public float RandomScaleMax = 0.4f;

    public float AniScale = 0.01f;

    public float AniDuration = 1.5f;

    public float WalkDuration = 5f;

    public float MultiSpeed = 5f;

    private float Scale;

    private float Timer;

    private float StartX;

    private bool Faster;

    private void Start()
    {
        Scale = Random.Range(RandomScaleMin, RandomScaleMax);
        transform.localScale = new Vector3(Scale, Scale, Scale);
        Timer = 0f;
        StartX = transform.position.x;
    }

    private void Update()
    {
        Timer += Time.deltaTime;
        if (Faster)
        {
            // The extra (MultiSpeed - 1) × deltaTime makes the total advance MultiSpeed ×
            // deltaTime.
            Timer += Time.deltaTime * (MultiSpeed - 1f);
        }
        float shrink = Mathf.Abs(Mathf.Sin(Mathf.PI * Timer / AniDuration)) * AniScale;
        transform.localScale = new Vector3(Scale - shrink, Scale - shrink, Scale - shrink);
        // The two-argument Vector3 sets z to 0. With StartX 10 and WalkDuration 5, Timer 2.5
        // places the fairy at x = 5.
        transform.position = new Vector3(Mathf.Lerp(StartX, 0f, Timer / WalkDuration), transform.position.y);
        if (Timer / WalkDuration > 1f)
        {
            Destroy(gameObject);
        }
    }

    public void MoveFaster()
    {
        Faster = true;
    }

    private void OnDestroy()
    {
    }
}
