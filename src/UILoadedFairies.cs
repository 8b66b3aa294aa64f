/*
 * Moves this UI element over DurationTime seconds along a half-ellipse from its start position to
 * the local height of Canvas/bRank, bulging 100 units left at the midpoint. MoveToUp restarts the
 * motion, and Init stops it and puts the element back. Both rely on Start having stored the start
 * position and created the first coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILoadedFairies : MonoBehaviour
{
    public float DurationTime = 0.3f;
    Vector3 InitPosition;
    Vector3 TargetPosition;
    IEnumerator co;
    bool IsItRun;
    RectTransform rect;
    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        InitPosition = rect.localPosition;
        // The y value is half the vertical gap to bRank, so the cosine term, which runs from 0 to
        // twice this value, ends exactly on bRank's local y.
        TargetPosition = new Vector3(100, (GameObject.Find("Canvas/bRank").GetComponent<RectTransform>().localPosition.y- InitPosition.y)/2, 0);
        co = coMoveToUp();
        IsItRun = false;
    }
    public void Init()
    {
        StopCoroutine(co);
        rect.localPosition = InitPosition;
    }
    public void MoveToUp()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Stops a swing still running, so only one moves the element.
        StopCoroutine(co);
        co = coMoveToUp();
        StartCoroutine(co);
    }
    IEnumerator coMoveToUp()
    {
        yield return null;
        float Timer = 0;
        IsItRun = true;
        
        do
        {
            yield return null;
            Timer += Time.deltaTime;
            // Clamping makes the last frame land exactly at angle 180, the end point.
            if (Timer > DurationTime)
            {
                Timer = DurationTime;
            }
            float angle = Mathf.Lerp(0, 180f, Timer / DurationTime);
            
            // At angle 90 the element is 100 units left and halfway up; at 180 it is back at its
            // start x.
            rect.localPosition = InitPosition + new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad)*TargetPosition.x * -1, Mathf.Cos(angle * Mathf.Deg2Rad) * TargetPosition.y * -1 + TargetPosition.y, 0);

        } while (Timer < DurationTime);

        
        yield return null;
    }
}
