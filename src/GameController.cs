/*
 * Runs one Unity scene of a wave-based shooter: it localizes the interface, plays the welcome and
 * tutorial sequences, spawns enemy waves in coroutines, tracks score, gold and four consumable
 * stocks, and keeps all of it in PlayerPrefs. Control moves mostly through flags. SpawnWaves
 * raises gameNextLevel and GameOver raises gameOver, and Update consumes each flag once to show
 * the level-cleared or game-over panel; that panel's buttons then call StartNextLevel, ReLiveLevel
 * or RestartGame. Skill buttons likewise only set Now* flags, which the cooldown checks in Update
 * turn into effects, and each cooldown image's enabled state doubles as the "still cooling" test.
 * Several handlers call StopAllCoroutines, so any coroutine started earlier in the same handler is
 * cancelled.
 */
using UnityEngine;

using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Keeps the scene references, tuning values and run state as public fields set in the inspector.
/// Most methods dereference these fields without null checks, so every referenced object must be
/// assigned.
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Enemies spawned in each wave. SetEnemyParameter rerolls it from currentLevel before every
	/// wave.
	/// </summary>
	public int enemyCount;
	
	/// <summary>
	/// Rerolled between 0.5 and 1 for each spawned enemy, then combined with level and difficulty
	/// in UpdateEnemyAtti.
	/// </summary>
	public float enemyBaseSpeed;
	
	/// <summary>
	/// Seconds between single spawns inside a wave: 2 after Start and 1.5 once SetEnemyParameter
	/// runs. Like every WaitForSeconds here, it runs on scaled time, so it halves at 2x speed and
	/// never ends while timeScale is 0.
	/// </summary>
	public float spawnWait;
	
	/// <summary>
	/// Delay before the first wave of each SpawnWaves run.
	/// </summary>
	public float startWait;
	
	/// <summary>
	/// Pause after each wave announcement, and also between polls for a cleared field.
	/// </summary>
	public float waveWait;
	
	public int currentLevel;
	
	public string[] levelComment;
	
	public Material[] backgrondMaterials;
	
	public string[] loadTips;
	
	/// <summary>
	/// Scratch array for the wave-clear check in SpawnWaves.
	/// </summary>
	private GameObject[] _checkEnemy;
	
	/// <summary>
	/// Waves in the current level. It is saved with the run and defaults to 3 when no save exists.
	/// </summary>
	public int totalWaves;
	
	/// <summary>
	/// Counts from 1. SpawnWaves advances it once no Enemy-tagged objects remain, and the level
	/// ends when it passes totalWaves.
	/// </summary>
	public int currentWave;
	
	/// <summary>
	/// Lower (inclusive) and upper (exclusive) bounds that StartNextLevel passes to Random.Range to
	/// roll totalWaves.
	/// </summary>
	public int totalWavesLow;
	
	public int totalWavesUpper;
	
	/// <summary>
	/// One-shot signal: GameOver sets it, and Update clears it when it opens the game-over buttons.
	/// </summary>
	public bool gameOver;
	
	public bool restart;
	
	/// <summary>
	/// Set after a paid resurrection in BuyReLiveIE.
	/// </summary>
	public bool reLive;
	
	/// <summary>
	/// One-shot signal from SpawnWaves. Update clears it and schedules GameToNext.
	/// </summary>
	public bool gameNextLevel;
	
	/// <summary>
	/// Score of the current run. highscore and highlevel mirror the best values kept in
	/// PlayerPrefs.
	/// </summary>
	public int score;
	
	public int highscore;
	
	public int highlevel;
	
	/// <summary>
	/// Gold and item stocks. The Add* methods refuse any change that would take one of them below
	/// zero.
	/// </summary>
	public int goldcoin;
	
	public int attack;
	
	public int attackFrozen;
	
	public int missile;
	
	public int bloodbottle;
	
	/// <summary>
	/// Chooses the per-level speed step in UpdateEnemyAtti: 0, 1 and 2 give 0.02, 0.03 and 0.04 per
	/// level. Any other value skips the speed assignment.
	/// </summary>
	public int gameDifficulty;
	
	public int gamePlayKinds = 5;//当前版本具有5种不同的游戏玩法
	
	public int curGamePlayKinds;
	
	public bool showingMessage;
	
	/// <summary>
	/// Enemy prefabs indexed by type. Levels 10 to 14 draw from the first three, so at least three
	/// are required; from level 15 on, any entry can be drawn.
	/// </summary>
	public GameObject[] enemies;
	
	/// <summary>
	/// Spawn area: x and y are half-extents for random enemy positions, and z is the fixed depth.
	/// Reward coins use y as a fixed height instead.
	/// </summary>
	public Vector3 spawnValues;
	
	public GameObject explosion;
	
	public GameObject playerExplosion;
	
	public GameObject SkillExplosion;
	
	public GameObject FrozenSkillExplosion;

	public GameObject FrozenExplosion;
	
	public Text levelsText;
	
	public Text wavesText;
	
	public Text scoreText;
	
	public Text highScoreText;
	
	public Text goldcoinText;
	
	public Text attackText;
	
	public Text attackFrozenText;

	public Text missileText;
	
	public Text bloodbottleText;
	
	public Text restartText;
	
	public Text gameOverText;
	
	public Text DialogTitle;
	
	public Text DialogContent;
	
	public Text SpeedX;
	
	public Text PauesText;
	
	public Text RestartText;
	
	public Text ReliveText;
	
	public Text NextText;
	
	public Button restartBtn;
	
	public Button nextLevelBtn;
	
	public Button reLiveBtn;
	
	public GameObject PauseBtn;
	
	public GameObject SkillBtn;

	public GameObject FrozenSkillBtn;
	
	public GameObject MissileBtn;
	
	public GameObject BloodBottleBtn;
	
	public GameObject StockOpenBtn;
	
	public GameObject PlayTip;
	
	public GameObject SetupBtn;
	
	public GameObject Setup_ResumeBtn;
	
	public GameObject Setup_RestartBtn;
	
	public GameObject Setup_HomeBtn;
	
	public GameObject Setup_OkBtn;
	
	public GameObject Store_CloseBtn;
	
	public GameObject Store_NewCloseBtn;
	
	public GameObject AudioListObj;
	
	public GameObject PlayerOprationObj;
	
	public GameObject goldCoinPrefab;
	
	public Image SkillImage;
	
	public Image FrozenSkillImage;
	
	public Image MissileImage;
	
	public Image BloodImage;
	
	public GameObject BloodUIFillArea;

	public Text GoldTotal;
	
	public Text BloodTotal;
	
	public Text AttackTotal;
	
	public Text AttackFrozenTotal;
	
	public Text MissileTotal;
	
	public Text FirstTechText1;
	
	public Text FirstTechText2;
	
	public Text StoreText1;
	
	public Text StoreText2;
	
	public Text StoreText3;
	
	public Text StoreText4;
	
	public Text StoreText5;
	
	public Text StoreText6;
	
	public Text PauseText1;
	
	public Text PauseText2;
	
	public Text PauseText3;
	
	public Text PauseText4;
	
	public Text PauseText5;
	
	public Text textMesh;
	
	/// <summary>
	/// UpdateEnemyAtti indexes this with Random.Range(0, 14), so the serialized array must hold at
	/// least 14 colors.
	/// </summary>
	public Color[] enemyColor = new Color[3];
	
	/// <summary>
	/// All prices are parsed in Start from the text of scene labels, so they match what the store
	/// shows.
	/// </summary>
	public int AttackBuyPrice;
	
	public int AttackFrozenBuyPrice;
	
	public int BloodBuyPrice;
	
	public int ReLiveBuyPrice;
	
	public int MissileBuyPrice;
	
	private PlayerHealth playerHealth;
	
	private GameObject playerHealthObject;
	
	private float _tempSize;
	
	/// <summary>
	/// Cooldown progress, from 1 (just used) down to 0 (ready). The value is copied into the
	/// matching image's fillAmount and drops by a fixed amount per frame, not per second.
	/// </summary>
	public float coolTime;
	
	public float coolTime_Blood;
	
	public float coolTime_Missile;
	
	public float coolTime_Frozen;
	
	/// <summary>
	/// Requests set by the Start*Fire and StartAddBlood buttons. The Check*Cold methods consume
	/// them during the next Update.
	/// </summary>
	public bool NowFire;
	
	public bool NowFireFrozen;
	
	public bool NowFireMissile;
	
	public bool NowAddBlood;
	
	public float coolTime_AddBloodRate;
	
	public GameObject MessagePanel;
	
	public GameObject DialogBoxPanel;
	
	public GameObject GameOverPanel;
	
	public GameObject PausePanel;
	
	public GameObject StorePanel;
	
	public GameObject FirstTechPanel;
	
	public GameObject FixedPanel;
	
	
	/// <summary>
	/// X scales compared by checkMaximum.
	/// </summary>
	private float _enemySize;
	
	private float _playerSize;
	
	/// <summary>
	/// False only until the first Start call on this component. Later calls from RestartGame skip
	/// the welcome screen.
	/// </summary>
	public bool firstRun;
	
	/// <summary>
	/// Mirrors Time.timeScale == 0 and is refreshed at the top of each Update. Cooldowns stop
	/// draining while it is true.
	/// </summary>
	public bool pauseing;
	
	/// <summary>
	/// Set back to true after each missile bolt's flight time.
	/// </summary>
	private bool isReady = true;
	
	public GameObject BoltPreb;
	
	public GameObject playerMissileSpawn;
	
	public GameObject MainGameCanvas;
	
	public GameObject WelcomeCanvas;
	
	public GameObject FirstTechCanvas;
	
	public GameObject StartGameButton;
	
	public GameObject QuitGameButton;
	
	public GameObject StartGameLogo;
	
	public GameObject MusicSlider;
	
	public GameObject EffectsSlider; 
	
	public GameObject AudioToggle; 
	
	public GameObject AutoAddBloodBottle;
	
	public GameObject MessageToggle;
	
	public GameObject MissileModeSwitch;
	
	public GameObject FlyModeSwitch;
	
	/// <summary>
	/// Fetched in Start and used by GetInterstital.
	/// </summary>
	private AdMobPlugin admob;
	
	// Use this for initialization
	void Start(){
		// Start runs when the scene loads and again from RestartGame. It reloads the saved run,
		// localizes labels, reads prices, hides overlays and re-enables controls. Then it either
		// plays the welcome sequence or goes straight to gotomain.
		admob = GetComponent<AdMobPlugin>();
		
		// Loaded before anything is displayed, so the Update* calls further down show the saved
		// values.
		getAllUserData();
		Debug.Log("当前语言系统："+Application.systemLanguage);
		// Only Simplified Chinese gets Chinese labels; every other system language falls back to
		// English.
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
			MissileModeSwitch.transform.FindChild("Label").GetComponent<Text>().text = "武器模式";
			FlyModeSwitch.transform.FindChild("Label").GetComponent<Text>().text = "飞行模式";
			
			StoreText1.GetComponent<Text>().text = "便利店";
			StoreText2.GetComponent<Text>().text = "资产:";
			StoreText3.GetComponent<Text>().text = "血瓶";
			StoreText4.GetComponent<Text>().text = "武器";
			StoreText5.GetComponent<Text>().text = "毁灭技能";
			StoreText6.GetComponent<Text>().text = "冻结技能";
			
			PauseText1.GetComponent<Text>().text = "打开/关闭游戏音效";
			PauseText2.GetComponent<Text>().text = "血量剩余30%自动补充血瓶";
			PauseText3.GetComponent<Text>().text = "音乐音量";
			PauseText4.GetComponent<Text>().text = "音效音量";
			PauseText5.GetComponent<Text>().text = "打开/关闭系统提示信息";
			
			FirstTechText1.GetComponent<Text>().text = "轻触屏幕引导星体飞行    吞噬敌对星体使自己更强   获取技能和武器有力打击敌人";
			
			RestartText.GetComponent<Text>().text = "重新来过";
			ReliveText.GetComponent<Text>().text = "原地复活";
			NextText.GetComponent<Text>().text = "下一关卡";
		}else{
			MissileModeSwitch.transform.FindChild("Label").GetComponent<Text>().text = "Weapon";
			FlyModeSwitch.transform.FindChild("Label").GetComponent<Text>().text = "Flight";
			
			StoreText1.GetComponent<Text>().text = "Store";
			StoreText2.GetComponent<Text>().text = "Assets:";
			StoreText3.GetComponent<Text>().text = "Blood";
			StoreText4.GetComponent<Text>().text = "Weapons";
			StoreText5.GetComponent<Text>().text = "Destroy";
			StoreText6.GetComponent<Text>().text = "Frozen";
			
			PauseText1.GetComponent<Text>().text = "Open/close the audio";
			PauseText2.GetComponent<Text>().text = "Less than 30% HP to blood";
			PauseText3.GetComponent<Text>().text = "Music";
			PauseText4.GetComponent<Text>().text = "Sound";
			PauseText5.GetComponent<Text>().text = "Open/Close the system information";
			
			FirstTechText1.GetComponent<Text>().text = "The touch screen to guide star flight.  Devour planet make yourself stronger.  skills and weapons is Very useful.";
			
			RestartText.GetComponent<Text>().text = "Restart";
			ReliveText.GetComponent<Text>().text = "Relive";
			NextText.GetComponent<Text>().text = "Next";
		}
		
		//设置购买价格
		BloodBuyPrice = int.Parse(GameObject.Find("BloodBuyPrice").GetComponent<Text>().text);
		// int.Parse throws on label text that is not a whole number, which would abort the rest of
		// Start. For example, a label reading "10" makes AttackBuyPrice 10.
		AttackBuyPrice = int.Parse(GameObject.Find("AttackBuyPrice").GetComponent<Text>().text);
		AttackFrozenBuyPrice = int.Parse(GameObject.Find("FrozenAttackBuyPrice").GetComponent<Text>().text);
		MissileBuyPrice = int.Parse(GameObject.Find("MissileBuyPrice").GetComponent<Text>().text);
		ReLiveBuyPrice = int.Parse(GameObject.Find("ReLiveBuyPrice").GetComponent<Text>().text);
		
		// Clears leftover fire requests and cooldowns, so a press from the previous run cannot
		// fire in the new one.
		NowFire = false;
		NowFireMissile = false;
		NowAddBlood = false;
		coolTime = 0;
		coolTime_Blood = 0;
		coolTime_AddBloodRate = 0;
		coolTime_Missile = 0;
		
		// Find the 'Player Health' object and get the 'Player Health' component.
		playerHealthObject = GameObject.FindGameObjectWithTag("Player");

        // The player is found by its "Player" tag. Code after this block uses playerHealthObject
        // without a check, so that tag must be present in the scene.
        if (playerHealthObject != null)
        {
            playerHealth = playerHealthObject.GetComponent<PlayerHealth>();
        }

        if (playerHealth == null)
        {
            Debug.Log("Cannot find 'PlayerHealth' script");
        }

        // Every entry into play resets the player to scale 1.5 through PlayerController.
        playerHealthObject.GetComponent<PlayerController>().CheckAndSetupPlayerSize(1.5f);
		// Panels are hidden with CanvasGroup alpha and raycast blocking instead of SetActive. They
		// therefore stay active, and objects looked up by name or tag, such as the message texts
		// and the GameOverParticles object, remain reachable.
		PausePanel.GetComponent<CanvasGroup>().alpha = 0;
		PausePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		GameOverPanel.GetComponent<CanvasGroup>().alpha = 0;
		GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		DialogBoxPanel.GetComponent<CanvasGroup>().alpha = 0;
		DialogBoxPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

		// Restores the controls that GameOver and GameToNext disable.
		GameObject.Find("2XSlider").GetComponent<Slider>().enabled = true;
		PauseBtn.GetComponent<Button>().enabled = true;
		SkillBtn.GetComponent<Button>().enabled = true;
		FrozenSkillBtn.GetComponent<Button>().enabled = true;
		MissileBtn.GetComponent<Button>().enabled = true;
		StockOpenBtn.GetComponent<Button>().enabled = true;
		BloodBottleBtn.GetComponent<Button>().enabled = true;

		gameOver = false;

		restart = false;

		gameNextLevel = false;

		restartText.text = string.Empty;

		gameOverText.text = string.Empty;
		PlayTip.SetActive(false);
		SetupBtn.SetActive(false);

		Setup_OkBtn.gameObject.SetActive(false);
		Store_NewCloseBtn.gameObject.SetActive(false);

		BloodUIFillArea.SetActive(true);

		curGamePlayKinds = 0;

		// Wait values for the first wave of a fresh start.
		spawnWait = 2.0f;

		startWait = 3.0f;

		waveWait = 3.0f;

		UpdateWavesCount();
		UpdateLevelNumber();
		UpdateScore();
		UpdateGoldCoin();
		UpdateBloodBottle(false);
		UpdateAttack();
		UpdateFrozenAttack();
		UpdateMissile();

		// Loads the settings into the toggles and sliders, then writes them straight back. Missing
		// keys are thereby stored with their defaults: all toggles on and both volumes at 1.
		GetSetupData();
		SaveSetupData();
		
		// firstRun lives on the component across RestartGame's call to Start, so only the first
		// load shows the welcome screen.
		if(!firstRun){
			firstRun = true;
			
			WelcomeGame();
		}else{
			ResetPlayerPosition();
			
			gotomain();
		}
	}

	/// <summary>
	/// Runs before every wave, so the enemy count is rerolled per wave and not per level.
	/// </summary>
	void SetEnemyParameter()
	{
        spawnWait = 1.5f;

        waveWait = 3.0f;

        // Integer Random.Range excludes its upper bound. Levels 1–3 get 1 to 3 enemies, 4–10 get 2
        // to 6, 11–20 get 4 to 8, 21–30 get 6 to 10, 31–40 get 8 to 15, 41–50 get 10 to 20, and
        // above 50 get 12 to 25. A level below 1 keeps the previous count.
        if (currentLevel >= 1 && currentLevel <= 3)
        {
            enemyCount = Random.Range(1, 4);
        }
        else if (currentLevel > 3 && currentLevel <= 10)
        {
            enemyCount = Random.Range(2, 7);
        }
        else if (currentLevel > 10 && currentLevel <= 20)
        {
            enemyCount = Random.Range(4, 9);
        }
        else if (currentLevel > 20 && currentLevel <= 30)
        {
            enemyCount = Random.Range(6, 11);
        }
        else if (currentLevel > 30 && currentLevel <= 40)
        {
            enemyCount = Random.Range(8, 16);
        }
        else if (currentLevel > 40 && currentLevel <= 50)
        {
            enemyCount = Random.Range(10, 21);
        }
        else if (currentLevel > 50)
        {
            enemyCount = Random.Range(12, 26);
        }
    }
    
    //游戏开始界面操作组
    
    void WelcomeGame(){
    	// Shows the welcome canvas over the hidden game canvas and turns off the Boundary1
    	// collider; StartGames turns it back on through startBoundActive.
    	MainGameCanvas.GetComponent<CanvasGroup>().alpha = 0;
		MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
		
		WelcomeCanvas.GetComponent<CanvasGroup>().alpha = 1;
		WelcomeCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
		
		GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled = false;
		
		// The logo falls in from y 100 after 0.8 s with a bounce. Its string callback
		// startShowWelcomeBtn continues the chain, and iTween resolves it by method name, so
		// renaming that method breaks the sequence.
		iTween.MoveFrom(StartGameLogo.gameObject,iTween.Hash("y",100,"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.none,"time",.5f,"onstart","PlaySoundLogo","onstarttarget",AudioListObj.gameObject,"oncomplete","startShowWelcomeBtn","oncompletetarget",gameObject,"delay",0.8f));
    }
    
	/// <summary>
	/// Last step of the welcome chain, reached from the scale-in completion of both the start and
	/// the quit button. It starts the button particles, pulses the start button up to 1.1 scale and
	/// back, and reveals the tip and setup buttons.
	/// </summary>
	void openWelcomeParticles(){
    	StartGameButton.GetComponentInChildren<ParticleSystem>().enableEmission = true;
    	QuitGameButton.GetComponentInChildren<ParticleSystem>().enableEmission = true;
    	
    	iTween.ScaleTo(StartGameButton.gameObject,iTween.Hash("scale",new Vector3(1.1f,1.1f,1.1f),"easetype",iTween.EaseType.easeInOutSine,"looptype",iTween.LoopType.pingPong,"time",.8f));
    	
    	PlayTip.SetActive(true);
    	SetupBtn.SetActive(true);
    }
    
    void startShowWelcomeBtn(){
    	if(PlayerPrefs.GetInt("removead",0) != 1){
		   // The target heights match ResetPlayerPosition: -7.5 normally and -9.5 when the
		   // removead pref is 1.
		   iTween.MoveTo(playerHealthObject,iTween.Hash("y",-7.5f,"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.none,"time",.8f,"delay",0.5f,"onstart","PlaySoundFly","onstarttarget",AudioListObj.gameObject)); 
	    }else{
	    	iTween.MoveTo(playerHealthObject,iTween.Hash("y",-9.5f,"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.none,"time",.8f,"delay",0.5f,"onstart","PlaySoundFly","onstarttarget",AudioListObj.gameObject)); 
	    }
	    
	    // Both buttons grow in from five times their size, each playing a sound as it starts.
	    iTween.ScaleFrom(StartGameButton.gameObject,iTween.Hash("scale",new Vector3(5f,5f,5f),"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.none,"time",.4f,"onstart","PlaySoundCartoon","onstarttarget",AudioListObj.gameObject,"oncomplete","openWelcomeParticles","oncompletetarget",gameObject));
	    
	    StartGameButton.SetActive(true);
	    
	    iTween.ScaleFrom(QuitGameButton.gameObject,iTween.Hash("scale",new Vector3(5f,5f,5f),"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.none,"time",.4f,"onstart","PlaySoundCartoon","onstarttarget",AudioListObj.gameObject,"oncomplete","openWelcomeParticles","oncompletetarget",gameObject));
	    
	    QuitGameButton.SetActive(true);
    }
    
    public void StartGames(){
    	//防止复位时不足两次相减而偏离目标
		ResetPlayerPosition();
		
    	PlayTip.SetActive(false);
		SetupBtn.SetActive(false);
		
		Setup_OkBtn.gameObject.SetActive(false);
		Store_NewCloseBtn.gameObject.SetActive(false);
		
    	AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
    	
    	//防止再次玩的时候，碰撞体没有开启
    	startBoundActive();
    	
    	// The logo leaves upward and both buttons leave downward over 0.5 s. Only the quit
    	// button's tween carries the oncomplete, so gotomain runs once.
    	iTween.MoveTo(StartGameLogo.gameObject,iTween.Hash("y",100,"easetype",iTween.EaseType.easeInBack,"looptype",iTween.LoopType.none,"time",.5f));
    	
    	StartGameButton.GetComponentInChildren<ParticleSystem>().enableEmission = false;
    	iTween.MoveTo(StartGameButton.gameObject,iTween.Hash("y",-100,"easetype",iTween.EaseType.easeInBack,"looptype",iTween.LoopType.none,"time",.5f));
    	
    	QuitGameButton.GetComponentInChildren<ParticleSystem>().enableEmission = false;
    	iTween.MoveTo(QuitGameButton.gameObject,iTween.Hash("y",-100,"easetype",iTween.EaseType.easeInBack,"looptype",iTween.LoopType.none,"time",.5f,"oncomplete","gotomain","oncompletetarget",gameObject));
    }
    
	IEnumerator DoingTech(){
		// Fades the tutorial panel by 0.06 every 0.3 s until alpha reaches 0.3 or less. From 1.0
		// it is 0.34 after 11 steps and 0.28 after 12, so the fade takes about 3.6 s before the
		// InGame countdown begins.
		float tempalpha = 1.0f;
		
		while(tempalpha>.3f){
			yield return new WaitForSeconds(0.3f);
			
			tempalpha = tempalpha - 0.06f;
			FirstTechPanel.GetComponent<CanvasGroup>().alpha = tempalpha;
		}
		
		StartCoroutine(InGame());
	}
    
	IEnumerator InGame(){
		FirstTechText1.text = string.Empty;
		
		((Text)FirstTechText2.GetComponent<Text>()).enabled = true;
		
		// Mathf.Abs(i-3) for i = 0, 1, 2 shows 3, 2, 1, one number per second.
		for(var i = 0;i<3;i++){
			FirstTechText2.text = Mathf.Abs(i-3).ToString();
			
			iTween.ShakeScale(FirstTechText2.gameObject,new Vector3(1f,1f,1f),0.5f);
			
			yield return new WaitForSeconds(1);
		}
		
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
			FirstTechText2.text = "准备战斗";
		}else{
			FirstTechText2.text = "Ready to fight";
		}
		
		iTween.ShakeScale(FirstTechText2.gameObject,new Vector3(1f,1f,1f),0.5f);
		
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundDrop();
		
		yield return new WaitForSeconds(1);
		
		// Swaps the tutorial canvas for the game canvas, then calls gotomain again. firstplay was
		// already set to 1, so this second call takes the normal branch.
		FirstTechCanvas.GetComponent<CanvasGroup>().alpha = 0;
		FirstTechCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
		
		MainGameCanvas.GetComponent<CanvasGroup>().alpha = 1;
		MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;

		FixedPanel.GetComponent<CanvasGroup>().alpha = 1;
		FixedPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		
		
		gotomain();
	}
	
	public void showhelp(){
    	AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
    	
    	// Resetting firstplay to 0 makes the next gotomain replay the tutorial.
    	PlayerPrefs.SetInt("firstplay",0);
    	
    	PlayTip.SetActive(false);
		SetupBtn.SetActive(false);
		
    	StartGames();
    }
    
	void gotomain(){
		ResetPlayerPosition();
		
		// firstplay defaults to 0, so a new install sees the tutorial. Setting it to 1 before the
		// tutorial starts keeps InGame's own gotomain call from looping back here.
		if(PlayerPrefs.GetInt("firstplay",0) == 0){
			PlayerPrefs.SetInt("firstplay",1);
			
			FirstTechCanvas.GetComponent<CanvasGroup>().alpha = 1;
			FirstTechCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			StartCoroutine(DoingTech());
		}else{		
			PlayTip.SetActive(false);
			SetupBtn.SetActive(false);
			
			MainGameCanvas.GetComponent<CanvasGroup>().alpha = 1;
			MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			FixedPanel.GetComponent<CanvasGroup>().alpha = 1;
			FixedPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			// Only an untouched run spawns waves directly: level 1, wave 1, zero score, and no
			// bottles, attack or frozen charges. Gold and missiles are not checked.
			if(currentLevel == 1 && currentWave == 1 && score == 0 && bloodbottle == 0 && attack == 0 && attackFrozen == 0){
				StartCoroutine(ShowMessageInfo("游戏开始","准备好面对超难对付的敌人吧！",string.Empty,"Game Start","Ready to deal with difficult enemies！",string.Empty,.5f,1f,1));
				StartCoroutine(SpawnWaves());
			}else{
				// A saved run in progress resumes through the game-over screen. GameOver saves,
				// stops coroutines and raises gameOver, so Update lays out the panel. The welcome
				// message starts after GameOver, so that call's StopAllCoroutines cannot cancel
				// it.
				GameOver();
				StartCoroutine(ShowMessageInfo("欢迎回来","还等什么？继续战斗吧！",string.Empty,"Welcome back","To continue the fight!",string.Empty,.5f,1f,1));
				
				// Replaces the "Game Over" text that GameOver has just written.
				if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
					gameOverText.text = "继续游戏";
				}else{
					gameOverText.text = "Continues";
				}
			}
		}
    }
    
    public void testMessageInfo(){
    	// Shows a sample message through the variant that ignores the message toggle.
    	StartCoroutine(ShowMessageInfoIgnoreTimeScale("游戏开始","准备好面对超难对付的敌人吧！",string.Empty,"Game Start","Ready to deal with difficult enemies！",string.Empty,.5f,2f,1));
    }
	
	void checkMaximum(){
		// Compares the player's x scale with that of each Enemy-tagged object. isCanEat is
		// reassigned on every pass, so the logged value reflects the last enemy in the array, and
		// it is false when there are none.
		_playerSize = playerHealthObject.GetComponent<Transform>().localScale.x;
		
		GameObject[] enemys;
		var isCanEat = false;
		
		
		enemys = GameObject.FindGameObjectsWithTag("Enemy");
		
		foreach(GameObject enemy in enemys){
			if(enemy != null){
				_enemySize = enemy.GetComponent<Transform>().localScale.x;
				if(_enemySize >= _playerSize){
					isCanEat = false;
				}else{
					isCanEat = true;
				}
			}
		}
		
		Debug.Log(isCanEat);
	}
	
	void Update(){
		// A timeScale of exactly 0 counts as paused; all cooldown drains check this flag.
		if(Time.timeScale == 0){
			pauseing = true;
		}else{
			pauseing = false;
		}
		
		// Any left click or tap hides the message panel at once, whatever its tween is doing.
		if(Input.GetMouseButtonDown(0)){
			MessagePanel.GetComponent<CanvasGroup>().alpha = 0;
		 	MessagePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		
		
		// Flags are handled one per frame and cleared before acting, so each panel opens once. A
		// game over uses layout 2 of ShowGameOverBtn: relive shown, next level pushed aside.
		if(gameOver){
			gameOver = false;
			
			StartCoroutine(ShowGameOverBtn(0.5f,2));
		}else if(gameNextLevel){
			gameNextLevel = false;

			// Invoke delays run on scaled time, so this wait also stops while paused.
			Invoke("GameToNext", 0.5f);

		}else if(!gameOver){
			// A cooldown only drains while its stock is above zero. After the last charge is used,
			// coolTime stays at 1 and the image stays visible until stock is added again.
			if(attack>0){
				CheckSkillCold();
			}

			if(attackFrozen>0){
				CheckSkillFrozenCold();
			}

			if(missile>0){
				CheckMissileCold();
			}

			if(bloodbottle>0){
				CheckBloodCold();
			}
			
			// Checked on every frame of play whatever the bottle count; AddBloodBottle itself
			// refuses when no bottles remain.
			CheckAutoAddBloodBattle();

			// Store totals are rewritten every frame.
			UpdateStockInfo();
		}
	}

    /// <summary>
    /// Drops gold coins after a level is cleared, called from GameToNext.
    /// </summary>
    void PassRandomRewards()
    {
        var temprandomBonus = 3;//通过后随机奖励的金砖个数
        // Levels 1–5 get 3 or 4 coins. Levels 6–20 use Random.Range(3, level): level 10 gives 3 to
        // 9 and level 6 gives 3 to 5. Above 20, the count is 5 to 19. A level below 1 keeps the
        // default of 3.
        if (currentLevel >= 1 && currentLevel <= 5)
        {
            temprandomBonus = Random.Range(3, 5);
        }
        else if (currentLevel > 5 && currentLevel <= 20)
        {
            temprandomBonus = Random.Range(3, currentLevel);
        }
        else if (currentLevel > 20)
        {
            temprandomBonus = Random.Range(5, 20);
        }

        for (var i = 0; i < temprandomBonus; i++)
        {
            // Each coin appears at a random x across the spawn width, at the spawn y height and
            // depth.
            Instantiate(goldCoinPrefab, new Vector3(Random.Range(-spawnValues.x, spawnValues.x), spawnValues.y, spawnValues.z), Quaternion.identity);
        }
    }

    void UpdateStockInfo()
    {
        GoldTotal.text = string.Empty + goldcoin;
        AttackTotal.text = string.Empty + attack;
        AttackFrozenTotal.text = string.Empty + attackFrozen;
        BloodTotal.text = string.Empty + bloodbottle;
        MissileTotal.text = string.Empty + missile;
    }

    /// <summary>
    /// Drives one level. Each pass of the loop either spawns the current wave or, once that wave
    /// has been spawned, polls until the field is empty and then advances currentWave.
    /// </summary>
    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        // tempWave remembers the last wave spawned and starts at 0, so the first pass always
        // spawns. With totalWaves 3, waves 1 to 3 each spawn and clear, currentWave reaches 4,
        // gameNextLevel is raised and the loop ends.
        var tempWave = 0;
        while (currentWave <= totalWaves)
        {

            SetEnemyParameter();
            UpdateWavesCount();
            if (tempWave < currentWave)
            {
                // loadTips must hold at least 51 entries. Chinese tips are drawn from indices 0–24
                // and English ones from 26–50.
                StartCoroutine(ShowMessageInfo("第" + currentWave + "波进攻", "敌人发动进攻啦，准备战斗吧！", loadTips[Random.Range(0, 25)].ToString(), "Wave: " + currentWave, "Attack the enemy, ready to fight！", loadTips[Random.Range(26, 51)].ToString(), .5f, 1.5f, 0));
                yield return new WaitForSeconds(waveWait);
                tempWave = currentWave;
                for (var i = 0; i < enemyCount; i++)
                {
                    var tempenemyType = 0;
                    // Float Random.Range includes both bounds.
                    enemyBaseSpeed = Random.Range(0.5f, 1);


                    // Levels below 5 always use type 0. Levels 5–9 pick 0 or 1, 10–14 pick 0 to 2,
                    // and 15 upward can pick any prefab.
                    if (currentLevel >= 5 && currentLevel < 10)
                    {
                        tempenemyType = Random.Range(0, 2);
                    }
                    else if (currentLevel >= 10 && currentLevel < 15)
                    {
                        tempenemyType = Random.Range(0, 3);
                    }
                    else if (currentLevel >= 15)
                    {
                        tempenemyType = Random.Range(0, enemies.Length);
                    }
                    Debug.Log("怪物类型：" + tempenemyType);
                    var hazard = enemies[tempenemyType];
                    Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), Random.Range(-spawnValues.y, spawnValues.y), spawnValues.z);
                    Quaternion spawnRotation = Quaternion.identity;
                    GameObject go = Instantiate(hazard, spawnPosition, spawnRotation) as GameObject;

                    UpdateEnemyAtti(go, tempenemyType);

                    yield return new WaitForSeconds(spawnWait);
                    // Checked after every spawn delay, so a game over stops spawning mid-wave.
                    if (gameOver)
                    {
                        restart = true;
                        break;
                    }
                }
            }
            else if (tempWave == currentWave)
            {
                yield return new WaitForSeconds(waveWait);
                // Each poll waits waveWait first, so a cleared wave advances up to 3 s after its
                // last enemy is gone. Any Enemy-tagged object holds the wave open.
                _checkEnemy = GameObject.FindGameObjectsWithTag("Enemy");
                if (_checkEnemy.Length == 0)
                {
                    currentWave++;
                }
            }

            if (gameOver)
            {
                restart = true;

                break;
            }

            // Only a flag is raised here. The loop then exits, and Update turns the flag into
            // GameToNext half a second later.
            if (currentWave > totalWaves)
            {

                gameNextLevel = true;

            }


        }
        // Keeps the counter within range for the display and the save; for example, 4 of 3 becomes
        // 3.
        if (currentWave > totalWaves)
        {
            currentWave = totalWaves;
        }
    }

	public void GameToNext(){
		// Saves progress first, then shows the level-cleared layout (next shown, relive hidden)
		// and drops reward coins. In-game buttons and Boundary1 stay disabled until StartNextLevel
		// restores them.
		saveAllUserData();
		
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
			gameOverText.text = "准备进行下一关卡";
		}else{
			gameOverText.text = "Next Level";
		}
		
		StartCoroutine(ShowGameOverBtn(.5f,1));
		
		PassRandomRewards();
		
		PauseBtn.GetComponent<Button>().enabled = false;
		SkillBtn.GetComponent<Button>().enabled = false;
		FrozenSkillBtn.GetComponent<Button>().enabled = false;
		MissileBtn.GetComponent<Button>().enabled = false;
		StockOpenBtn.GetComponent<Button>().enabled = false;
		BloodBottleBtn.GetComponent<Button>().enabled = false;

        GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled = false;
	}

    public void AddScore(int newScoreValue)
    {
        // UpdateScore also redraws the best-score line, which only changes after saveAllUserData
        // raises highscore.
        score += newScoreValue;
        UpdateScore();
    }

    public void AddGoldCoin(int newCoinValue)
    {
        // A change that would go negative is ignored, not clamped: with 3 gold, AddGoldCoin(-5)
        // leaves 3. The stock methods below follow the same rule.
        if (goldcoin + newCoinValue >= 0)
        {
            goldcoin += newCoinValue;
            UpdateGoldCoin();
        }
    }

    public void AddAttack(int newAttackValue)
    {
        if (attack + newAttackValue >= 0)
        {
            attack += newAttackValue;
            UpdateAttack();
        }
    }

    public void AddAttackFrozen(int newAttackFrozenValue)
    {
        if (attackFrozen + newAttackFrozenValue >= 0)
        {
            attackFrozen += newAttackFrozenValue;
            UpdateFrozenAttack();
        }
    }

    public void AddMissile(int newMissileValue)
    {
        if (missile + newMissileValue >= 0)
        {
            missile += newMissileValue;
            UpdateMissile();
        }
    }

    /// <summary>
    /// Called with -1 to drink a bottle. Any accepted change, even a gain, restarts the blood
    /// cooldown at 1 and rebuilds the health bar through IniBloodBar(true).
    /// </summary>
    public void AddBloodBottle(int newCoinValue)
    {
        if (bloodbottle + newCoinValue >= 0)
        {
            bloodbottle += newCoinValue;
            BloodImage.GetComponent<Image>().enabled = true;
            BloodImage.GetComponent<Image>().fillAmount = 1;
            coolTime_Blood = 1;
            UpdateBloodBottle(true);
        }
    }

    /// <summary>
    /// Changes the bottle count and its label only, with no cooldown and no health-bar call, unlike
    /// AddBloodBottle.
    /// </summary>
    public void GetBloodBottleProduce(int newCoinValue)
    {
        if (bloodbottle + newCoinValue >= 0)
        {
            bloodbottle += newCoinValue;

            bloodbottleText.text = string.Empty + bloodbottle;
        }
    }

    public void UpdateEnemyAtti(GameObject go, int enemyType)
    {

        // Renames the clone and sets its level, hp, damage and range all to currentLevel.
        go.name = "enemys";

        go.GetComponent<EnemyAttribute>().enemy_level = currentLevel;

        go.GetComponent<EnemyAttribute>().enemy_hp = currentLevel;

        go.GetComponent<EnemyAttribute>().enemy_damage = currentLevel;

        go.GetComponent<EnemyAttribute>().enemy_range = currentLevel;

        go.GetComponent<EnemyHealth>().enemy_type = enemyType;

        // Speeds are negative. SetRigidbodyWakeUp applies them as Vector3.up times the speed,
        // which moves enemies toward negative y. For example, a base of 0.75 at level 10 on
        // difficulty 1 gives -(0.75 + 0.3) = -1.05.
        if (gameDifficulty == 0)
        {
            go.GetComponent<EnemyAttribute>().enemy_speed = -(enemyBaseSpeed + currentLevel * .02f);
        }
        else if (gameDifficulty == 1)
        {
            go.GetComponent<EnemyAttribute>().enemy_speed = -(enemyBaseSpeed + currentLevel * .03f);
        }
        else if (gameDifficulty == 2)
        {
            go.GetComponent<EnemyAttribute>().enemy_speed = -(enemyBaseSpeed + currentLevel * .04f);
        }



        //基准 ：0.5 -- 1.3f，以此为基础 并以当前level+X，X越大相差越大，并增加强度
        var tempStart = 0.5f + currentLevel * 0.005f;
        // Size range grows 0.005 per level: level 60 gives 0.8 to 1.6. The lower bound stops at
        // 1.0 after level 100 and the upper at 2.0 after level 140.
        var tempEnd = 1.3f + currentLevel * 0.005f;
        //需要设置最大大小
        if (tempStart > 1.0f)
        {
            tempStart = 1.0f;
        }
        if (tempEnd > 2.0f)
        {
            tempEnd = 2.0f;
        }
        _tempSize = Random.Range(tempStart, tempEnd);
        // GetComponentInChildren checks the object itself first, so this returns and scales the
        // clone's own root Transform.
        go.GetComponentInChildren<Transform>().localScale = new Vector3(_tempSize, _tempSize, _tempSize);

        go.GetComponentInChildren<MeshRenderer>().material.color = enemyColor[Random.Range(0, 14)];
    }
    void UpdateLevelNumber()
    {
        levelsText.text = "LEVEL : " + currentLevel;
    }

    void UpdateWavesCount()
    {
        wavesText.text = currentWave + " / " + totalWaves;
    }

    void UpdateScore()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            scoreText.text = "得分 : " + score.ToString();
            highScoreText.text = "关卡纪录:" + highlevel + "   得分纪录:" + highscore;
        }
        else
        {
            scoreText.text = "SCORE : " + score.ToString();
            highScoreText.text = "High Level:" + highlevel + " High Score:" + highscore;
        }
    }

    //更新道具数据
    void UpdateGoldCoin()
    {
        goldcoinText.text = string.Empty + goldcoin;
    }

    void UpdateAttack()
    {
        attackText.text = string.Empty + attack;
    }

    void UpdateFrozenAttack()
    {
        attackFrozenText.text = string.Empty + attackFrozen;
    }

    void UpdateMissile()
    {
        missileText.text = string.Empty + missile;
    }

    void UpdateBloodBottle(bool ifauto)
    {
        // Requires playerHealth to have been found in Start; ifauto goes straight to IniBloodBar.
        bloodbottleText.text = string.Empty + bloodbottle;
        // 把数据传递到血瓶数
        playerHealth.IniBloodBar(ifauto);
    }

    /// <summary>
    /// Ends a run or pauses a resumed one on the game-over screen. Both this method and Update's
    /// handling of gameOver open the panel.
    /// </summary>
    public void GameOver()
    {
        // 当屏幕显示“重新开始”和“返回主菜单”按钮时，玩家碰撞盒不起作用
        playerHealthObject.GetComponent<BoxCollider>().enabled = false;

        // Ends SpawnWaves, messages, the freeze countdown and any pending boundary re-enable on
        // this component. Invoke calls such as SetRigidbodyWakeUp are not coroutines, so they
        // still fire.
        StopAllCoroutines();
        //显示玩家爆炸效果
        PlayerDead();

        //保存数据
        saveAllUserData();

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            gameOverText.text = "游戏结束";
        }
        else
        {
            gameOverText.text = "Game Over";
        }

        // Update sees this next frame and animates the panel with layout 2.
        gameOver = true;
        gameNextLevel = false;
        
        //防止玩家出现在UI区域内，导致再次点击直接跳转
        ResetPlayerPosition();

        //障碍物游戏对象 ：手机屏幕边界碰撞体
        GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled = false;

        //暂停血条
        GameObject.Find("2XSlider").GetComponent<Slider>().enabled = false;
        //显示游戏结束按钮
        GameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
        GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		
        PauseBtn.GetComponent<Button>().enabled = false;
        SkillBtn.GetComponent<Button>().enabled = false;
        FrozenSkillBtn.GetComponent<Button>().enabled = false;
        MissileBtn.GetComponent<Button>().enabled = false;
        StockOpenBtn.GetComponent<Button>().enabled = false;
        BloodBottleBtn.GetComponent<Button>().enabled = false;
    }

    public void StartNextLevel()
    {
        // Cancels the button animation from GameToNext and anything else still running before the
        // new level starts.
        StopAllCoroutines();
		
		GetInterstital();
		
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();

        gameNextLevel = false;

        gameOver = false;
        coolTime_Blood = 0;
        coolTime = 0;
        coolTime_Missile = 0;

        GameOverPanel.GetComponent<CanvasGroup>().alpha = 0;
        GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        ShowOrCloseParticles(false);


        PauseBtn.GetComponent<Button>().enabled = true;
        SkillBtn.GetComponent<Button>().enabled = true;
        FrozenSkillBtn.GetComponent<Button>().enabled = true;
        MissileBtn.GetComponent<Button>().enabled = true;
        StockOpenBtn.GetComponent<Button>().enabled = true;
        BloodBottleBtn.GetComponent<Button>().enabled = true;

        // The wave table below applies to the level being entered.
        currentLevel++;

        currentWave = 1;

        //设置波浪总数
        if (currentLevel > 0 && currentLevel < 5)
        {
            totalWavesLow = 3;
            totalWavesUpper = 3;
        }
        else if (currentLevel >= 5 && currentLevel < 20)
        {
            totalWavesLow = 3;
            totalWavesUpper = 5;
        }
        else if (currentLevel >= 20 && currentLevel < 35)
        {
            totalWavesLow = 5;
            totalWavesUpper = 8;
        }
        else if (currentLevel >= 35 && currentLevel < 50)
        {
            totalWavesLow = 6;
            totalWavesUpper = 10;
        }
        else if (currentLevel >= 50)
        {
            totalWavesLow = 6;
            totalWavesUpper = 15;
        }

        // Integer Random.Range excludes its upper bound and returns the lower one when both are
        // equal. Levels 2–4 therefore always get 3 waves, 5–19 get 3 or 4, 20–34 get 5 to 7, 35–49
        // get 6 to 9, and 50 upward get 6 to 14.
        totalWaves = Random.Range(totalWavesLow, totalWavesUpper);


        //重置玩家位置
        ResetPlayerPosition();

        UpdateWavesCount();
        UpdateLevelNumber();

        playerHealth.IniBloodBar(false);
        //清空通过文字
        gameOverText.text = string.Empty;
        
        // Levels 5, 10 and 15 announce the enemy types that SpawnWaves starts using at exactly
        // those levels.
        if(currentLevel ==5){
	    		StartCoroutine(ShowMessageInfo("发现新星体！","追踪者，能探测敌对势力并进行主动追踪的星体！",loadTips[Random.Range(0,25)].ToString(),"A New Planet！","Tracer，Can detect and active tracking planets！",loadTips[Random.Range(26,51)].ToString(),.5f,3f,0));
	    	}else if(currentLevel == 10){
	    		StartCoroutine(ShowMessageInfo("发现新星体！","守护者，能释放出具有一定攻击力陨石！",loadTips[Random.Range(0,25)].ToString(),"A New Planet！","Watchmen，Can release attack meteorite！",loadTips[Random.Range(26,51)].ToString(),.5f,3f,0));
	    	}else if(currentLevel == 15){
	    		StartCoroutine(ShowMessageInfo("发现新星体！","猎杀者，能探测敌对势力并进行主动攻击的星体！",loadTips[Random.Range(0,25)].ToString(),"A New Planet！","Hunters，Can detect,tracking and release meteorite！",loadTips[Random.Range(26,51)].ToString(),.5f,3f,0));
	    	}else{
	    		StartCoroutine(ShowMessageInfo("进入第"+currentLevel+"关","恭喜过关，开始新的战斗吧！",loadTips[Random.Range(0,25)].ToString(),"Level:"+currentLevel,"Start a new exploration！",loadTips[Random.Range(26,51)].ToString(),.5f,2f,0));
	    	}
        //开始下一关卡
        StartCoroutine(SpawnWaves());
        // GameToNext had disabled the boundary.
        startBoundActive();

        //保存数据
        saveAllUserData();
    }
    
    public void ReLiveLevel(){
		// The purchase runs in a coroutine that waits one frame first.
		StartCoroutine(BuyReLiveIE());
    }
    
    IEnumerator BuyReLiveIE(){
		// Yielding a plain value waits one frame.
		yield return 0;
		
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
		GetInterstital();
		
		// Costs ReLiveBuyPrice gold. On success the player comes back in place: panels are hidden,
		// Boundary1 and 2XSlider are re-enabled, and remaining enemies are removed with no score
		// or reward. The health bar is also reset and SpawnWaves restarts on the same wave.
		if (goldcoin >= ReLiveBuyPrice)
        {
        	goldcoin = goldcoin - ReLiveBuyPrice;
        	
        	UpdateGoldCoin();
        	UpdateAttack();
        	UpdateFrozenAttack();
        	UpdateMissile();
        	UpdateStockInfo();

            //复活后不生成下一关卡了
            reLive = true;
            GameOverPanel.GetComponent<CanvasGroup>().alpha = 0;
            GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            DialogBoxPanel.GetComponent<CanvasGroup>().alpha = 0;
            DialogBoxPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled = true;
            GameObject.Find("2XSlider").GetComponent<Slider>().enabled = true;
            ShowOrCloseParticles(false);

            playerHealthObject.gameObject.SetActive(true);

            playerHealth.IniBloodBar(false);
            BloodUIFillArea.SetActive(true);
            DirectClearAllEnemySkill();
            ResetPlayerPosition();

            gameOverText.text = string.Empty;
            //走到这儿，说明等级不会超过totalWaves了
            if (currentWave > totalWaves)
            {
                currentWave = totalWaves;
            }
            coolTime_Blood = 0;
            coolTime = 0;
            coolTime_Missile = 0;

            gameOver = false;
            gameNextLevel = false;

            PauseBtn.GetComponent<Button>().enabled = true;
            SkillBtn.GetComponent<Button>().enabled = true;
            FrozenSkillBtn.GetComponent<Button>().enabled = true;
            MissileBtn.GetComponent<Button>().enabled = true;
            StockOpenBtn.GetComponent<Button>().enabled = true;
            BloodBottleBtn.GetComponent<Button>().enabled = true;

            // A new SpawnWaves run starts with tempWave at 0, so the current wave is spawned again
            // from its start after startWait.
            StartCoroutine(SpawnWaves());

            StartCoroutine(ShowMessageInfo("复活成功", "还等什么？继续战斗吧！", string.Empty, "Resurrection", "To continue the fight!", string.Empty, .5f, 1f, 1));
            
        }else{
        	Debug.Log("购买原地复活所需金砖数量不足！");
        	StartCoroutine(ShowMessageInfo("复活","购买原地复活所需金砖数量不足！",string.Empty,"Resurrection","Not enough Gold brick！",string.Empty,.5f,2f,0));
        	
        	// Without enough gold, the game-over panel returns in layout 0: relive shown, next
        	// hidden.
        	CloseReLiveYesNOWindows();
        }
	}
	
	/// <summary>
	/// Goes straight to the purchase with no confirmation step. It re-enables the player's
	/// collider, stops coroutines and hides the game-over panel first.
	/// </summary>
	public void ShowReLiveYesNOWindows(){

		playerHealthObject.GetComponent<BoxCollider>().enabled = true;
		StopAllCoroutines();
		
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();

		gameOverText.text = string.Empty;
        GameOverPanel.GetComponent<CanvasGroup>().alpha = 0;
        GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        ShowOrCloseParticles(false);

        ReLiveLevel();
	}
	
	public void CloseReLiveYesNOWindows(){
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();

        DialogBoxPanel.GetComponent<CanvasGroup>().alpha = 0;
        DialogBoxPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

        // Layout 0 keeps the relive button available for another attempt.
        StartCoroutine(ShowGameOverBtn(.5f,0));
        if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
	    		gameOverText.text = "游戏结束";
	    	}else{
	    		gameOverText.text = "Game Over";
	    	}
	}

	public void RestartGame()
	{
		
		// Order matters here. iniUserData zeroes and saves the run, then ClearAllEnemySkill
		// destroys remaining enemies, adding score and taking an attack charge. Start then reloads
		// everything from PlayerPrefs, replacing those last changes with the saved zeros. firstRun
		// is already true, so Start continues to gotomain, whose untouched-run check now passes
		// and starts SpawnWaves. Gold survives because iniUserData leaves it alone.
		playerHealthObject.GetComponent<BoxCollider>().enabled = true;
		
		StopAllCoroutines();
		GameOverPanel.GetComponent<CanvasGroup>().alpha = 0;
		GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

        //点击的时候调用插播广告
		GetInterstital();
		
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();

		restart = true;
        ShowOrCloseParticles(false);
		iniUserData();
        ClearAllEnemySkill();
        Start();

        // Turns Boundary1, which GameOver disabled, back on half a second later. It comes after
        // this method's StopAllCoroutines, so it is not cancelled.
        startBoundActive();
	}

	public void QuitGame()
	{
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();

		Application.Quit();
	}

	public void GoToHome()
	{
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
		saveAllUserData();
		// Saves before loading build index 1, which replaces the current scene.
		Application.LoadLevel(1);
	}
	
	//初始化相关数据
	public void iniUserData(){
		// Resets the run but keeps goldcoin and the best values. totalWaves 3 matches the level
		// 1–4 row of the StartNextLevel table.
		score = 0;
		bloodbottle = 0;
		attack = 0;
		attackFrozen = 0;
		missile = 0;
		currentLevel = 1;
		currentWave = 1;
		
		totalWaves = 3;
		
		// Every cooldown image starts visible and full. Each is hidden by its Check*Cold method
		// once that item is in stock and its coolTime is 0.
		BloodImage.GetComponent<Image>().enabled = true;
		BloodImage.GetComponent<Image>().fillAmount = 1;
		SkillImage.GetComponent<Image>().enabled = true;
		SkillImage.GetComponent<Image>().fillAmount = 1;
		MissileImage.GetComponent<Image>().enabled = true;
		MissileImage.GetComponent<Image>().fillAmount = 1;
		FrozenSkillImage.GetComponent<Image>().enabled = true;
		FrozenSkillImage.GetComponent<Image>().fillAmount = 1;
		
		Debug.Log("完成数据初始化过程！");
		
		// Saving here is what lets the Start call in RestartGame read back the reset values.
		saveAllUserData();
	}

    /// <summary>
    /// Destroys every Enemy-tagged object, crediting its DestroyByContact scoreValue and spawning
    /// its reward 8 units above it. Then it plays the skill effect and uses one attack charge with
    /// a fresh cooldown of 1. Every enemy must carry DestroyByContact.
    /// </summary>
    public void ClearAllEnemySkill()
    {
        GameObject[] enemys;

        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemys)
        {
            if (enemy != null)
            {

                AddScore(enemy.GetComponent<DestroyByContact>().scoreValue);

                if (explosion != null)
                {
                    Instantiate(explosion, enemy.transform.position, enemy.transform.rotation);
                }
                //奖励
                var rewardPos = new Vector3(enemy.transform.position.x, enemy.transform.position.y + 8, enemy.transform.position.z);
                enemy.GetComponent<DestroyByContact>().GetReward(rewardPos);

                // Unity defers Destroy to the end of the frame, so the enemy's transform was still
                // valid for the lines above.
                Destroy(enemy);
            }
        }

        //播放音效
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundSkillExp();
		
		Instantiate(SkillExplosion,new Vector3(0,0,-1),Quaternion.identity);
        SkillImage.GetComponent<Image>().enabled = true;
        SkillImage.GetComponent<Image>().fillAmount = 1;
        coolTime = 1;
        attack--;
        UpdateAttack();
    }

    /// <summary>
    /// Puts each enemy's Rigidbody to sleep and adds a freeze effect on it. Five seconds later,
    /// SetRigidbodyWakeUp restores movement and the large ice effect is destroyed.
    /// </summary>
    public void FrozenAllEnemySkill()
    {
        GameObject[] enemys;

        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemys)
        {
            if (enemy != null)
            {
                if (FrozenExplosion != null)
                {
                    Instantiate(FrozenExplosion, enemy.transform.position, enemy.transform.rotation);
                }

                enemy.GetComponent<Rigidbody>().Sleep();
            }
        }

        //播放音效
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundSkillExp();
        
        GameObject ice = Instantiate(FrozenSkillExplosion, new Vector3(0, 0, -1), Quaternion.identity) as GameObject;
        FrozenSkillImage.GetComponent<Image>().enabled = true;
        FrozenSkillImage.GetComponent<Image>().fillAmount = 1;
        coolTime_Frozen = 1;
        attackFrozen--;
        UpdateFrozenAttack();
        
        //提示出信息
        StartCoroutine(ShowMessageInfo("冰冻技能生效","冰冻技能有效时间为5秒！",string.Empty,"Frozen skill","Frozen skill of the effective time of 5 seconds!",string.Empty,.5f,2f,0));
		// The countdown is a coroutine, so a StopAllCoroutines here cuts it short, while the
		// Invoke below still fires.
		StartCoroutine(WakeUpTimer());
		
        // Invoke delays use scaled time, matching the WaitForSeconds inside the countdown.
        Invoke("SetRigidbodyWakeUp",5);
        Destroy(ice,5);
    }
     IEnumerator WakeUpTimer(){
		// Shows 5, 4, 3, 2, 1 (Mathf.Abs(i-5) for i = 0 to 4), one per second with a shake and a
		// sound, then a closing line.
		var i = 0;
		while(i<5){
			if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
				textMesh.text = "冰冻时间倒计时："+Mathf.Abs(i-5).ToString();
			}else{
				textMesh.text = "The countdown："+Mathf.Abs(i-5).ToString();
			}
			
			iTween.ShakeScale(textMesh.gameObject,new Vector3(.5f,.5f,.5f),0.5f);
			
			AudioListObj.GetComponent<SoundSwitch>().PlaySoundStartGame();
			
			yield return new WaitForSeconds(1);
			
			i = i+1;
		}
		
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
			textMesh.text = "冰冻时间结束！";
		}else{
			textMesh.text = "Frozen time is over！";
		}
	}

    /// <summary>
    /// Wakes every sleeping enemy and sets its velocity to Vector3.up times its stored enemy_speed.
    /// This includes enemies spawned during the freeze.
    /// </summary>
    void SetRigidbodyWakeUp()
    {

        GameObject[] enemys;

        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemys)
        {
            if (enemy != null)
            {
                if (enemy.GetComponent<Rigidbody>().IsSleeping())
                {
                    enemy.GetComponent<Rigidbody>().WakeUp();
                }
                var tempSpeed = enemy.GetComponent<EnemyAttribute>().enemy_speed;
                enemy.GetComponent<EnemyAttribute>().enemy_speed = tempSpeed;
                Debug.Log("恢复速度：" + tempSpeed);
                enemy.rigidbody.velocity = Vector3.up * tempSpeed;
            }
        }
    }


    /// <summary>
    /// Fires one bolt at each target marked in weapon mode, one missile per target.
    /// </summary>
    public void ClearEnemySkillByMissile()
    {
        GameObject[] enemys;
        var tempCount = 0;

        enemys = GameObject.FindGameObjectsWithTag("Enemy");
		
		//当存在一个或以上的目标被选中，开始攻击
        foreach (GameObject enemy in enemys)
        {
            // A target is an enemy whose SightObj child has its MeshRenderer enabled;
            // CancelSelected turns these off. Every Enemy-tagged object is expected to have that
            // child.
            if (enemy != null && enemy.transform.FindChild("SightObj").gameObject != null && enemy.transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled)
            {
                if (missile > 0)
                {
                    missile--;
                    UpdateMissile();
                    StartCoroutine(missileAttackEnemy(enemy));
                }
                else
                {
                    StartCoroutine(ShowMessageInfo("激光武器", "激光武器数量不足,无法攻击所有目标！", string.Empty, "Laser weapon", "Inadequate weapons, unable to attack all targets!", string.Empty, .5f, 2f, 0));
                }
                // Every marked target is counted, fired at or not. With three marked and two
                // missiles, two bolts fire, one shortage message appears, missile ends at 0 and
                // the cooldown still starts.
                tempCount++;
            }
        }
        if (tempCount == 0)
        {
            StartCoroutine(ShowMessageInfo("武器模式切换", "请切换到武器模式并选择攻击目标！", string.Empty, "Laser weapon", "No target is found, please select the enemy！", string.Empty, .5f, 2f, 0));
        }
        else
        {
            MissileImage.GetComponent<Image>().enabled = true;
            MissileImage.GetComponent<Image>().fillAmount = 1;
            coolTime_Missile = 1;
        }
    }

    IEnumerator missileAttackEnemy(GameObject enemyobj)
    {
        // Waits one frame before spawning the bolt at the missile spawn point with the player's
        // rotation.
        yield return 0f;
		//判断目标是否被摧毁了
		
        var fromobj = (GameObject)Instantiate(BoltPreb, playerMissileSpawn.transform.position, playerHealthObject.transform.rotation) as GameObject;
        
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundLaser();

        if (enemyobj != null && fromobj != null)
        {
            fromobj.transform.LookAt(enemyobj.transform);
            // The target position is read once here, so the bolt flies for 0.2 s to where the
            // enemy was, not after it.
            iTween.MoveTo(fromobj, enemyobj.transform.position, .2f);
            yield return new WaitForSeconds(0.6f);
            isReady = true;
        }
    }
    /// <summary>
    /// Clears the field with no score, reward, stock cost or cooldown; BuyReLiveIE uses it. The
    /// explosion can be spawned after Destroy because destruction waits until the end of the frame.
    /// </summary>
    public void DirectClearAllEnemySkill(){
    	GameObject[] enemys;
    	
    	enemys = GameObject.FindGameObjectsWithTag("Enemy");
    	
    	foreach(GameObject enemy in enemys){
    		if(enemy != null){
    			Destroy(enemy);
    			if(explosion != null){
    				Instantiate(explosion,enemy.transform.position,enemy.transform.rotation);
    			}
    		}
    	}
    	
    	GameObject ice = Instantiate(SkillExplosion,new Vector3(0,0,-1),Quaternion.identity) as GameObject;
    	Destroy(ice,2);
    }

	public void CheckSkillCold(){
    	if(coolTime>0 && !pauseing){
    		// Drops 0.003 per unpaused frame, so a full cooldown takes about 334 frames, roughly
    		// 5.6 s at 60 frames per second. Because it counts frames, GameSpeed's 2x does not
    		// shorten it.
    		coolTime = coolTime - 0.003f;
    		SkillImage.GetComponent<Image>().fillAmount = coolTime;
    		SkillImage.GetComponent<Image>().enabled = true;
    	}
    	
    	// Reaching 0 hides the image, and the hidden image is what StartSkillFire reads as
    	// "ready".
    	if(coolTime<=0){
    		coolTime = 0;
			SkillImage.GetComponent<Image>().enabled = false;
    	}
    	
    	// The request is handled after the drain, and ClearAllEnemySkill restarts coolTime at 1.
    	if(NowFire){
    		NowFire = false;
    		
    		SkillImage.GetComponent<Image>().enabled = true;
    		
    		ClearAllEnemySkill();
    	}
    }

    //冻结技能冷却时间检查
    public void CheckSkillFrozenCold()
    {
        if (coolTime_Frozen > 0 && !pauseing)
        {
            // Drains at the same 0.003 per frame as the destroy skill.
            coolTime_Frozen = coolTime_Frozen - 0.003f;
            FrozenSkillImage.GetComponent<Image>().fillAmount = coolTime_Frozen;
            FrozenSkillImage.GetComponent<Image>().enabled = true;
        }

        if (coolTime_Frozen <= 0)
        {
            coolTime_Frozen = 0;
            FrozenSkillImage.GetComponent<Image>().enabled = false;
        }

        if (NowFireFrozen)
        {
            NowFireFrozen = false;

            FrozenSkillImage.GetComponent<Image>().enabled = true;
            FrozenAllEnemySkill();
        }
    }


    public void CheckMissileCold()
    {
        if (coolTime_Missile > 0 && !pauseing)
        {
            // 0.004 per frame: 250 frames, about 4.2 s at 60 frames per second.
            coolTime_Missile = coolTime_Missile - 0.004f;
            MissileImage.GetComponent<Image>().fillAmount = coolTime_Missile;
            MissileImage.GetComponent<Image>().enabled = true;
        }

        if (coolTime_Missile <= 0)
        {
            coolTime_Missile = 0;
            MissileImage.GetComponent<Image>().enabled = false;
        }

        if (NowFireMissile)
        {
            NowFireMissile = false;

            MissileImage.GetComponent<Image>().enabled = true;

            ClearEnemySkillByMissile();
        }
    }

    //血瓶冷却时间及用量检查
    public void CheckBloodCold()
    {
        if (coolTime_Blood > 0 && !pauseing)
        {
            // 0.005 per frame: 200 frames, about 3.3 s at 60 frames per second.
            coolTime_Blood = coolTime_Blood - 0.005f;
            BloodImage.GetComponent<Image>().fillAmount = coolTime_Blood;
            BloodImage.GetComponent<Image>().enabled = true;
        }

        if (coolTime_Blood <= 0)
        {
            coolTime_Blood = 0;
            BloodImage.GetComponent<Image>().enabled = false;
        }

        if (NowAddBlood)
        {
            NowAddBlood = false;

            BloodImage.GetComponent<Image>().enabled = true;

            // Drinking goes through AddBloodBottle, which restarts this cooldown.
            AddBloodBottle(-1);
        }
    }

    /// <summary>
    /// Sets the fire flag when charges are in stock and the skill is not cooling. The fire itself
    /// happens in CheckSkillCold, which only runs while attack is above zero.
    /// </summary>
    public void StartSkillFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        if (attack > 0 && !SkillImage.GetComponent<Image>().enabled)
        {
            NowFire = true;
        }
        else
        {
            Debug.Log("没有可用的毁灭技能或技能正在冷却中！");
            StartCoroutine(ShowMessageInfo("毁灭技能", "毁灭技能正在冷却中或数量不足！", string.Empty, "Skill", "Skills are cooling or insufficient number！", string.Empty, .5f, 2f, 0));
        }
    }

    public void StartFrozenSkillFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        // Ready means stock above zero and the cooldown image hidden. The freeze itself happens
        // later, in CheckSkillFrozenCold.
        if (attackFrozen > 0 && !FrozenSkillImage.GetComponent<Image>().enabled)
        {
            NowFireFrozen = true;
        }
        else
        {
            Debug.Log("没有可用的技能或技能正在冷却中！");
            StartCoroutine(ShowMessageInfo("冻结技能", "冻结技能正在冷却中或数量不足！", string.Empty, "Skill", "Skills are cooling or insufficient number！", string.Empty, .5f, 2f, 0));
        }
    }

    public void StartMissileFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        // Only stock and cooldown are checked here; whether any target is marked is checked in
        // ClearEnemySkillByMissile.
        if (missile > 0 && !MissileImage.GetComponent<Image>().enabled)
        {
            NowFireMissile = true;
        }
        else
        {
            Debug.Log("没有可用的激光武器或正在冷却中！");
            StartCoroutine(ShowMessageInfo("激光武器", "激光武器正在冷却中或数量不足！", string.Empty, "Laser weapon", "Laser weapon is cooling or insufficient number！", string.Empty, .5f, 2f, 0));
        }
    }

    public void StartAddBlood()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        // Sets the request that CheckBloodCold turns into AddBloodBottle(-1).
        if (bloodbottle > 0 && !BloodImage.GetComponent<Image>().enabled)
        {
            NowAddBlood = true;
        }
        else
        {
            Debug.Log("没有可用的血瓶或补血正在冷却中！");
            StartCoroutine(ShowMessageInfo("血瓶", "补血操作正在冷却中或血瓶数量不足！", string.Empty, "Blood bottle", "The blood is cooling or insufficient number！", string.Empty, .5f, 2f, 0));
        }
    }

    public void DontMissileFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        // Explains why the button cannot fire, testing stock before cooldown. Nothing is shown
        // when both tests pass.
        if (missile <= 0)
        {
            Debug.Log("没有可用的激光武器！");
            StartCoroutine(ShowMessageInfo("激光武器", "没有可用的激光武器！", string.Empty, "Laser weapon", "No laser weapon available！", string.Empty, .5f, 2f, 0));
        }
        else if (MissileImage.GetComponent<Image>().enabled)
        {
            Debug.Log("激光武器正在冷却中！");
            StartCoroutine(ShowMessageInfo("激光武器", "激光武器正在冷却中！", string.Empty, "Laser weapon", "Laser weapon is cooling！", string.Empty, .5f, 2f, 0));
        }
    }

    public void DontSkillFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        // Same order as DontMissileFire: an empty stock is reported before a running cooldown.
        if (attack <= 0)
        {
            Debug.Log("没有可用的毁灭技能！");
            StartCoroutine(ShowMessageInfo("技能", "没有可用的毁灭技能！", string.Empty, "Skill", "There is no available skills！", string.Empty, .5f, 2f, 0));
        }
        else if (SkillImage.GetComponent<Image>().enabled)
        {
            Debug.Log("毁灭技能正在冷却中！");
            StartCoroutine(ShowMessageInfo("毁灭技能", "毁灭技能正在冷却中！", string.Empty, "Skill", "Skills are cooling！", string.Empty, .5f, 2f, 0));
        }
    }

    public void DontFrozenSkillFire()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        if (attackFrozen <= 0)
        {
            Debug.Log("没有可用的冻结技能！");
            StartCoroutine(ShowMessageInfo("冻结技能", "没有可用的冻结技能！", string.Empty, "Frozen Skill", "There is no available Frozen skills！", string.Empty, .5f, 2f, 0));
        }
        else if (FrozenSkillImage.GetComponent<Image>().enabled)
        {
            Debug.Log("冻结技能正在冷却中！");
            StartCoroutine(ShowMessageInfo("冻结技能", "冻结技能正在冷却中！", string.Empty, "Frozen Skill", "Frozen Skills are cooling！", string.Empty, .5f, 2f, 0));
        }
    }

    public void DontAddBlood()
    {
        AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
        if (bloodbottle <= 0)
        {
            Debug.Log("没有可用的血瓶！");
            StartCoroutine(ShowMessageInfo("血瓶", "没有可用的血瓶！", string.Empty, "Skills are cooling", "There is no available system！", string.Empty, .5f, 2f, 0));
        }
        else if (BloodImage.GetComponent<Image>().enabled)
        {
            Debug.Log("补血操作正在冷却中！");
            StartCoroutine(ShowMessageInfo("补血", "补血操作正在冷却中！", string.Empty, "blood", "The blood is cooling in operation！", string.Empty, .5f, 2f, 0));
        }
    }

    //购买血瓶
    public void BuyBloodBottle()
    {
        StartCoroutine(BuyBloodBottleIE());
    }

    IEnumerator BuyBloodBottleIE()
    {
        // Each purchase waits one frame, then spends BloodBuyPrice gold if the balance covers it.
        // The bottle count is raised directly, with no cooldown and no IniBloodBar call, unlike
        // AddBloodBottle.
        yield return 0f;

        AudioListObj.GetComponent<SoundSwitch>().PlaySoundDrop();

        if (goldcoin >= BloodBuyPrice)
        {
            goldcoin = goldcoin - BloodBuyPrice;

            bloodbottle++;

            bloodbottleText.text = string.Empty + bloodbottle;

            UpdateGoldCoin();
            UpdateAttack();

            UpdateStockInfo();
        }
        else
        {
            Debug.Log("购买血瓶时金砖数量不足！");
            // The shortage notice uses the variant that shows even when messages are turned off.
            StartCoroutine(ShowMessageInfoIgnoreTimeScale("购买血瓶", "购买血瓶时金砖数量不足！", string.Empty, "Buy a bottle", "Not enough Gold brick！", string.Empty, .5f, 2f, 0));
        }

    }

    public void BuyAttack()
    {
        StartCoroutine(BuyAttackIE());
    }

    IEnumerator BuyAttackIE()
    {
        yield return 0f;

        AudioListObj.GetComponent<SoundSwitch>().PlaySoundDrop();

        // Spends AttackBuyPrice for one destroy charge. With 10 gold and a price of 10 the
        // purchase succeeds and leaves 0.
        if (goldcoin >= AttackBuyPrice)
        {
            goldcoin = goldcoin - AttackBuyPrice;

            attack++;

            UpdateGoldCoin();
            UpdateAttack();

            UpdateStockInfo();
        }
        else
        {
            Debug.Log("购买技能时金砖数量不足！");
            StartCoroutine(ShowMessageInfoIgnoreTimeScale("技能", "购买技能时金砖数量不足！", string.Empty, "Skill", "Not enough Gold brick！", string.Empty, .5f, 2f, 0));
        }

    }

    public void BuyFrozenAttack()
    {
        StartCoroutine(BuyFrozenAttackIE());
    }

    IEnumerator BuyFrozenAttackIE()
    {
        yield return 0f;

        AudioListObj.GetComponent<SoundSwitch>().PlaySoundDrop();

        // Spends AttackFrozenBuyPrice for one freeze charge.
        if (goldcoin >= AttackFrozenBuyPrice)
        {
            goldcoin = goldcoin - AttackFrozenBuyPrice;

            attackFrozen++;

            UpdateGoldCoin();
            UpdateFrozenAttack();

            UpdateStockInfo();
        }
        else
        {
            Debug.Log("购买技能时金砖数量不足！");
            StartCoroutine(ShowMessageInfoIgnoreTimeScale("技能", "购买技能时金砖数量不足！", string.Empty, "Frozen Skill", "Not enough Gold brick！", string.Empty, .5f, 2f, 0));
        }

    }

    public void BuyMissile()
    {
        StartCoroutine(BuyMissileIE());
    }

    IEnumerator BuyMissileIE()
    {
        yield return 0f;

        AudioListObj.GetComponent<SoundSwitch>().PlaySoundDrop();

        // Spends MissileBuyPrice for one missile.
        if (goldcoin >= MissileBuyPrice)
        {
            goldcoin = goldcoin - MissileBuyPrice;

            missile++;

            UpdateGoldCoin();
            UpdateMissile();
            UpdateAttack();
            UpdateFrozenAttack();

            UpdateStockInfo();
        }
        else
        {
            Debug.Log("购买激光武器时金砖数量不足！");
            StartCoroutine(ShowMessageInfoIgnoreTimeScale("激光武器", "购买激光武器时金砖数量不足！", string.Empty, "Laser weapon", "Not enough Gold brick！", string.Empty, .5f, 2f, 0));
        }

    }

    //检查自动补充血瓶功能
    public void CheckAutoAddBloodBattle()
    {
        //血量低于30%时，且没有使用过此功能，则开启功能
        if (PlayerPrefs.GetInt("autoaddblood", 1) == 1 && playerHealth.currentHealth <= 30.0f && !BloodImage.GetComponent<Image>().enabled && GameOverPanel.GetComponent<CanvasGroup>().alpha == 0)
        {
            // Reached when auto refill is on (on by default), currentHealth is 30 or less, the
            // blood cooldown is idle and the game-over panel is hidden. AddBloodBottle refuses
            // silently when no bottles remain, and its cooldown spaces out repeated refills.
            AddBloodBottle(-1);
        }
    }

    public void AutoAddBloodBattleSetup()
    {
        // Writes the toggle state at once; CheckAutoAddBloodBattle reads the pref on every frame.
        if (AutoAddBloodBottle.GetComponent<Toggle>().isOn)
        {
            PlayerPrefs.SetInt("autoaddblood", 1);
        }
        else
        {
            PlayerPrefs.SetInt("autoaddblood", 0);
        }
    }

    public void ShowMessageSetup()
    {
        // ShowMessageInfo reads the toggle itself; this pref only restores the toggle through
        // GetSetupData.
        if (MessageToggle.GetComponent<Toggle>().isOn)
        {
            PlayerPrefs.SetInt("showmessage", 1);
        }
        else
        {
            PlayerPrefs.SetInt("showmessage", 0);
        }
    }

    /// <summary>
    /// Shows a bilingual message. The showway parameter is not read.
    /// </summary>
    public IEnumerator ShowMessageInfo(string title,string main,string tip,string title_en,string main_en,string tip_en,float time,float delaytime,int showway){
    	// Yielding a plain value waits one frame, not half a second.
    	yield return .5f;
		// With messages turned off, the coroutine ends here.
		if(MessageToggle.GetComponent<Toggle>().isOn){
			StopCoroutine("ShowMessageInfo");
			
	    	if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
		    	GameObject.Find("TitleText").GetComponent<Text>().text = title;
		    	GameObject.Find("MainText").GetComponent<Text>().text = main;
		    	GameObject.Find("TipText").GetComponent<Text>().text = tip;
	    	}else{
		    	GameObject.Find("TitleText").GetComponent<Text>().text = title_en;
		    	GameObject.Find("MainText").GetComponent<Text>().text = main_en;
		    	GameObject.Find("TipText").GetComponent<Text>().text = tip_en;
	    	}
	    	
			// Local z is reset to 0 so the slide has a fixed end point. The panel slides in from z
			// -1000 over the given time, stays for delaytime, then slides back out in 0.6 s and
			// calls MessageShowEnd. The tweens ignore timescale but the WaitForSeconds does not,
			// so while paused the panel stays until tapped away.
			MessagePanel.transform.localPosition = new Vector3(MessagePanel.transform.localPosition.x,MessagePanel.transform.localPosition.y,0);
			
			MessagePanel.GetComponent<CanvasGroup>().alpha = 1;
		 	MessagePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		 	
		 	iTween.MoveFrom(MessagePanel.gameObject,iTween.Hash("z",-1000,"time",time,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.easeOutBack,"islocal",true,"ignoretimescale",true));
		 	
		 	yield return new WaitForSeconds(delaytime);
		 	
		 	iTween.MoveTo(MessagePanel.gameObject,iTween.Hash("z",-1000,"time",0.6f,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.easeInExpo,"islocal",true,"ignoretimescale",true,"oncomplete","MessageShowEnd","oncompletetarget",gameObject));
		 }else{
		 	Debug.Log("配置中禁止使用系统消息");
		 }	
	}
    
	public IEnumerator ShowMessageInfoIgnoreTimeScale(string title,string main,string tip,string title_en,string main_en,string tip_en,float time,float delaytime,int showway){
    	// Unlike ShowMessageInfo, this variant shows even with messages disabled and has no timed
    	// exit. The panel stays until Update's tap handler hides it, so it also works while time
    	// is stopped.
    	yield return .5f;
    		StopCoroutine("ShowMessageInfoIgnoreTimeScale");
	    	if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
		    	GameObject.Find("TitleText").GetComponent<Text>().text = title;
		    	GameObject.Find("MainText").GetComponent<Text>().text = main;
		    	GameObject.Find("TipText").GetComponent<Text>().text = tip;
	    	}else{
		    	GameObject.Find("TitleText").GetComponent<Text>().text = title_en;
		    	GameObject.Find("MainText").GetComponent<Text>().text = main_en;
		    	GameObject.Find("TipText").GetComponent<Text>().text = tip_en;
	    	}

			MessagePanel.transform.localPosition = new Vector3(MessagePanel.transform.localPosition.x,MessagePanel.transform.localPosition.y,0);
			
			MessagePanel.GetComponent<CanvasGroup>().alpha = 1;
		 	MessagePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;

		 	iTween.MoveFrom(MessagePanel.gameObject,iTween.Hash("z",-1000,"time",time,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.linear,"islocal",true,"ignoretimescale",true));
	}
	
	void MessageShowEnd(){
		// Callback of the exit tween in ShowMessageInfo.
		showingMessage = false;
	}
	
	
	public void PlayerDead()
    {
        // 摄像头抖动
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1, "ignoretimescale", true));
		AudioListObj.GetComponent<SoundSwitch>().PlaySoundStartGame();
		
    }

    //三种方式：0是原地复活按钮不显示，然后下一关按钮错后显示
    //1是下一关按钮不显示，然后原地复活按钮前出
    //2是两者同时脱离不动，Game OVer按上出下；
    public IEnumerator ShowGameOverBtn(float time, int showway)
    {
        // Waits one frame, then refreshes the score lines before laying out the panel.
        yield return 0f;

        //处理分数
        UpdateScore();

        // Layout 0: relive at local (110, -56), next level moved at once to local x 1000, off the
        // panel. Restart and relive get a punch shake, and the particles turn black.
        if (showway == 0)
        {
            GameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
            GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;

            reLiveBtn.transform.localPosition = new Vector3(110, -56, 0);

            iTween.ShakePosition(restartBtn.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1,"ignoretimescale",true,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.punch));
			iTween.MoveTo(nextLevelBtn.gameObject,iTween.Hash("x",1000,"time",0,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.linear,"islocal",true,"ignoretimescale",true));
            
			
            iTween.ShakePosition(reLiveBtn.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1,"ignoretimescale",true,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.punch));
			
            // The scene needs an object tagged GameOverParticles. Its colour is set here, and
            // ShowOrCloseParticles switches its emission.
            GameObject.FindGameObjectWithTag("GameOverParticles").GetComponent<ParticleSystem>().startColor = Color.black;
            ShowOrCloseParticles(true);
        }
        else if (showway == 1)
        {
            // Layout 1, used when a level is cleared: next level at (110, -56), relive moved to x
            // 1000, white particles.
            GameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
            GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            nextLevelBtn.transform.localPosition = new Vector3(110, -56, 0);

            iTween.ShakePosition(restartBtn.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1,"ignoretimescale",true,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.punch));
			
            iTween.ShakePosition(nextLevelBtn.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1,"ignoretimescale",true,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.punch));
			iTween.MoveTo(reLiveBtn.gameObject,iTween.Hash("x",1000,"time",0,"loopType",iTween.LoopType.none,"easeType",iTween.EaseType.spring,"islocal",true,"ignoretimescale",true));

            GameObject.FindGameObjectWithTag("GameOverParticles").GetComponent<ParticleSystem>().startColor = Color.white;
            ShowOrCloseParticles(true);
        }
        else if (showway == 2)
        {
            // Layout 2 places both buttons instantly, without any shake.
            GameOverPanel.GetComponent<CanvasGroup>().alpha = 1;
            GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            reLiveBtn.transform.localPosition = new Vector3(110, -56, 0);
            nextLevelBtn.transform.localPosition = new Vector3(1000, -56, 0);
            GameObject.FindGameObjectWithTag("GameOverParticles").GetComponent<ParticleSystem>().startColor = Color.black;
            ShowOrCloseParticles(true);
        }
    }

    void ShowOrCloseParticles(bool isopen)
    {
        ParticleSystem[] ps;
        // GetComponentsInChildren includes the tagged object itself, so its own system is toggled
        // along with its children's.
        ps = GameObject.FindGameObjectWithTag("GameOverParticles").GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem p in ps)
        {
            p.enableEmission = isopen;
        }
    }
    
    //道具提示信息
    
    public void Tip_GoldBottle(){
    	Debug.Log("金砖");
    	// Each Tip_* method shows a fixed bilingual explanation of one interface item.
    	StartCoroutine(ShowMessageInfo("金砖","可用于购买各种道具及技能！",string.Empty,"Gold brick","For the purchase of tools and skills！",string.Empty,.5f,2f,0));
    }
    
    public void Tip_BloodBottle(){
    	Debug.Log("血条");
    	StartCoroutine(ShowMessageInfo("血条","可用血瓶及重生功能恢复！",string.Empty,"Blood bar","Available pots and reborn function！",string.Empty,.5f,2f,0));
    }
    
    public void Tip_Scroe(){
    	Debug.Log("得分");
    	StartCoroutine(ShowMessageInfo("得分","显示当前的得分数！",string.Empty,"Score","Display the current score！",string.Empty,.5f,2f,0));
    }
    
    public void Tip_Level(){
    	Debug.Log("关卡");
    	StartCoroutine(ShowMessageInfo("关卡","显示当前的关卡数！",string.Empty,"Level","Display the current level！",string.Empty,.5f,2f,0));
    }
    
    public void Tip_Wave(){
    	Debug.Log("怪物波数");
    	StartCoroutine(ShowMessageInfo("怪物波数","显示当前的怪物波数及总波数信息！",string.Empty,"Wave","Display the current wave！",string.Empty,.5f,2f,0));
    }
    
    public void Tip_GoldBottleToBuy(){
    	Debug.Log("购买金砖");
    	StartCoroutine(ShowMessageInfo("购买金砖","尚未开放此功能",string.Empty,"Buy Gold brick","This feature is not yet open",string.Empty,.5f,2f,0));
    }
    
    public void Tip_RemoveAdToBuy(){
    	Debug.Log("移除广告");
    		StartCoroutine(ShowMessageInfo("移除广告","尚未开放此功能",string.Empty,"移除广告","尚未开放此功能",string.Empty,.5f,2f,0));
    }
    
    
    public void Tip_RestoreAdToBuy(){
    	Debug.Log("恢复购买");
    	StartCoroutine(ShowMessageInfo("恢复购买","尚未开放此功能",string.Empty,"恢复购买","尚未开放此功能",string.Empty,.5f,2f,0));
    }
    
    public void Tip_FlyAndMissileMode(){
    	AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
    	
    	// Reads the weapon-mode toggle after it changes. Switching to flight mode clears every
    	// target mark, so ClearEnemySkillByMissile then finds none.
    	if(MissileModeSwitch.GetComponent<Toggle>().isOn){
    		Debug.Log("当前处于武器模式");
    		
    		StartCoroutine(ShowMessageInfo("武器模式","请选择攻击目标后点击武器发射按钮进行攻击！",string.Empty,"Weapon mode","Please select target to attack！",string.Empty,.5f,2f,0));
    		
    	}else{
    		Debug.Log("当前处于飞行模式");
    			//清空所有已选中的攻击目标
    			CancelSelected();
    			
	    		StartCoroutine(ShowMessageInfo("飞行模式","当前模式只能通过撞击和技能攻击敌人！",string.Empty,"Flight mode","through collision and skill to attack the enemy！",string.Empty,.5f,2f,0));
	    	}
    	}
    	
    	//清除所有敌人目标被选的状态
    	void CancelSelected(){
    		GameObject[] enemys;
    	
    		enemys = GameObject.FindGameObjectsWithTag("Enemy");
    		
    		foreach(GameObject enemy in enemys){
    			if(enemy != null){
    			
    			 	// Hides the marker that ClearEnemySkillByMissile reads as "selected".
    			 	enemy.transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled = false;
    			}
    		}
    	}
    	
    	//显示公共的消息方法
    	public void TipPublic(string title,string content,string title2,string content2,float time){
    		Debug.Log(title);
    		// Shows a bilingual message without tip lines, staying for the given time.
    		StartCoroutine(ShowMessageInfo(title,content,string.Empty,title2,content2,string.Empty,.5f,time,0));
    	}
    
    	//游戏倍速控制
    	
    	public void GameSpeed(){
    		// Switches between 1x and 2x. Any other scale, including 0 while paused, becomes 1.
    		// Only scaled waits speed up; the per-frame cooldowns do not.
    		if(Time.timeScale == 1){
    			Time.timeScale = 2;
    			SpeedX.text = ">>";
    		}else{
    			Time.timeScale = 1;
    			SpeedX.text = ">";
    		}
    	}
		
		public void IFfirstPlay(){
			
    	}
    	
     
	    	//保存和获取数据
	    	
		public void saveAllUserData(){
			// The running score is stored as "totalscore" and restored into score by
			// getAllUserData. Each key written here must match the one read there.
			PlayerPrefs.SetInt("totalscore",score);
			
			// Best values only ever rise. A new best score goes to leaderboardID, and a new best
			// level to leaderboardID2, through GameCenter's ReportScore.
			if(score > PlayerPrefs.GetInt("highscore",0)){
				PlayerPrefs.SetInt("highscore",score);
				highscore = score;
				
				GameCenter mygame = new GameCenter();
				mygame.ReportScore(highscore,mygame.leaderboardID);
			}

            if (currentLevel > PlayerPrefs.GetInt("highlevel", 0))
            {
                PlayerPrefs.SetInt("highlevel", currentLevel);
                highlevel = currentLevel;

                GameCenter mygame = new GameCenter();
                mygame.ReportScore(highlevel, mygame.leaderboardID2);
            }

			PlayerPrefs.SetInt("goldcoin",goldcoin);
			PlayerPrefs.SetInt("bloodbottle",bloodbottle);
			PlayerPrefs.SetInt("attack",attack);
			PlayerPrefs.SetInt("frozenattack",attackFrozen);
			PlayerPrefs.SetInt("missile",missile);
			
			PlayerPrefs.SetInt("currentlevel",currentLevel);
			// currentWave is stored under the key "highwave".
			PlayerPrefs.SetInt("highwave",currentWave);
			PlayerPrefs.SetInt("totalWaves",totalWaves);
		}
		
		public void OnApplicationQuit(){
			// Saves the run when the application quits.
			saveAllUserData();
		}
		
		public void getAllUserData(){
			// Missing keys give the state of a new player: level 1, wave 1, 3 waves, everything
			// else 0.
			score = PlayerPrefs.GetInt("totalscore",0);
			highscore = PlayerPrefs.GetInt("highscore",0);
			highlevel = PlayerPrefs.GetInt("highlevel",0);
			goldcoin = PlayerPrefs.GetInt("goldcoin",0);
			bloodbottle = PlayerPrefs.GetInt("bloodbottle",0);
			attack = PlayerPrefs.GetInt("attack",0);
			attackFrozen = PlayerPrefs.GetInt("frozenattack",0);
			missile = PlayerPrefs.GetInt("missile",0);
			currentLevel = PlayerPrefs.GetInt("currentlevel",1);
			currentWave = PlayerPrefs.GetInt("highwave",1);
			totalWaves = PlayerPrefs.GetInt("totalWaves",3);
			
			// With removead at 1, the control panel is lowered to local y -79, in line with the
			// player's lower start of -9.5. Otherwise it is placed at the world origin.
			if(PlayerPrefs.GetInt("removead",0) == 1){
				Debug.Log("检测到已购广告去除，destroyBanner后进行下沉new Vector3(0, -79, 0)！");
				
				PlayerOprationObj.GetComponent<Transform>().localPosition = new Vector3(0, -79, 0);
			}else{
				Debug.Log("检测到没有购买广告去除， new Vector3(0, 0, 0)！");
				
				PlayerOprationObj.GetComponent<Transform>().position = new Vector3(0, 0, 0);
			}
		}
		
		public void startBoundActive(){
			StartCoroutine(ActiveBound());
		}
		
		/// <summary>
		/// Waits half a second of scaled time before enabling Boundary1. As a coroutine on this
		/// component, it is cancelled by any StopAllCoroutines here that runs first.
		/// </summary>
		IEnumerator ActiveBound(){
			yield return new WaitForSeconds(0.5f);
			
			GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled = true;
		}
		
		//显示更多内容
		
		public void ShowLeaderboard(){
			AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
			
			// Opens the platform's leaderboard view through Unity's Social API.
			Social.ShowLeaderboardUI();
    	}
		
		public void ShowMoreGames(){
			AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
			
			Application.OpenURL(@"https://apps.example/artist/sample-developer/id000000000");
    	}
		
		/// <summary>
		/// Reuses the pause panel as a settings screen from the welcome screen. Resume, restart and
		/// home are hidden, OK is shown and the title is relabelled. CloseSetupMenu reverses each
		/// step and saves the settings.
		/// </summary>
		public void ShowSetupMenu(){
			AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
			
        	MainGameCanvas.GetComponent<CanvasGroup>().alpha = 1;
			MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			PausePanel.GetComponent<CanvasGroup>().alpha = 1;
		 	PausePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		 	
		 	WelcomeCanvas.GetComponent<CanvasGroup>().alpha = 0;
			WelcomeCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
			
			Setup_ResumeBtn.gameObject.SetActive(false);
			Setup_RestartBtn.gameObject.SetActive(false);
			Setup_HomeBtn.gameObject.SetActive(false);
			
			Setup_OkBtn.gameObject.SetActive(true);
			
		 	if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
	    		PauesText.text = "设置";
	    	}else{
	    		PauesText.text = "Setup";
	    	}
		}
		
		public void CloseSetupMenu(){
			AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
			
			MainGameCanvas.GetComponent<CanvasGroup>().alpha = 0;
			MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
			
        	PausePanel.GetComponent<CanvasGroup>().alpha = 0;
		 	PausePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		 	
		 	WelcomeCanvas.GetComponent<CanvasGroup>().alpha = 1;
			WelcomeCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
			Setup_ResumeBtn.gameObject.SetActive(true);
			Setup_RestartBtn.gameObject.SetActive(true);
			Setup_HomeBtn.gameObject.SetActive(true);
			
			Setup_OkBtn.gameObject.SetActive(false);
			
			if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
	    		PauesText.text = "暂停";
	    	}else{
	    		PauesText.text = "Pause";
	    	}
	    	
	    	SaveSetupData();
		}
		
		public void SaveSetupData(){
			// Booleans are stored as 1 or 0, and volumes as the raw slider values.
			PlayerPrefs.SetInt("autoaddblood",AutoAddBloodBottle.GetComponent<Toggle>().isOn?1:0);
    		PlayerPrefs.SetInt("openmusic",AudioToggle.GetComponent<Toggle>().isOn?1:0);
    		PlayerPrefs.SetInt("showmessage",MessageToggle.GetComponent<Toggle>().isOn?1:0);
    		PlayerPrefs.SetFloat("effectvolume",EffectsSlider.GetComponent<Slider>().value);
    		PlayerPrefs.SetFloat("musicvolume",MusicSlider.GetComponent<Slider>().value);
		}
		
		public void GetSetupData(){
    		// Any stored value other than 0 counts as on. Missing keys default to on and full
    		// volume.
    		AutoAddBloodBottle.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("autoaddblood",1)==0?false:true;
    		AudioToggle.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("openmusic",1)==0?false:true;
    		MessageToggle.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("showmessage",1)==0?false:true;
    		EffectsSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("effectvolume",1);
    		MusicSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("musicvolume",1);
    	}
    	
    	/// <summary>
    	/// Opens the store from the welcome screen, swapping the in-game close button for one that
    	/// returns to the welcome canvas; CloseStoreMenu swaps them back.
    	/// </summary>
    	public void ShowStoreMenu(){
    		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
    		
    		MainGameCanvas.GetComponent<CanvasGroup>().alpha = 1;
			MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
    		StorePanel.GetComponent<CanvasGroup>().alpha = 1;
		 	StorePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		 	
		 	WelcomeCanvas.GetComponent<CanvasGroup>().alpha = 0;
			WelcomeCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
		 	
		 	Store_CloseBtn.gameObject.SetActive(false);
		 	Store_NewCloseBtn.gameObject.SetActive(true);
    	}
    	
    	public void CloseStoreMenu(){
    		AudioListObj.GetComponent<SoundSwitch>().PlaySoundBtn();
    		
    		MainGameCanvas.GetComponent<CanvasGroup>().alpha = 0;
			MainGameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
			
    		StorePanel.GetComponent<CanvasGroup>().alpha = 0;
		 	StorePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		 	
		 	WelcomeCanvas.GetComponent<CanvasGroup>().alpha = 1;
			WelcomeCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
		 	Store_CloseBtn.gameObject.SetActive(true);
		 	Store_NewCloseBtn.gameObject.SetActive(false);
    	}
    	
    	public void GetInterstital(){
			// Requests an interstitial through the AdMobPlugin component fetched in Start. It is
			// called on restart, next level and relive.
			admob.RequestInterstitial();
		}
		
		
		//重置玩家位置
		public void ResetPlayerPosition(){
			// Activates the player and resets its scale to 1.5, then places it at local (0, -7.5,
			// -1), or at y -9.5 when removead is 1.
			playerHealthObject.SetActive(true);
			
			playerHealthObject.GetComponent<PlayerController>().CheckAndSetupPlayerSize(1.5f);
			
			if(PlayerPrefs.GetInt("removead",0)!=1){
				playerHealthObject.GetComponent<Transform>().localPosition = new Vector3(0, -7.5f, -1);
			}else{
				playerHealthObject.GetComponent<Transform>().localPosition = new Vector3(0, -9.5f, -1);
			}
		}
	}
