/*
 * Keeps a pool of muted FairyFront instances under the planet sized to a requested count, and
 * switches the planet's material and ring by stage. Start finds the planet, its ring and both
 * materials, so Init and ChangePlanet depend on it having run.
 */
using UnityEngine;

public class PlanetAddFairies : MonoBehaviour
{
    public int FairiesMaxCount = 20;

    private const int FairiesMaxLimit = 50;

    /// <summary>
    /// Slots are reused: deactivated fairies stay in the array and are reactivated instead of being
    /// created again.
    /// </summary>
    private GameObject[] Fairy = new GameObject[FairiesMaxLimit];

    private int Count;

    private Material P1;

    private Material P2;

    private GameObject Planet;

    private GameObject Ring;

    private void Start()
    {
        Planet = transform.GetChild(0).gameObject;
        Ring = Planet.transform.GetChild(0).transform.GetChild(0).gameObject;
        P1 = Resources.Load("Materials/Planet1") as Material;
        P2 = Resources.Load("Materials/Planet2") as Material;
    }

    /// <summary>
    /// Example: going from Count 3 to 5 fills or reactivates slots 3 and 4; going from 5 to 3
    /// deactivates slots 4 and 3.
    /// </summary>
    public void Init(int FairiesCount)
    {
        if (FairiesCount > FairiesMaxCount)
        {
            FairiesCount = FairiesMaxCount;
        }
        for (int i = Count; i < FairiesCount; i++)
        {
            if (Fairy[i] == null)
            {
                GameObject original = Resources.Load("Prefabs/FairyFront") as GameObject;
                Fairy[i] = Instantiate(original);
                Fairy[i].name = "Fairy" + i;
                Fairy[i].transform.parent = transform;
                // New fairies start 16 units above the planet's origin and get their launch
                // impulse from FairyFront.Init.
                Fairy[i].transform.localPosition = new Vector3(0f, 16f, 0f);
                Fairy[i].GetComponent<FairyFront>().Init(true);
            }
            else
            {
                Fairy[i].SetActive(true);
            }
        }
        for (int i = Count - 1; i >= FairiesCount; i--)
        {
            if (Fairy[i] != null)
            {
                Fairy[i].SetActive(false);
            }
        }
        Count = FairiesCount;
    }

    public void ChangePlanet(int Stage)
    {
        // Stage 0 shows the Planet2 material with the ring; every other stage uses Planet1 and
        // hides the ring.
        if (Stage == 0)
        {
            Planet.GetComponent<MeshRenderer>().material = P2;
            Ring.SetActive(true);
        }
        else
        {
            Planet.GetComponent<MeshRenderer>().material = P1;
            Ring.SetActive(false);
        }
    }
}
