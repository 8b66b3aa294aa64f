using UnityEngine;

/// <summary>
/// One can of the rocket. Once started its fuse burns down; the player's tap, or the fuse running
/// out, reports the fuse's remaining share to RocketManager.CheckRank.
/// </summary>
public class RocketPart : MonoBehaviour
{
    private const float DefaultBurningTime = 1.5f;
    // A can is as tall as a tower segment, so the tower matches the rocket.
    private const float SizeY = 0.718f;

    /// <summary>
    /// Fuse time in seconds, indexed [stage, upgrade count, can]. A rocket with u upgrades has u + 5
    /// cans, so cans 0 to u + 4 have a time and the others 0.
    /// </summary>
    public static float[,,] RocketBurningTimeByUpgrade = DefaultBurningTimes();

    private int UpgradeCount;
    private int Index;
    private float BurningTime;
    private float LeftTime;
    private bool IsBurning;
    private RocketManager Rocket;

    private static float[,,] DefaultBurningTimes()
    {
        float[,,] Times = new float[2, 14, 18];
        for (int Stage = 0; Stage < 2; Stage++)
        {
            for (int Upgrade = 0; Upgrade < 14; Upgrade++)
            {
                for (int Can = 0; Can < Upgrade + 5; Can++)
                {
                    Times[Stage, Upgrade, Can] = DefaultBurningTime;
                }
            }
        }
        return Times;
    }

    /// <summary>
    /// Height is the top of the can below, so the can stands centred half its height above it.
    /// </summary>
    public void Init(string SkinName, int UpgradeCount, int Index, float Height)
    {
        Rocket = transform.parent.GetComponent<RocketManager>();
        this.UpgradeCount = UpgradeCount;
        this.Index = Index;
        IsBurning = false;
        transform.localPosition = new Vector3(0f, Height + GetSizeY() / 2f, 0f);
        ApplySkin(SkinName);
    }

    public float GetSizeY()
    {
        return SizeY;
    }

    /// <summary>
    /// The fuse is read when lit, so an edit in the tuning panel is in force from the next round.
    /// </summary>
    public void StartBurning()
    {
        BurningTime = RocketBurningTimeByUpgrade[GameManager.gameData.Stage, UpgradeCount, Index];
        LeftTime = BurningTime;
        IsBurning = true;
    }

    private void Update()
    {
        if (!IsBurning)
        {
            return;
        }
        LeftTime -= Time.deltaTime;
        // A fuse that runs out reports a negative share, which bombs the rocket.
        if (LeftTime < 0f)
        {
            IsBurning = false;
            Rocket.CheckRank(LeftTime / BurningTime);
        }
    }

    /// <summary>
    /// The player's tap: the can drops off, and the less fuse is left, the better the rank.
    /// </summary>
    public void FinishBurning()
    {
        IsBurning = false;
        gameObject.SetActive(false);
        Rocket.CheckRank(LeftTime / BurningTime);
    }

    public void Bomb()
    {
        IsBurning = false;
    }

    public void ApplySkin(string SkinName)
    {
        GetComponent<MeshRenderer>().material = Resources.Load<Material>("Skins/" + SkinName);
    }
}
