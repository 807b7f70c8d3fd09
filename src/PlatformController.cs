/*
 * Runs one round of a vertical jumping game. While ready and alive, each frame eases the camera
 * toward currentHeight, spawns one platform on alternating sides when nextPiece is set, processes
 * all platforms and turns taps or Space into at most two jumps. CheckPos judges each
 * character–platform contact: a landing from above raises currentHeight and score and requests the
 * next piece, and any other contact calls Explode. Explode saves stats and reports scores, then
 * sets a one-second restartTimer after which Update calls ResetGame. ResetGame's coroutine clears
 * the round and returns to the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlatformController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; other components reach this controller through it.
	/// </summary>
	public static PlatformController inst = null;

    [Header("Camera Stuff ")]
	public Camera cam;
	bool isTablet;
	public Transform camTransform;
	public Transform backgroundMenu;
	/// <summary>
	/// Camera Z distance; Update overwrites it every frame from the aspect ratio (-32 on tablets,
	/// -43 otherwise).
	/// </summary>
	float camStartPos = -43;
	public InGameProgressDisplay scoreTrigger;

	/// <summary>
	/// Lower clamp for the camera's target Y; recomputed every frame in Update.
	/// </summary>
	float minHeight = 1;
	public AnimationCurve camZoomCurve = new AnimationCurve(
	   new Keyframe( 0, 0 ),
	   new Keyframe( 1, 1 )
	);

	/// <summary>
	/// Speed factor read from platformSpeedMod at currentHeight; with the default keys (0 → 0.8, 25
	/// → 1.05), a height of 12.5 gives about 0.925.
	/// </summary>
	public float CurrentPlatformSpeed
	{
		get
		{
			return platformSpeedMod.Evaluate(currentHeight);
		}
	}
	[Header("Player Scores")]
	public List<Transform> scoreTargets = new List<Transform>();
	public Transform rootTransform;
	public Transform basePlatform;
	public Platform basePlatformC;
	public Platform platformPrefab;
	public Platform currentPlatform;
	[Header("Platform Stuff ")]
	public AnimationCurve platformSpeedMod = new AnimationCurve(
	   new Keyframe( 0, 0.8f ),
	   new Keyframe( 25, 1.05f )
	);
	public float globalPlatformSpeed = 1;
	/// <summary>
	/// Y at which the next platform spawns and which the camera follows; ResetGame_Now sets it to
	/// -5, and CheckPos raises it on each new landing.
	/// </summary>
	public float currentHeight;
	public float currentHeightClamped;
	public List<Platform> platforms = new List<Platform>();

	/// <summary>
	/// Holds Time.time plus a random 2–3 seconds, refreshed by SetNextJumpTime.
	/// </summary>
	public float nextJumpTime = 0;
	public float restartTimer = 0;
	/// <summary>
	/// When true, the next Update spawns exactly one platform and clears it; CheckPos and
	/// ResetGame_Now set it.
	/// </summary>
	public bool nextPiece = true;
	/// <summary>
	/// Spacing between coin drops: starts at 5, each AddCoin raises it by one up to 9, and
	/// ResetGame sets it back to 5.
	/// </summary>
	int coinDrop = 5;
	public float noJumpTimer = 0;

	[Header("Playing Stuff ")]
	public int jumpCount = 0;
	/// <summary>
	/// Landings this round; Update takes it modulo coinDrop and 2 to choose between a coin and a
	/// music escalation.
	/// </summary>
	int coinCount = 0;
	public int score = 0;
	public int coinsCollected = 0;
	public int newEscalation = 0;
	public Coin coinPrefab;
	public Coin coinPrefabSpecial;
	public List<Coin> coins = new List<Coin>();
	public bool isDead = false;
	public bool isReady = false;
	public bool tookScreenshot = false;
	public bool isTutorial = false;


	public bool deathByPlatform = false;
	public Transform collisionParticlesT;
	public ParticleSystem collisionParticles;

	[Header("Character Stuff ")]
	public Character _character;
	public Transform bottomOfScreenRoot;
	
	[Header("Dbl Jump Particles")]
	public ParticleSystem dblJumpParticles;
	public Transform dblJumpTransform;
	public float dblJumpParticleOffset = 1f;

    public float sessionTimer;
    public bool isLeft;
    
    public bool showingFirstInterstitial;
	public bool didShowInterstitial;

	void Awake()
	{
        inst = this;

        isReady = false;
        score = 0;
        coinCount = 0;

        // Root starts 10 units down and the camera snaps to the menu pose at once, before any
        // round runs.
        rootTransform.position = new Vector3(0, -10, 0);
        ShiftCamera(true);
    }

	void Start()
	{
		SetNextJumpTime();
	}

    void Update()
	{
        // Counts every frame, including menu time, because it runs before the isReady check.
        sessionTimer += Time.deltaTime;
        if (!isReady)
            return;


        // Runs before the death branch so bottomOfScreenRoot keeps tracking the character during
        // the restart delay.
        CalculateBottomOfScreen();

        if (isDead) {
			// Explode sets restartTimer to 1 s. ResetGame clears isReady, so this branch reaches
			// ResetGame only once per death.
			restartTimer -= Time.deltaTime;
			if (restartTimer <= 0)
				ResetGame();
			return;
		}

		// Falling more than 8 units below currentHeight, or below y = -7, ends the round.
		if (_character._rigidBody.position.y < currentHeight - 8
		    || _character._rigidBody.position.y < -7)
			Explode();

		// Find isTablet
		isTablet = (float)Screen.width / (float)Screen.height > 0.69f;
		// The ratio is width/height, so a 3:4 screen (0.75) counts as a tablet and a 9:16 one
		// (0.5625) does not.
		if (isTablet)
			camStartPos = -32;
		else
			camStartPos = -43;

		minHeight = isTablet ? -2 : 1;

		// Once play reaches height 0, the lower clamp is 1 on every screen.
		if( currentHeight >= 0 )
			minHeight = 1;

		// Target Y is currentHeight + 1, clamped at minHeight. Target Z adds a third of
		// camZoomCurve. With the default curve on a phone at height 4, the target is (0, 5,
		// -42.67), and the camera moves toward it by deltaTime*3 of the gap each frame.
		camTransform.position = Vector3.Lerp(
			camTransform.position, 
			new Vector3(0, Mathf.Clamp(currentHeight + 1, minHeight, int.MaxValue), camStartPos + (camZoomCurve.Evaluate(currentHeight) * 0.33f)),
			Time.deltaTime * 3);

		if (nextPiece) {
			noJumpTimer = 0;
			nextPiece = false;

			SetNextJumpTime();

			// Sides alternate, so consecutive platforms start at x = -8 and x = 8; Setup is told
			// which side.
			isLeft = !isLeft;

			currentPlatform = Instantiate(platformPrefab,
				new Vector3(isLeft ? -8 : 8, currentHeight, 0),
				Quaternion.identity,
				rootTransform);

			// coinCount starts at 0, so the first platform of a round drops a coin. With coinDrop
			// 5, counts 0, 5 and 10 drop a coin, while 2, 4, 6 and 8 raise the escalation.
			// Random.Range on ints gives x in -2..1.
			if( coinCount % coinDrop == 0 )
			{
				Coin c = Instantiate(coinPrefab,
					new Vector3(UnityEngine.Random.Range(-2,2), currentHeight + 5, 0),
					Quaternion.identity,
					rootTransform);
				if( c != null )
					coins.Add(c);
			}
			else if( coinCount % 2 == 0 )
			{
				newEscalation++;
				MusicM.inst.SetEscalation( newEscalation );
			}

			currentPlatform.Setup(isLeft);
			platforms.Add(currentPlatform);

			// A return value above -100 means a marker was passed and becomes the trigger value.
			var foundTriggerVal = Panel_Score.inst.CheckMarkers( currentHeight );
			if( foundTriggerVal > -100 )
				scoreTrigger.Trigger( foundTriggerVal );

			// When the score beats the stored best and the player marker still has a target, that
			// marker is hidden and a trigger fires at best - 5.5. This is the same -5.5 offset
			// LoadFriends uses to place markers.
			if (score > GM.inst.currentSaveData.best &&
				Panel_Score.inst.markerPlayer.bestTarget != null )
			{
				Panel_Score.inst.markerPlayer.Toggle(false);
				scoreTrigger.Trigger(GM.inst.currentSaveData.best - 5.5f);
			}
        }

		for( int i = 0; i < platforms.Count; i++ )
			platforms[i].Process();

		if (Input.GetMouseButtonDown(0)
			|| Input.GetKeyDown(KeyCode.Space))
		{
			// A stopped time scale means the game is paused, so the input is ignored.
			if (Time.timeScale == 0)
				return;

			// Presses over UI, or in the top 15% of the screen, never cause a jump; Space is also
			// judged by the mouse position.
			if( EventSystem.current.IsPointerOverGameObject() 
				|| Input.mousePosition.y > Screen.height * 0.85f ){
				return;
			}
			if (jumpCount < 2)
				if( _character.Jump(jumpCount) )
					jumpCount++;
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape does nothing while time is stopped; otherwise it opens the pause panel and
			// flips isPaused.
			if( Time.timeScale == 0 )
				return;
			Panel_Pause.inst.FocusOnThis();
			GM.inst.isPaused = !GM.inst.isPaused;
		}
	}

	void OnApplicationPause( bool pause )
	{
		// Only pauses when the app is suspended during a live, unpaused round.
		if( pause && Time.timeScale != 0 && !isDead && isReady )
		{
			Panel_Pause.inst.FocusOnThis();
			GM.inst.isPaused = !GM.inst.isPaused;
		}
	}
	
	/// <summary>
	/// Slot 0 always holds the player's best. Friends' scores, skipping the player's own entry,
	/// fill slots 1 upward, adding empty child transforms when the list runs out. Each marker sits
	/// at world Y = score - 5.5. With friend scores turned off, only the player marker is shown and
	/// SetScore(0) is skipped.
	/// </summary>
	public void LoadFriends()
	{
		int currentScoreTarget = 1;
		scoreTargets[0].position = new Vector3(0, -5.5f + GM.inst.currentSaveData.best, 0);
		Panel_Score.inst.ShowMarker_Player(scoreTargets[0], GM.inst.currentSaveData.best.ToString());

		if(GM.inst.currentSaveData.opt_friendsScores == false)
			return;

        for (int i = 0; i < GM.inst.friendsScores.Count; i++)
        {
			if( !GM.inst.friendsScores[i].own )
			{
				if( currentScoreTarget >= scoreTargets.Count )
				{
                    GameObject obj = new GameObject();
					obj.transform.SetParent(transform);
					scoreTargets.Add(obj.transform);
                }
				scoreTargets[currentScoreTarget].position = new Vector3(0,
						-5.5f + GM.inst.friendsScores[i].score, 0);
				Panel_Score.inst.ShowMarker(scoreTargets[currentScoreTarget],
						GM.inst.friendsScores[i].name);
                currentScoreTarget++;
			}	
		}
		Panel_Score.inst.SetScore(0);
    }

	void CalculateBottomOfScreen()
	{
		// Casts a ray through the bottom-centre pixel of the screen.
		Ray r = cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, 0));
		// All three points share the character's Z, so this is the plane z = character z. The hit
		// is where the bottom screen edge meets the character's depth. With no hit, the root stays
		// where it was.
		Plane p = new Plane(_character._transform.position - new Vector3(1000, 1000, 0), 
			_character._transform.position + new Vector3(1000, 1000, 0), 
			_character._transform.position + new Vector3(0, 1000, 0));
		
		float enter;
		if( p.Raycast(r, out enter ) )
		{
			bottomOfScreenRoot.position = r.GetPoint(enter);
		}
	}

	/// <summary>
	/// Spawns num special coins within ±1.5 of the root at z = -1; each grows from 0.1 to 0.3 scale
	/// over 0.4 s and is destroyed after 0.7 s. They are not added to coins.
	/// </summary>
	public void SpawnBunchoCoins( int num )
	{
		Coin c = null;
		for( int i = 0; i < num; i++ )
		{
			c = Instantiate(coinPrefabSpecial,
				new Vector3(UnityEngine.Random.Range(-1.5f,1.5f),
					UnityEngine.Random.Range(-1.5f,1.5f), -1f),
				Quaternion.identity,
				rootTransform);

			if( c != null ){
				c.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
				c.transform.scaleTo(0.4f, new Vector3(0.3f,0.3f,0.3f));
				c.DestroyIn(0.7f);
			}
		}
    }

    public void PlayDblJumpParticles( Vector3 pos )
    {
		pos.y += dblJumpParticleOffset;
        dblJumpTransform.position = pos;
        dblJumpParticles.Play();
    }

	void SetNextJumpTime()
	{
		// Random.Range with floats gives a value from 2 to 3 seconds.
		nextJumpTime = Time.time + UnityEngine.Random.Range(2f, 3f);
	}

	/// <summary>
	/// Returns true for a landing and false for a fatal hit. Expanding by 0.2 adds 0.1 on each
	/// side. A contact counts as a landing when the character is inside the bounds and above the
	/// collider's pivot.
	/// </summary>
	public bool CheckPos(Vector3 p, Collider c)
	{
		Bounds b = c.bounds;
		b.Expand(0.2f);
		if (b.Contains(_character._rigidBody.position) )
		{
			if( _character._rigidBody.position.y > c.transform.position.y )
			{
				// Only a landing higher than the current progress advances the round. Repeat
				// landings on the same platform just reset jumpCount.
				if (currentHeight < _character._rigidBody.position.y + 0.5f)
				{
					// Snaps to the nearest whole number plus 0.5. Example: y 3.2 becomes 3.5, so
					// currentHeight becomes 4, or 5 when rand is true.
					_character._rigidBody.position = new Vector3(
						_character._rigidBody.position.x,
						Mathf.Round(_character._rigidBody.position.y) + 0.5f,
						0);

					// A 4-in-10 chance of a one-unit higher gap, disabled while currentHeight is
					// below -2.
					bool rand = UnityEngine.Random.Range(0, 10) < 4;
					if (currentHeight < -2)
						rand = false;

					// Uses the height before this landing; at currentHeight 3.5 the score becomes
					// 9.
					score = Mathf.FloorToInt(currentHeight) + 6;
					coinCount++;

					currentHeight = _character._rigidBody.position.y + 0.5f + (rand ? 1 : 0);
					nextPiece = true;
					Panel_Score.inst.SetScore(score);
				}

				Platform.current = c.GetComponent<Platform>();
				// Landing on a collider narrower than 1.5 counts toward SMALL_PLATS, and PRECISE
				// unlocks at 200.
				if( Platform.current._collider.size.x < 1.5f )
				    GM.inst.currentSaveData.playerStats.Add(PlayerStat.SMALL_PLATS, 1);

				jumpCount = 0;
				return true;
			}
		}

		// Any non-landing contact is fatal. The share text is chosen from the character's state:
		// Wow when more than 4 units below currentHeight, then Spectaular for a double jump or Air
		// for a single jump.
		if( Character.PrimaryPlayer._state == CharState.Jumping
			|| Character.PrimaryPlayer._state == CharState.DblJumping )
		{
			if (Character.PrimaryPlayer._transform.position.y < currentHeight - 4)
				GM.inst.SetShareText(ShareHitType.Wow);

			if (Character.PrimaryPlayer._state == CharState.DblJumping)
				GM.inst.SetShareText(ShareHitType.Spectaular);
			else if( Character.PrimaryPlayer._state == CharState.Jumping )
				GM.inst.SetShareText(ShareHitType.Air);
        }
		else if( Character.PrimaryPlayer._state == CharState.Standing )
		{
			// While standing, the collider's Y minus the contact point's Y picks the text:
			// negative gives Body, under 1 gives Head, otherwise Unknown.
			float diffY = c.transform.position.y - p.y;
			if( diffY < 0 )
				GM.inst.SetShareText(ShareHitType.Body);
			else if( diffY < 1 )
				GM.inst.SetShareText(ShareHitType.Head);
			else
				GM.inst.SetShareText(ShareHitType.Unknown);
		}
		
		// Places the collision particles at the contact point; deathByPlatform tells Explode to
		// colour and play them.
		collisionParticlesT.position = new Vector3(p.x, p.y, -1);
		deathByPlatform = true;
		Explode();

		jumpCount = 0;
		return false;
	}

	public void AddCoin()
	{
		GM.inst.currentSaveData.AddCoins(1);
		coinsCollected++;
		// Each collected coin spaces later drops one landing further apart, capped at 9.
		coinDrop = Mathf.Clamp(coinDrop + 1, 5, 9);
	}

	bool WidthOk()
	{
		float minX = currentPlatform._transform.position.x - (currentPlatform._collider.size.x * 0.5f);
		float maxX = currentPlatform._transform.position.x + (currentPlatform._collider.size.x * 0.5f);

		return _character.transform.position.x > minX &&
			_character.transform.position.x < maxX;
	}

	/// <summary>
	/// The particle colour comes from the current theme's first tile material, property
	/// "_EdgeColour". The screenshot and best-score banner run once per round, guarded by
	/// tookScreenshot until ResetGame_Now clears it. The banner compares against the stored best,
	/// which this method leaves unchanged.
	/// </summary>
	public void Explode()
	{
		isDead = true;
		restartTimer = 1;
		jumpCount = 0;

		SM.inst.PlaySFX(SFXType.ENEMY_EXPLODER_EXPLODE);

		if( deathByPlatform == true )
		{
			collisionParticles.startColor = TM.inst.current.baseTileMaterial[0].GetColor("_EdgeColour");
			collisionParticles.Play();
			deathByPlatform = false;
		}

		if (tookScreenshot == false)
		{
			if( score > GM.inst.currentSaveData.best )
			{
				GM.inst.bestScore.PopulateText("SCORE_YOUR_BEST_NEW", score.ToString());
				GM.inst.bestScoreRoot.SetActive(true);
			}
			else
				GM.inst.bestScoreRoot.SetActive(false);

			StartCoroutine(TakeScreenShot());
		}

		_character.Explode();

		GM.inst.currentSaveData.NumRuns++;
		GM.inst.SaveGame();
		GM.inst.ReportLeaderboardScore(LeaderboardType.Height, score);
		GM.inst.ReportLeaderboardScore(LeaderboardType.Coins, coinsCollected);

		ProcessAchievements();
	}

	/// <summary>
	/// The flag is set before the 0.3 s wait, so a second Explode in that time cannot start another
	/// capture.
	/// </summary>
	IEnumerator TakeScreenShot()
	{
		tookScreenshot = true;

		yield return new WaitForSeconds(0.3f);
		GM.inst.recorder.TakeScreenshot();
	}

	void ProcessAchievements()
	{
		// Each achievement unlocks once its stat count reaches its threshold: 500 runs, 100 coins
		// or 200 small platforms.
		if (GM.inst.currentSaveData.playerStats.GetCount(PlayerStat.TOTAL_RUNS) >= 500)
			AchievementManager.inst.UnlockAchievement("JUMPER");
		if (GM.inst.currentSaveData.playerStats.GetCount(PlayerStat.COINS) >= 100)
			AchievementManager.inst.UnlockAchievement("MONEY");
		if (GM.inst.currentSaveData.playerStats.GetCount(PlayerStat.SMALL_PLATS) >= 200)
			AchievementManager.inst.UnlockAchievement("PRECISE");
    }


    public void ResetGame()
    {
		// Clearing isReady stops Update from running game logic while the coroutine tears the
		// round down.
		isReady = false;
		jumpCount = 0;
		coinDrop = 5;
		coinCount = 0;

		StartCoroutine(ResetGame_Now());
	}
	/// <summary>
	/// Saves any recording first, then waits out an interstitial and, on the first one ever, shows
	/// the upsell. It then tweens the camera back to the menu, rebuilds the character and destroys
	/// all platforms and coins. Finally it logs the score and waits while showingFirstInterstitial
	/// stays true before showing the menu.
	/// </summary>
	IEnumerator ResetGame_Now()
	{
		didShowInterstitial = false;

        if ( tookScreenshot )
		{
		    tookScreenshot = false;
			GM.inst.recorder.Save();
		}

		showingFirstInterstitial = false;

		if( AdManager.inst.ShowInterstitial() )
		{
			didShowInterstitial = true;
			while (AdManager.inst.watchingInterstitial)
				yield return null;

			if( GM.inst.currentSaveData.firstInterstitial )
			{
				Panel_PreGame.inst.OnShow_Upsell();
				showingFirstInterstitial = true;
				GM.inst.currentSaveData.firstInterstitial = false;
				GM.inst.SaveGame();
				yield return null;
			}
		}

		MusicM.inst.SwitchState(MusicState.Menu);

		ShiftCamera(true, false);

		if( GM.inst.currentSaveData.shuffleSkin )
		{
		    PlayerSkin skinType = _character.skinType;
		    Destroy(_character.gameObject);

		    // The replacement is a random player prefab chosen with the current skin, parented to
		    // basePlatform at local Y 0.5.
		    _character = Instantiate(TM.inst.GetRandomPlayer(skinType), basePlatform);
		    _character._transform.localPosition = new Vector3(0, 0.5f, 0);
        }
        _character.ResetPlayer();

		for (int i = 0; i < platforms.Count; i++)
			Destroy(platforms[i].gameObject);

        for (int i = 0; i < coins.Count; i++)
            if (coins[i] != null)
                Destroy(coins[i].gameObject);

        platforms.Clear();
		coins.Clear();
        currentHeight = -5;
		currentPlatform = null;
		nextPiece = true;
		isDead = false;

		GM.inst.lastScore = score;
		// Best is read before LogStat, so the comparison uses the value from before this round is
		// logged.
		int oldBest = GM.inst.currentSaveData.best;
		GM.inst.currentSaveData.scoreContainer.LogStat(score);
		if( score > oldBest )
		{
			GM.inst.beatBestScore = true;
			Panel_PreGame.inst.UpdateBestScore();
			GM.inst.SaveGame();
        }

		coinsCollected = 0;
		score = 0;
		coinCount = 0;

		Panel_Score.inst.Hide();

		while( showingFirstInterstitial )
		    yield return null;

		Panel_PreGame.inst.ShowMenu(true);

		yield return null;
	}

	/// <summary>
	/// Tweens every platform to x = 0 at its rounded Y over 0.3 s. Each pass also starts a tween
	/// lifting the character 0.8 above its current Y.
	/// </summary>
	void AdjustPlatforms()
	{
		for( int i = 0; i < platforms.Count; i++ )
		{
			platforms[i]._transform.localPositionTo(0.3f,
				new Vector3(0, Mathf.Round(platforms[i]._transform.position.y), 0));

			_character._transform.localPositionTo(0.3f,
				new Vector3(0, _character._transform.position.y + 0.8f, 0));
		}
	}

	public void SetInitialPlatform()
	{
		Platform.current = basePlatformC;
	}

	/// <summary>
	/// In menu mode, the background is shown, a character below 0.3 is lifted to 0.5 and the slide
	/// sound plays. Instant mode sets the positions directly; otherwise the camera tweens over 0.5
	/// s and the background over 0.33 s, ending in SetMenuBackground.
	/// </summary>
	public void ShiftCamera(bool menu, bool instant = true)
	{
		if (menu == true)
		{
			if (backgroundMenu.gameObject.activeSelf == false)
				backgroundMenu.gameObject.SetActive(true);
			
			if (_character != null)
			{
				if (_character._transform.position.y < 0.3f)
					_character._transform.position = new Vector3(_character._transform.position.x,
						0.5f,
						_character._transform.position.z);
			}

			if( SM.inst != null )
			SM.inst.PlaySFX(SFXType.GO_GEMS_COINS_SLIDE_IN);
		}

		if (instant)
		{
			camTransform.localPosition = menu ? new Vector3(0, -3.2f, -16) : new Vector3(0, 1, -36);
			backgroundMenu.position = menu ? new Vector3(0, -5.54f, 2) : new Vector3(0, -15, 2);
		}
		else
		{
			Go.to(camTransform,
				0.5f,
				new GoTweenConfig()
				.localPosition(menu ? new Vector3(0, -3.2f, -16) : new Vector3(0, 1, -36))
				.setEaseType(GoEaseType.QuadOut)
			);

			Go.to(backgroundMenu,
				0.33f,
				new GoTweenConfig()
				.localPosition(menu ? new Vector3(0, -5.54f, 2) : new Vector3(0, -15, 2))
				.setEaseType(GoEaseType.QuadOut)
				.onComplete(SetMenuBackground)
			);
		}
	}

	void SetMenuBackground(AbstractGoTween tween)
	{
		// The game pose puts the background at -15 and the menu pose at -5.54, so -10 separates
		// the two: below it the background is hidden, above it a random theme is picked.
		if( backgroundMenu.position.y < -10f )
		{
			if( backgroundMenu.gameObject.activeSelf )
				backgroundMenu.gameObject.SetActive(false);
		}else{
			TM.inst.SetRandomTheme();
		}
	}
}
