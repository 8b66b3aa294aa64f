using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;


public class GameManager : MonoBehaviour {

	// 사용자 고유 자료구조
	[System.Serializable]
	public struct UserData{
		// 사용자 공용 자원
		public int PlayCount;
		public int Coin;
		public bool[] Skins;
		public int SavedTime;
		public int EndedTime;
		public int Stage;
		// 난이도별 데이터
		public StageData[] Sdata;
		// 구분용 불필요값
		public GameData GameData;
	}
	// 난이도별 데이터 자료구조
	[System.Serializable]
	public struct StageData{
		public int PlayCount;
		public int BestScore;
		public int UpgradeCount;
		public int PlanetPopulation;
		public int LoadedFairies;
		public int EquippedSkin;
	}
	// 죽일 수 있는 구분용 불필요값
	[System.Serializable]
	public struct GameData{
		public bool WelcomeNextPlanet;
		public bool ArrivedPlanet;
		public bool ShowedFairyHelp;
		public bool NoAD;
		public bool NoSound;
	}

	// 스테이지 수
	const int StageCount = 2;

	// 요정 등장 2개 이상시 발생하는 이벤트를 하나의 스크립트로 작동 시 버그가 발생하기에 함수 구조로 해결
	public delegate void RewardFunction ();

	/////////////
	// 비디오 광고 관련 변수
	/////////////

	// 마지막으로 ADVideo를 닫은 시간
	private float ADClosedTime;
	// 하나의 시간으로 코루틴을 여러 번 돌리지 않게 체크
	private bool AmIReturned;

	// 비디오 광고 간격
	public int IntervalVideoAD = 120;

	/////////////
	// 업그레이드 비용, 게임 끝난 이후 지급량
	/////////////

	// sData 및 SkinName 클래스에 같이 적지 않은 변수는 인스펙터 창에서 조작이 불편하여 배열로 선언
	int[,] UpgradePrice = {{100,250,500,750,1250,5000,10000,20000,60000,120000,200000,300000,500000,0},{20000,60000,120000,200000,300000,600000,1200000,2400000,6000000,15000000,15000000,15000000,15000000,0}};
	/// <summary>
	/// Indexed as [stage, UpgradeCount], 14 columns per row, so UpgradeCount must stay within
	/// 0..13. Example: stage 0 at upgrade 2 pays 50 coins.
	/// </summary>
	int[,] RewardCoinData = {{10,25,50,100,200,250,500,1000,1750,2500,3000,3500,4000,5000},{2000,6000,12000,20000,30000,40000,65000,90000,150000,200000,250000,250000,250000,250000}};

	public float FadeoutDuration = 0.1f;

	// 스킨이 추가될 경우 SkinCount를 SkinCount + (추가된 스킨수) 해준 값을 SkinNum에 넣어주면 됨
	// 대신 프리팹에 스킨을 추가해줘야 작동함
	// SkinChange()의 SkinNum이 SkinCount 중 하나여야 함
	private static int SkinCount = 1; 
	public List<string> SkinName = new List<string>{};

	///////
	// 프로그램 스크립트, 오브젝트
	///////
	// 같은 오브젝트에 있지만 표기한 함수들은 말이 다른 스크립트이니 유의
	///////

	public static bool isInit = false;
	public static bool ADClosed = false;
	bool isPaused;

	int OverScoreCount; // 이상 점수를 몇 번 받았는지 카운트하여 특정 조건 충족시, 업적 개방하기

	// 임시 전체화면 조작용 변수
	int width;
	int height;

	private GameObject ModifyWindow;

	private GameObject log;

	//////////
	///// 같은 오브젝트내 다른 스크립트들 선언
	//////////
	private PlayingManager PlayScript;
	private static UIManager UIScript;
	private StageBGManager BGScript;
	private PlanetAddFairies PlanetScript;
	private AdMobManager ADScript;
	private SoundManager Sound;
	private RankManager RankScript;
	private GameServiceManager GameService;
	
	////////
/////	사용자 데이터 영역	/////
	////////
	private RewardFunction onRewardVideoDone; // 리워드 광고 끝난 후 실행
	public static UserData gameData;


	/////
///	기본 로딩 영역	///
	/////
	void Start () {
		// 편의성을 위한 값
		width = Screen.width;
		height = Screen.height;

		GameLoading(); // 게임 초기화

	}

	// Unity 자체 애셋 번들 기능을 통한 로딩 화면...을 보여 주고 싶었으나 실패했기에 이전 방식
	void GameLoading(){

		Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		PlayScript = GameObject.Find("PlayingManager").GetComponent<PlayingManager>();
		UIScript = GameObject.Find("Canvas").GetComponent<UIManager>();
		BGScript = GameObject.Find("stage").GetComponent<StageBGManager>();
		PlanetScript = GameObject.Find("NextPlanet").GetComponent<PlanetAddFairies>();
		ADScript = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
		RankScript = GameObject.Find("RankManager").GetComponent<RankManager>();
		GameService = GameObject.Find("GameServiceManager").GetComponent<GameServiceManager>();

		log = GameObject.Find("Canvas/log");
		ModifyWindow = GameObject.Find("Modify");

		GamePlayerDataLoad();
		UIScript.Init(gameData.Sdata[gameData.Stage].BestScore,gameData.Coin, SkinName, gameData.Skins, 
		gameData.Sdata[gameData.Stage].EquippedSkin);

		AdInit();
		
		RankScript.Init(0,getFairiesCount(0));
		RankScript.Init(1,getFairiesCount(1));

		AmIReturned = false;
		StartCoroutine(GameInit());
		// Runs after the fade-out, so the return-reward popup appears over the finished screen.
		Invoke("ReturnRewardCoin",FadeoutDuration + 0.05f);
	}

	public void DelData(){
		// Erases every saved key, skins and the NoAD purchase included, then reloads the loading
		// scene.
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene("Loading");
	}
	public void OpenModifyWindow(){
		GameObject.Find("Canvas").gameObject.SetActive(false);
		ModifyWindow.SetActive(true);
	}
	public void GetCoinForTest(){
		CoinChange(100000000);
	}

	/////
	// 게임시 영속되는 동적 정보 처리	/////
	/////
	// 각종 정보 로딩
	public void GamePlayerDataLoad(){

		// 수가 늘었을 때 문제를 방지하기 위해 최신화
		gameData.Sdata = new StageData[StageCount];

		LoadSkin();


		gameData.PlayCount = PlayerPrefs.GetInt("PlayCount",0); 
		gameData.Coin = PlayerPrefs.GetInt("Coin",0);
		gameData.SavedTime = PlayerPrefs.GetInt("SavedTime",0);
		// Defaulting to now makes the first launch's idle time zero, so no return reward is paid.
		gameData.EndedTime = PlayerPrefs.GetInt("EndedTime", GetNowTime());
		gameData.Stage = PlayerPrefs.GetInt("Stage",0);


		gameData.Sdata[0].LoadedFairies = PlayerPrefs.GetInt("LoadedFairies0",1);
		gameData.Sdata[0].BestScore = PlayerPrefs.GetInt("BestScore0",0);
		gameData.Sdata[0].UpgradeCount = PlayerPrefs.GetInt("UpgradeCount0",0);
		gameData.Sdata[0].PlanetPopulation = PlayerPrefs.GetInt("PlanetPopulation0",0);
		gameData.Sdata[0].EquippedSkin = PlayerPrefs.GetInt("EquippedSkin0",0);
		gameData.Sdata[0].PlayCount = PlayerPrefs.GetInt("PlayCount0",0);


		gameData.Sdata[1].LoadedFairies = PlayerPrefs.GetInt("LoadedFairies1",1);
		gameData.Sdata[1].BestScore = PlayerPrefs.GetInt("BestScore1",0);
		gameData.Sdata[1].UpgradeCount = PlayerPrefs.GetInt("UpgradeCount1",0);
		gameData.Sdata[1].PlanetPopulation = PlayerPrefs.GetInt("PlanetPopulation1",0);
		gameData.Sdata[1].EquippedSkin = PlayerPrefs.GetInt("EquippedSkin1",0);
		gameData.Sdata[1].PlayCount = PlayerPrefs.GetInt("PlayCount1",0);


		gameData.GameData.ArrivedPlanet = PlayerPrefs.GetInt("ArrivedPlanet",0) == 1 ? true : false;
		gameData.GameData.ShowedFairyHelp = PlayerPrefs.GetInt("ShowedFairyHelp",0) == 1 ? true : false;
		gameData.GameData.WelcomeNextPlanet = PlayerPrefs.GetInt("WelcomeNextPlanet",0) == 1 ? true : false;
		gameData.GameData.NoAD = PlayerPrefs.GetInt("NoAD",0) == 1 ? true : false;
		gameData.GameData.NoSound = PlayerPrefs.GetInt("NoSound",0) == 1 ? true : false;


		// Debug builds force ads off. The save below then writes that flag to PlayerPrefs as well.
		if(Debug.isDebugBuild){
			gameData.GameData.NoAD = true;
		}

		// Writes back every loaded value, so defaults for missing keys become stored keys. The
		// cloud save is weighed against the SavedTime loaded, not the stamp of this save.
		int LoadedSavedTime = gameData.SavedTime;
		GamePlayerDataSave();
		gameData.SavedTime = LoadedSavedTime;

	}

	// 각종 정보 저장
	// 게임 데이터 동적 부분 저장하는 함수
	public static void GamePlayerDataSave(){

		SaveSkin();



		gameData.SavedTime = GetNowTime();

		PlayerPrefs.SetInt("SavedTime",gameData.SavedTime);
		PlayerPrefs.SetInt("EndedTime", gameData.EndedTime);
		PlayerPrefs.SetInt("PlayCount",gameData.PlayCount);
		PlayerPrefs.SetInt("Coin",gameData.Coin);
		PlayerPrefs.SetInt("Stage",gameData.Stage);

		// 스테이지 0
		PlayerPrefs.SetInt("PlayCount0",gameData.Sdata[0].PlayCount);
		PlayerPrefs.SetInt("LoadedFairies0",gameData.Sdata[0].LoadedFairies);
		PlayerPrefs.SetInt("BestScore0",gameData.Sdata[0].BestScore);
		PlayerPrefs.SetInt("UpgradeCount0",gameData.Sdata[0].UpgradeCount);
		PlayerPrefs.SetInt("PlanetPopulation0",gameData.Sdata[0].PlanetPopulation);
		PlayerPrefs.SetInt("EquippedSkin0",gameData.Sdata[0].EquippedSkin);

		// 스테이지 1
		PlayerPrefs.SetInt("PlayCount1",gameData.Sdata[1].PlayCount);
		PlayerPrefs.SetInt("LoadedFairies1",gameData.Sdata[1].LoadedFairies);
		PlayerPrefs.SetInt("BestScore1",gameData.Sdata[1].BestScore);
		PlayerPrefs.SetInt("UpgradeCount1",gameData.Sdata[1].UpgradeCount);
		PlayerPrefs.SetInt("PlanetPopulation1",gameData.Sdata[1].PlanetPopulation);
		PlayerPrefs.SetInt("EquippedSkin1",gameData.Sdata[1].EquippedSkin);


		PlayerPrefs.SetInt("ArrivedPlanet",gameData.GameData.ArrivedPlanet ? 1 : 0);
		PlayerPrefs.SetInt("ShowedFairyHelp",gameData.GameData.ShowedFairyHelp ? 1 : 0);
		PlayerPrefs.SetInt("WelcomeNextPlanet",gameData.GameData.WelcomeNextPlanet ? 1 : 0);
		PlayerPrefs.SetInt("NoAD",gameData.GameData.NoAD ? 1 : 0);
		PlayerPrefs.SetInt("NoSound",gameData.GameData.NoSound ? 1 : 0);

		PlayerPrefs.Save();
	}

	/////
	// 광고 관련 로딩	/////
	/////
	// 초기화
	void AdInit(){

		ADClosedTime = Time.realtimeSinceStartup;
		AdMobManager.NoAD = gameData.GameData.NoAD;
		// 광고 로딩
		ADScript.RequestBanner(); // Google AdMob의 광고 불러오기
		ADScript.RequestInterstitial(); // Google AdMob의 광고 불러오기
		ADScript.RequestInterstitialVideo(); // Google AdMob의 비디오 광고 불러오기
	}

	// 간격이 지났으면 비디오 광고 보여주기
	public void ShowVideoAD(){
		// realtimeSinceStartup ignores Time.timeScale, so paused time still counts toward the
		// interval. Example: shown at 30 s with an interval of 120 s, the next one can show at 150
		// s. The timer restarts when an ad is shown, not when one closes.
		if(	(Time.realtimeSinceStartup - ADClosedTime >= IntervalVideoAD) ){
			ADScript.ShowInterstitialVideo();
			ADClosedTime = Time.realtimeSinceStartup;
		}
	}

	
	public void ShowRewardAD(){
		ShowRewardAD(false,false);
	}
	public void ShowRewardAD(bool FreeRoulette){
		ShowRewardAD(true,FreeRoulette);
	}
	/// <summary>
	/// Clears the previous handler first, so only the latest request's reward runs when the video
	/// finishes.
	/// </summary>
	public void ShowRewardAD(bool isRoulette, bool FreeRoulette){
		// 광고 보여줄 경우 보상인지 룰렛인지 체크
		onRewardVideoDone = null;
		if(isRoulette){
			if(FreeRoulette){
				onRewardVideoDone += GameObject.Find("Canvas/Roulette").GetComponent<Roulette>().RewardedFreeSpin;
			}else{
				onRewardVideoDone += GameObject.Find("Canvas/Roulette").GetComponent<Roulette>().RewardedSecondSpin;
			}
		}else {
			onRewardVideoDone += RewardCoin;
		}

		ADScript.RequestRewardBasedVideo();
		UIScript.OpeningRewardAD();
	}

	public void OpenedRewardAD(){
		UIScript.OpenedRewardAD();
	}
	public void FailedRewardAD(){
		UIScript.FailedRewardAD();
	}
	// 광고 다 보고 나면 작동
	public void RewardedAD(System.Object sender, EventArgs args){
		onRewardVideoDone();
	}


	/////
	// 게임 중 관련	/////
	/////
	///// 리워드부터 시작. 룰렛 코인이랑 같이 쓰니 독립적으로 실행시킬 수 없는 우려
	// 폭탄으로 인한 리워드 지급
	void RewardCoin(){
		UIScript.ShowGetReward(GetRewardCoin());
		CoinChange(GetRewardCoin());
	}

	// 플레이 중인 난이도가 업그레이드 조건 충족했는지 여부 확인 및 난이도 전환
	public void ChangeStage(){
		Sound.Click();
		// Only stage 0 progress is checked, so once stage 0 has 4 upgrades and 50 planet fairies,
		// switching is allowed in both directions.
		if(gameData.Sdata[0].UpgradeCount < 4 || gameData.Sdata[0].PlanetPopulation < 50){
			if(gameData.Sdata[0].UpgradeCount < 4){
				UIScript.ShowNextPlanetCans();
			} else{
				UIScript.ShowNextPlanetElves();
			}
		}else {
			if(gameData.Stage == 1) {
				gameData.Stage = 0;
			} else{
				gameData.Stage = 1;
			}
			GamePlayerDataSave();
			BGScript.StageChange();
			PlanetScript.ChangePlanet(gameData.Stage);
			UIScript.ChangeStage(gameData.Stage);
			StartCoroutine(GameInit());
		}
	}

	IEnumerator GameInit(){
		yield return new WaitForSeconds(FadeoutDuration);
		// Cloud data may replace gameData, so the UI is built only after GameServiceManager
		// reports it loaded. It polls every 0.5 s.
		while(!GameServiceManager.LoadedGameData){
			yield return new WaitForSeconds(0.5f);
		}
		UIScript.Init(
			gameData.Sdata[gameData.Stage].BestScore,
			gameData.Coin, 
			SkinName, 
			gameData.Skins, 
			gameData.Sdata[gameData.Stage].EquippedSkin);
			BGScript.RandomChangeBG();
			UIScript.ChangeStage(gameData.Stage);
			BGScript.StageChange(gameData.Stage);
			PlanetScript.ChangePlanet(gameData.Stage);
			SetUpgradeButton();
			PlanetScript.Init(gameData.Sdata[gameData.Stage].PlanetPopulation);
			UIScript.SetPlanetFairies(gameData.Sdata[gameData.Stage].PlanetPopulation);
			PlayScript.Init(gameData.Sdata[gameData.Stage].UpgradeCount,gameData.Sdata[gameData.Stage].LoadedFairies);
		if(!gameData.GameData.WelcomeNextPlanet && GetStage() == 1) {
			UIScript.ShowWelcomeNP();
			gameData.GameData.WelcomeNextPlanet = true;
			GamePlayerDataSave();
		}
		if(gameData.Sdata[0].PlayCount == 0){ // 첫 플레이시 조작법 설명
			UIScript.ShowHowToPlay();
		}
		// Ad close and init can finish in either order. Whichever comes last closes the loading
		// screen, through ADClosed here or isInit in ClosedAD.
		isInit = true;
		if(ADClosed){
			UIManager.LoadingScreenClose();
		}
	}
	public void ClosedAD(){
		if(isInit){
			UIManager.LoadingScreenClose();
		}else {
			ADClosed = true;
		}
	}
	public void ClosedAD(System.Object sender, EventArgs args){
		ClosedAD();
	}

	// 게임 재시작시 반복 처리할 부분들을 함수화하여 처리
	public void GameRestart(){
		PlanetScript.Init(
			gameData.Sdata[gameData.Stage].PlanetPopulation
		);
		BGScript.RandomChangeBG();
		PlayScript.Init();
		ShowVideoAD();
	}

	///	 게임 종료	///
	public void GameQuit(){
		PlayerPrefs.Save();
		Application.Quit();
	}

	/////
	// 게임 초기화 및 게임 중 데이터 처리	/////
	/////
	// 게임 중 업그레이드 정도 확인
	public int getUpgradeCount(){
		return gameData.Sdata[gameData.Stage].UpgradeCount;
	}
	public int getUpgradeCount(int stage){
		return gameData.Sdata[stage].UpgradeCount;
	}
	// 게임 중 행성 요정 수 확인
	public int getFairiesCount(){
		return gameData.Sdata[gameData.Stage].PlanetPopulation;
	}
	public int getFairiesCount(int stage){
		return gameData.Sdata[stage].PlanetPopulation;
	}

	/////
	// 게임 중 주요 로직	/////
	/////
	public static int GetNowTime(){
		// Seconds since the epoch as an int. Idle rewards use only differences between two of
		// these.
		DateTime EpochTime = DateTime.Now.ToLocalTime();
		TimeSpan timeSpan = EpochTime - new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
		int timestamp = (int)timeSpan.TotalSeconds;
		return timestamp;
	}
	// 히스토리성
	public void PlayedGame(){
		// Each play resets the loaded fairies to 1. Only the total PlayCount is written to prefs
		// here.
		gameData.Sdata[gameData.Stage].LoadedFairies = 1;
		gameData.Sdata[gameData.Stage].PlayCount++;
		gameData.PlayCount ++;
		PlayerPrefs.SetInt("PlayCount",gameData.PlayCount);
	}
	///// 게임 결과 점수
	public void SetScore(int Score, bool IsItBomb){
		AddCoinByScore(Score);
		// Windows are inclusive: 495..505 for bombs and 990..1010 for normal runs.
		if(IsItBomb && Score >= 495 && Score <= 505){ // 업적 방어 성공
			GameService.UnlockAchievement("Defense");
		}
		if(!IsItBomb && Score >= 990 && Score <= 1010){ // 업적 정확함
			GameService.UnlockAchievement("Precise");
		}
		// Needs three non-bomb scores over 800 in a row. Any other result resets the run. The
		// achievement is requested only when the count hits exactly 3.
		if(!IsItBomb && Score > 800){
			OverScoreCount++;
			if(OverScoreCount == 3){
				GameService.UnlockAchievement("Deliver");
			}
		}else {
			OverScoreCount = 0;
		}
		if(!IsItBomb){
			GameService.ReportScore(Score,gameData.Stage);
		}
		// Bomb results never count as a best score. The new best is written at once to
		// "BestScore0" or "BestScore1".
		if(gameData.Sdata[gameData.Stage].BestScore < Score && (!IsItBomb)){
			UIScript.RocketNewRecord();
			gameData.Sdata[gameData.Stage].BestScore = Score;
			PlayerPrefs.SetInt("BestScore" + gameData.Stage.ToString(),Score);
			UIScript.SetBestScore(Score);
		}
	}
	// 게임 중 코인 변경되는 것 처리
	public void CoinChange(int coin){
		gameData.Coin += coin;
		// Called on every change while the balance is 1000 or more, not only when first crossing
		// it.
		if(gameData.Coin >= 1000){ // 업적 코인 개시량 도달
			GameService.UnlockAchievement("Money");
		}
		UIScript.UpdateCoin(coin);
		PlayerPrefs.SetInt("Coin",gameData.Coin);
		UIScript.SetUpgradePrice(UpgradePrice[gameData.Stage,gameData.Sdata[gameData.Stage].UpgradeCount],gameData.Coin,gameData.Sdata[gameData.Stage].UpgradeCount);
	}

	// 점수로 코인 지급하기
	void AddCoinByScore(int Score){
		// Truncates toward zero, e.g. a score of 1009 gives 100 coins.
		int Cost = (int)(Score/10f);
		CoinChange(Cost);
	}

	// 로켓 업그레이드
	public void UpgradeRocket(){
		Sound.Click();
		// The price is read before UpgradeCount is incremented, so the current level's price is
		// charged.
		gameData.Coin -= UpgradePrice[gameData.Stage,gameData.Sdata[gameData.Stage].UpgradeCount];
		UIScript.UpdateCoin(UpgradePrice[gameData.Stage,gameData.Sdata[gameData.Stage].UpgradeCount] * -1);
		gameData.Sdata[gameData.Stage].UpgradeCount ++;
		SetUpgradeButton();
		PlayScript.Init(gameData.Sdata[gameData.Stage].UpgradeCount);
		Sound.RocketUpgrade();
		GamePlayerDataSave();
	}

	// 로켓 업그레이드시 버튼 정보 수정
	void SetUpgradeButton(){
		UIScript.SetUpgradePrice(UpgradePrice[gameData.Stage,gameData.Sdata[gameData.Stage].UpgradeCount],gameData.Coin,gameData.Sdata[gameData.Stage].UpgradeCount);
	}

	// 요정 상자 = 스킨 구하기

	static void SaveSkin(){
		// Skin 0 is always written as owned. The string has one character per skin, e.g. owning
		// skins 0 and 2 of 4 gives "1010".
		string Save = "1"; // 기본 얻은 스킨은 따로 저장할 필요없이 고정시켜버림
		for(int i=1;i<SkinCount;i++){ // 이를 1부터 체크
			Save += gameData.Skins[i] ? "1" : "0";
		}
		PlayerPrefs.SetString("Skins",Save);
	}
	void LoadSkin(){
		// SkinCount is taken from SkinName only when Skins is still null, so the array size is
		// fixed on the first load.
		if(gameData.Skins==null){
			SkinCount = SkinName.Count;
			gameData.Skins = new bool[SkinCount];
		}
		string LoadedString = PlayerPrefs.GetString("Skins","100000000000000000000000000");
		// Pads a string saved before skins were added, so indexing up to SkinCount stays in range
		// for up to 20 new skins.
		if(LoadedString.Length < SkinCount){
			LoadedString += "00000000000000000000";
		}
		for(int i=0;i<SkinCount;i++){
			gameData.Skins[i] = LoadedString[i] == '1' ? true : false;
		}
		// The last skin is always marked owned on load, whatever was saved.
		gameData.Skins[SkinCount - 1] = true;
	}
	public bool DoIHaveAllSkin(){
		if(LeftSkinCount() == 0){
			return true;
		}
		return false;
	}
	public int LeftSkinCount(){
		int num = 0;
		for(int i=0;i<SkinName.Count;i++){
			if(!gameData.Skins[i]) num++;
		}
		return num;
	}
	/// <summary>
	/// Picks uniformly among unowned skins by counting down to the num-th unowned index. Example:
	/// owned {T,F,T,F} gives LeftSkinCount 2, and a roll of 1 selects index 3. Returns -1 without
	/// charging when every skin is owned.
	/// </summary>
	public int GetSkin(){
		if(DoIHaveAllSkin()) return -1;
		CoinChange(-400);
		int num = UnityEngine.Random.Range(0,LeftSkinCount());
		for(int i=0;i<SkinName.Count;i++){
			if(!gameData.Skins[i]){
				if(num==0){
					num = i;
					break;
				}
				num--;
			}
		}
		gameData.Skins[num] = true;
		SaveSkin();
		if(DoIHaveAllSkin())
		{
			GameService.UnlockAchievement("Style");
		}
		UIScript.Init(
			gameData.Sdata[gameData.Stage].BestScore,
			gameData.Coin, 
			SkinName, 
			gameData.Skins,
			gameData.Sdata[gameData.Stage].EquippedSkin);
		return num;
	}
	//////
	// 요정 구매하기 - 0번 스테이지는 (요정 수 - 1)코인, 1번 스테이지는 (요정 수 - 1) * 10 + 1코인 차감
	//////
	public void LoadFairy(int Count){
		gameData.Sdata[gameData.Stage].LoadedFairies = Count;
		GamePlayerDataSave();
		if(Count > 1){
			if(gameData.Stage == 0){
				gameData.Coin -= Count - 1;
				PlayerPrefs.SetInt("Coin",gameData.Coin);
			}else {
				gameData.Coin -= (Count-1)*10 + 1;
				PlayerPrefs.SetInt("Coin",gameData.Coin);
			}
		}
		UIScript.SetFairy(Count,gameData.Coin,gameData.Sdata[0].UpgradeCount);
		SetUpgradeButton();
	}
	public void LoadFairy(int Count, bool IsItInit){
		// On restart, the current fairy count is reloaded without charging coins.
		if(IsItInit){ // 재 시작시에는 현재 요정 개수로 무료 충전
			gameData.Sdata[gameData.Stage].LoadedFairies = Count;
			GamePlayerDataSave();
			UIScript.SetFairy(Count,gameData.Coin,gameData.Sdata[0].UpgradeCount,true);
		}else {
			LoadFairy(Count);
		}
	}
	/////
	// 도달한 행성 요정 수 추가
	/////
	public void AddFairies(int Count){ 	
		gameData.Sdata[gameData.Stage].PlanetPopulation += Count;
		GamePlayerDataSave();
		// ArrivedPlanet is set after the save above, so it reaches PlayerPrefs on the next save.
		if(gameData.Sdata[gameData.Stage].UpgradeCount >= 4){
			UIScript.SetPlanetFairies(gameData.Sdata[gameData.Stage].PlanetPopulation);
			gameData.GameData.ArrivedPlanet = true;
		}
	}

	/////
	/////	게임 접속시 데이터 리턴 처리	/////
	/////
	// 현재 스테이지 확인
	public int GetStage(){
		return gameData.Stage;
	}
	// 주제별 플레이 횟수 확인
	public int GetPlayCount(bool IsStage){
		if(IsStage){
			return gameData.Sdata[gameData.Stage].PlayCount;
		}
		return gameData.PlayCount;
	}
	// 주제별 도달 보상 획득 확인
	public int GetRewardCoin(){
		// The reward uses the current stage and its upgrade level as the index into
		// RewardCoinData.
		return RewardCoinData[GetStage(),getUpgradeCount()];
	}
	// 게임 일시정지 및 재개
	public static void PauseGame(){
		// Scaled time stops. Coroutines using WaitForSeconds also pause until timeScale returns to
		// 1.
		Time.timeScale = 0;
		UIScript.PauseGame();
	}
	public static void ContinueGame(){
		Time.timeScale = 1;
		UIScript.ContinueGame();
	}
	public void ContinueGameWraped(){ // 비디오 광고에서 리워드 함수 사용시 문제 있어서 우회하기 위한 조치
		ContinueGame();
	}
	// 로켓의 업그레이드 정도 확인
	public bool IsUpgradedRocket(){
		// Reflects stage 0 upgrades only, whatever the current stage.
		return gameData.Sdata[0].UpgradeCount == 0 ? false : true;
	}
	// 스킨 목록 돌려주기, 대부분 UI 스크립트에서만 사용
	public List<string> GetSkinList(){
		return SkinName;
	}
	// 마지막 종료 이후 경과 시간만큼 시간당 코인 지급
	public void ReturnRewardCoin(){
		int CoinPerHour = RankScript.getCoinPerHour();
		int TimePassed = GetNowTime() - gameData.EndedTime; // 경과시간 (초)
		// Idle reward is elapsed hours times CoinPerHour, truncated. Example: 5400 s at 100 coins
		// per hour gives 150.
		int RewardCoin = (int)(TimePassed/60f/60f*CoinPerHour);
		Debug.Log(TimePassed);
		// A zero or negative elapsed time, such as after the clock is set back, pays nothing.
		// AmIReturned blocks a second payout in the same session.
		if(RewardCoin <= 0 || AmIReturned) return; 
		// Stamps EndedTime before paying, so the next check measures from now. SaveTimeNow clears
		// AmIReturned, so it is set again only after the payout.
		SaveTimeNow();
		UIScript.ShowReturnReward(RewardCoin);
		CoinChange(RewardCoin);
		AmIReturned = true;
	}

	// 사운드 조작
	public static void SoundMute(){
		SoundManager.SoundMute();
	}

	// 현재 시간 저장
	void SaveTimeNow(){
		gameData.EndedTime = GetNowTime();
		GamePlayerDataSave();
		AmIReturned = false;
	}

	/////
	// 결제 시스템 구현	/////
	/////
	public static void buyNoAD(){
		gameData.GameData.NoAD = true;
		AdMobManager.NoAD = true;
		Debug.Log("BuyNoAD");
		GamePlayerDataSave();
	}

	/////
	// 꺼질 시 데이터 저장		/////
	/////
	void OnApplicationQuit()
	{
		// Saves prefs, then stamps EndedTime, which saves again, and only then pushes to the
		// cloud.
		GamePlayerDataSave(); // 1. 플레이어 데이터 저장
		SaveTimeNow();
		GameServiceManager.SaveToCloud(); // 2. 클라우드 데이터 저장, 플레이어 데이터 저장 포함해서 구현
	}
	void OnApplicationPause(bool pause)
	{
		if (pause) {
			isPaused = true;
			// Stamping EndedTime when backgrounded makes idle time count from leaving the app.
			SaveTimeNow();
			GamePlayerDataSave();
		}else if (isPaused){
			isPaused = false;
			Debug.Log("Start!");
		}
	}


	// 결제 성공 시
	public void BuyComplete()
	{
		buyNoAD();
		log.GetComponent<Text>().text = "Good";
	}
	// 결제 실패 시
	public void BuyFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(failureReason);
		log.GetComponent<Text>().text = failureReason.ToString();
	}
}
