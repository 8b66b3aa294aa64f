/*
 * Wraps the Google Mobile Ads SDK for one scene. Start initializes the SDK, connects the shared
 * reward video instance to the GameManager object and preloads a reward ad. The public Request and
 * Show methods load banner, interstitial and reward ads when asked. Results go back to GameManager
 * through its ClosedAD, OpenedRewardAD, FailedRewardAD and RewardedAD members. The static NoAD
 * flag is shared by every instance and blocks banner and both interstitial requests, but the
 * reward video path never checks it. Each ad unit ID falls back to a built-in ID when its Android
 * inspector field is empty.
 */
using UnityEngine;
using GoogleMobileAds.Api;

using System;

public class AdMobManager : MonoBehaviour
{
	[Serializable]
	public struct AdUnitID
	{
		public string appId;
		public string Banner;
		public string Interstitial;
		public string InterstitialVideo;
		public string RewardVideo;
	}

	public AdUnitID Android;
	public AdUnitID iOS;

	private static BannerView bannerView;
	private InterstitialAd interstitial;
	private InterstitialAd interstitialVideo;
	private RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Holds the GameManager's RewardedAD delegate, so OnDestroy detaches the same handler that
	/// Start attached.
	/// </summary>
	private EventHandler<Reward> Rewarded;

	private static bool isNoAD = false;

	public static bool NoAD 
	{
		get
		{
			return isNoAD;
		}
		set
		{
			isNoAD = value;
			// Turning NoAD on hides a banner that is already showing; turning it off again does
			// not bring the banner back until RequestBanner runs.
			if(value) {
				Debug.Log("NoAD!");
				if(bannerView != null) bannerView.Hide();
			}
		}
	}
	/// <summary>
	/// True while ShowRewardBasedVideo is not attached to the reward ad's load events. Repeated
	/// RequestRewardBasedVideo calls during one pending load therefore attach the handlers only
	/// once.
	/// </summary>
	private bool IsLoadedNull = true;

	// Use this for initialization
	void Start()
	{
		MobileAds.SetiOSAppPauseOnBackground(true);

		string appId = Android.appId;
		if(Android.appId.Length == 0)  {
			appId = "ca-app-pub-3940256099942544~3347511713";
		}
		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// An active object named GameManager with a GameManager component must exist when Start
		// runs.
		Rewarded = GameObject.Find("GameManager").GetComponent<GameManager>().RewardedAD;
		rewardBasedVideo.OnAdRewarded += Rewarded;
		rewardBasedVideo.OnAdOpening += OpenedRewardBasedVideo;

		LoadRewardBasedVideo();
	}
	// RewardBasedVideoAd.Instance outlives a scene reload, so this scene's handlers leave with it.
	void OnDestroy()
	{
		rewardBasedVideo.OnAdRewarded -= Rewarded;
		rewardBasedVideo.OnAdOpening -= OpenedRewardBasedVideo;
		rewardBasedVideo.OnAdLoaded -= this.ShowRewardBasedVideo;
		rewardBasedVideo.OnAdFailedToLoad -= this.ShowRewardBasedVideo;
	}
	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)       // Simulator.
			.AddTestDevice("TEST_DEVICE_ID") // Test device.
			.Build();
	}
	public void RequestBanner()
	{
		if(isNoAD) return;

		string adUnitId = Android.Banner;
		if(Android.Banner.Length == 0) {
			adUnitId = "ca-app-pub-3940256099942544/6300978111";
		}
		// Destroying the old banner before creating a new one keeps a single native banner alive
		// across repeated calls.
		if(bannerView != null) bannerView.Destroy();

		Debug.Log(new AdRequest.Builder().TestDevices);

		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Load a banner ad.
		bannerView.LoadAd(CreateAdRequest());

	}
	public void RequestInterstitial()
	{
		// With ads off, ClosedAD is called at once, so the game goes on as if the interstitial had
		// been shown and closed.
		if(isNoAD) {
			GameObject.Find("GameManager").GetComponent<GameManager>().ClosedAD();
			return;
		}

		string adUnitId = Android.Interstitial;
		if(Android.Interstitial.Length == 0) {
			adUnitId = "ca-app-pub-3940256099942544/1033173712";
		}
		if(interstitial != null) interstitial.Destroy();

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += this.ShowInterstitial;
		// Called when the ad is closed.
		interstitial.OnAdClosed += GameObject.Find("GameManager").GetComponent<GameManager>().ClosedAD;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += GameObject.Find("GameManager").GetComponent<GameManager>().ClosedAD;

		// A successful load runs ShowInterstitial, so the ad appears as soon as it arrives; both a
		// close and a failed load end in ClosedAD.
		interstitial.LoadAd(CreateAdRequest());
	}
	void ShowInterstitial(object sender, EventArgs args)
	{
		if(interstitial.IsLoaded()) {
			interstitial.Show();
		} else {
			print("Interstitial is not ready yet");
		}
	}
	/// <summary>
	/// Preloads an interstitial that ShowInterstitialVideo displays later, and the close handler
	/// requests a new one each time.
	/// </summary>
	public void RequestInterstitialVideo()
	{
		if(isNoAD) return;

		string adUnitId = Android.InterstitialVideo;
		if(Android.InterstitialVideo.Length == 0) {
			adUnitId = "ca-app-pub-3940256099942544/1033173712";
		}
		if(interstitialVideo != null) interstitialVideo.Destroy();

		// Initialize an InterstitialAd.
		interstitialVideo = new InterstitialAd(adUnitId);
		// Called when the ad is closed.
		interstitialVideo.OnAdClosed += this.HandleinterstitialVideoClosed;

		//Video도 미리 로딩
		interstitialVideo.LoadAd(CreateAdRequest());
	}
	public void ShowInterstitialVideo()
	{
		// When nothing was preloaded, this call only starts a load. The ad cannot be loaded yet
		// within the same call, so it prints the not-ready message.
		if(interstitialVideo == null) {
			RequestInterstitialVideo();
		}
		if(interstitialVideo != null && interstitialVideo.IsLoaded()) {
			interstitialVideo.Show();
		} else {
			print("Interstitial is not ready yet");
		}
	}
	void HandleinterstitialVideoClosed(object sender, EventArgs args)
	{
		//Video닫히고 2차 로딩
		RequestInterstitialVideo();
	}
	/// <summary>
	/// Loads into the SDK's shared reward ad instance; Start calls it once, and
	/// RequestRewardBasedVideo calls it on demand.
	/// </summary>
	void LoadRewardBasedVideo()
	{
		string adUnitId = Android.RewardVideo;
		if(Android.RewardVideo.Length == 0) {
			adUnitId = "ca-app-pub-3940256099942544/5224354917";
		}
		this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
	}
	/// <summary>
	/// Shows at once when a reward ad is cached. Otherwise it attaches ShowRewardBasedVideo to both
	/// load success and load failure and starts a load, so the video plays or FailedRewardAD fires
	/// when the load finishes.
	/// </summary>
	public void RequestRewardBasedVideo()
	{
		if(rewardBasedVideo.IsLoaded()) {
			ShowRewardBasedVideo();
		} else {
			if(IsLoadedNull) {
				rewardBasedVideo.OnAdLoaded += this.ShowRewardBasedVideo;
				rewardBasedVideo.OnAdFailedToLoad += this.ShowRewardBasedVideo;
			}
			IsLoadedNull = false;
			LoadRewardBasedVideo();
		}
	}
	private void ShowRewardBasedVideo()
	{
		if(rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		} else {
			print("Reward based video ad is not ready yet");
			GameObject.Find("GameManager").GetComponent<GameManager>().FailedRewardAD();
		}
		// Detaches the one-shot load handlers and resets IsLoadedNull, so a later load does not
		// open a video nobody asked for.
		if(!IsLoadedNull) {
			rewardBasedVideo.OnAdLoaded -= this.ShowRewardBasedVideo;
			rewardBasedVideo.OnAdFailedToLoad -= this.ShowRewardBasedVideo;
			IsLoadedNull = true;
		}
	}
	/// <summary>
	/// Matches the event signature, so the parameterless method can handle both OnAdLoaded and
	/// OnAdFailedToLoad.
	/// </summary>
	private void ShowRewardBasedVideo(object sender, EventArgs args)
	{
		ShowRewardBasedVideo();
	}

	private void OpenedRewardBasedVideo(object sender, EventArgs args)
	{
		GameObject.Find("GameManager").GetComponent<GameManager>().OpenedRewardAD();
	}
	public bool IsLoadedRewardBasedVideo()
	{
		return rewardBasedVideo.IsLoaded();
	}
}
