/*
 * Loads the Main scene in the background while this scene stays visible for at least two seconds,
 * then lets Main activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoading : MonoBehaviour
{
	void Start ()
    {
        StartCoroutine(Loading());
	}

    IEnumerator Loading()
    {
        yield return null;

        AsyncOperation op = SceneManager.LoadSceneAsync("Main" );
        op.allowSceneActivation = false;

        Debug.Log(op.progress);
        yield return new WaitForSeconds(2);


        while (!op.isDone)//load the Scene
        {
            // With activation held back, progress stops at 0.9, so reaching it means loading has
            // finished.
            if (op.progress >= 0.9f)
            {
                op.allowSceneActivation = true;
            }
            yield return null;
        }

        yield return null;

    }
}
