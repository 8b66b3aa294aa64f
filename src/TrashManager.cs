/*
 * Keeps a static list of trash objects that is shared by every TrashManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrashManager : MonoBehaviour
{


    private static List<GameObject> TrashList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void MakeTrashes(int count, Vector3 Position)
    {
    }

    /// <summary>
    /// Only active objects are destroyed, but the whole list is cleared, so inactive entries are
    /// dropped without being destroyed.
    /// </summary>
    public void DestroyTrashes()
    {
        foreach (var go in TrashList)
        {
            if (go != null)
            {
                if (go.activeSelf)
                {
                    Destroy(go);
                }
            }
        }
        TrashList.Clear();
    }
}
