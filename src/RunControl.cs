/*
 * Drives the runner on a diagonal grid. Each frame, unless the hero is dead, the game is paused or
 * the mob menu is open, Update reads touch input, steps the hero one cell left or right, plays
 * jump arcs and times quicksand. On each arrival, determineNewState scores the move, may raise the
 * difficulty or start the golem chase coroutine, and picks the next state. Trigger callbacks route
 * overlaps by layer into pickups, level streaming and hazards. Every death goes through dead(),
 * which reports RunOver. Reset prepares a full restart, a continue at the last cell, or the end of
 * the tutorial.
 */
using System.Collections;
using System.Collections.Generic;

using SmartLocalization;
using UnityEngine;

public class RunControl : MonoBehaviour {

	#region Variables

	const string holdRight = "HoldRight";
	const string holdLeft = "HoldLeft";
	const string tapLeft = "TapLeft";
	const string tapRight = "TapRight";

	public static RunControl Instance;

	[Header("Bird")]
	[SerializeField]
	GameObject bird;
	[SerializeField]
	int birdEveryNBlock;

	[Header("Golem")]
	[SerializeField]
	List<int> excludedLevel;
	[SerializeField]
	bool enabledGolem;
	[SerializeField]
	float maxGolemDist;
	[SerializeField]
	float golemStrikeDist;
	[SerializeField]
	Transform golem;
	[SerializeField]
	float golemHighSpeed;
	[SerializeField]
	float golemLowSpeed;
	[SerializeField]
	int pointForGolemStart;
	[SerializeField]
	int golemSpawnOffset;
	/// <summary>
	/// Set while startGolem runs, and move() steps the golem toward the hero each frame while it
	/// holds. dead() clears it, and so does the golem reaching striking range.
	/// </summary>
	bool followGolem;
	float currentGolemSpeed;
	bool golemRoar;

	[Header("Hero")]
	[SerializeField]
	float heroSpeed;
	[SerializeField]
	float rotationSpeed;
	[SerializeField]
	float height;

	[Header("Blocks")]
	[SerializeField]
	int jumperLenght;
	/// <summary>
	/// Jump progress from 0 to 1. It advances 1.2 per second, so a jump lasts about 0.83 s.
	/// </summary>
	float jumpTimer;

	[Header ("OtherOptions")]

	[SerializeField]
	TutorialStepMarker[] tutorialEnumeration;
	/// <summary>
	/// Index into tutorialEnumeration. It advances on each ruby picked up during the tutorial.
	/// </summary>
	int tutorialCurrentStep;

	[SerializeField]
	int middlePoint;

	[SerializeField]
	int hardPoint;

	[SerializeField]
	Transform raycast;

	[SerializeField]
	MeshRenderer sphere;

	[SerializeField]
	Animation sphereAnim;

	[SerializeField]
	LayerMask wallMask;

	[SerializeField]
	LayerMask jumperMask;	

	[SerializeField]
	LayerMask footprintMask;

	[SerializeField]
	GameObject footPrints;	

	[SerializeField]
	int distance;

	[HideInInspector]
	public Transform HeroTransform;

	[SerializeField]
	Vector3 startPos;

	Quaternion startRotateAngle;	
	Quaternion targetRotateAngle;	
	float timerRotateAngle;

	Transform currentHero;

	Rigidbody[] rigidbodys;
	Collider[] colliders;
	Collider mainCollider;

	RagdollInfo ragdoll;

	Vector3 targetPosition;

	CharState charState;

	/// <summary>
	/// Half of distance. One step moves dist on x and dist backward on z, so distance 2 gives a 1
	/// by 1 diagonal step.
	/// </summary>
	float dist;

	/// <summary>
	/// Counts the quicksand triggers currently overlapped, so leaving one of two adjacent patches
	/// keeps the slowdown. The timer kills the hero after more than 2 s while the count is above
	/// zero.
	/// </summary>
	int quicksandCount;
	float quicksandTimer;

	float currentSpeed;

	Vector3 oldPos;

	RaycastHit hit;

	private WaitForSeconds _waitHalfSecond = new WaitForSeconds(0.5f);

	DifficultyLevel lvlSkill;

	bool geyserBool;

	bool invulnerability;

	/// <summary>
	/// Points added at the next arrival: 1 after a step, jumperLenght after a jump.
	/// </summary>
	int currPoint;

	/// <summary>
	/// Latch so the golem starts once per run. Reset(false) keeps it, so a continued run resumes
	/// the chase.
	/// </summary>
	bool golemStarted;

	#endregion
	#region Initialisation

	void Awake()
	{
		Instance = this;
		HeroTransform = GetComponent<Transform>();

		dist = distance/2f;

		// currentHero is still null here, so activateRagdoll returns early. The hero is placed at
		// startPos and the run stats are zeroed.
		Reset(true);
	}

	/// <summary>
	/// Must run before any death, because activateRagdoll and addForce use the parts cached here.
	/// The previous hero model is hidden.
	/// </summary>
	public void SetupHero(Transform currHero)
	{
		if(currentHero != null)
		{
			currentHero.gameObject.SetActive(false);
		}
		currentHero = currHero;
		ragdoll = currentHero.GetComponent<RagdollInfo>();
		mainCollider = currentHero.GetComponent<Collider>();
		colliders = currentHero.GetComponentsInChildren<Collider>();
		rigidbodys = currentHero.GetComponentsInChildren<Rigidbody>();

		AnimateControl.Instance.SetCurrentAnimator(currentHero.gameObject);

		activateRagdoll(false);
	}

	public void ActivateHero(bool activate)
	{
		currentHero.gameObject.SetActive(activate);
	}

	/// <summary>
	/// Switches between the animated and the physics-driven body. GetComponentsInChildren also
	/// returns components on the hero itself, so the main collider is caught by the loop, and the
	/// final line has to run after the loop to give it the opposite state.
	/// </summary>
	void activateRagdoll(bool active)
	{
		if(currentHero == null)
		{
			return;
		}
		AnimateControl.Instance.TurnOnOff(!active);

		for(int _i = 0; _i < rigidbodys.Length; _i++)
		{
			rigidbodys[_i].isKinematic = !active;
			rigidbodys[_i].detectCollisions = active;
		}

		for(int _i = 0; _i < colliders.Length; _i++)
		{
			colliders[_i].enabled = active;
		}

		mainCollider.enabled = !active;		
	}

	#endregion
	#region Move

	void Update()
	{
		if(charState == CharState.Death || GameManager.Instance.IsPause || GameManager.Instance.IsGame == GameState.MobMenu)
		{
			return;
		}
		move();
		quicksandTime();
	}

	void move()
	{
        // Input is refreshed every frame before CheckTouch is read.
        TouchManager.Instance.SetTouch();

        if(charState == CharState.Idle && TouchManager.Instance.CheckTouch)
		{
			setTargetPosition();
		}

		if(charState == CharState.Run)
		{			
			// Arrival is judged on z alone. determineNewState runs before MoveTowards, so a newly
			// chosen target is followed in the same frame.
			if(System.Math.Abs(HeroTransform.position.z - targetPosition.z) < 0.03)
			{
				determineNewState();
			}
			HeroTransform.position = Vector3.MoveTowards(HeroTransform.position, targetPosition, currentSpeed * Time.deltaTime);
		}

		if(charState == CharState.Jump)
		{	
			// The arc rises by height × sin(π·t), so it peaks at t = 0.5.
			HeroTransform.position = Vector3.Lerp(oldPos,targetPosition,jumpTimer) 
				+ Vector3.up * Mathf.Sin(Mathf.PI * jumpTimer) * height;
			jumpTimer += Time.deltaTime * 1.2f;
			if(jumpTimer >= 1)
			{
				// The last frame can push t past 1. Lerp clamps x and z there, but the sine turns
				// slightly negative, so y is snapped back to 0.
				HeroTransform.position = new Vector3(HeroTransform.position.x, 0, HeroTransform.position.z);
				AnimateControl.Instance.Fly(false);
				determineNewState();
			}
		}
		
		if(followGolem)
		{
			golem.position = Vector3.MoveTowards(golem.position, HeroTransform.position, currentGolemSpeed * Time.deltaTime);	

			// The golem's own y is used for the look target, so it only turns about the vertical
			// axis.
			var dir = new Vector3(HeroTransform.position.x, golem.position.y, HeroTransform.position.z) - golem.position;
			golem.rotation = Quaternion.LookRotation(dir);
		}
	}	

	void determineNewState()
	{
		GameManager.Stats.Points += currPoint;
		
		switch(GameManager.Instance.IsGame)
        {           
            case GameState.Freerun: UIManager.Instance.SetPoints(GameManager.Stats.Points); break;
            case GameState.Mission: UIManager.Instance.SetMissionProgress(LevelManager.Instance.CurrentProgress()); break;
        }

		// birdEveryNBlock must be nonzero or the modulo throws. A jump adds several points at
		// once, so a multiple can be passed over: with N 10, going from 8 points to 11 shows no
		// bird.
		if(GameManager.Stats.Points % birdEveryNBlock == 0) { bird.SetActive(true); }

		// The chase starts at most once per run and never in the tutorial. golemStarted is set
		// before the coroutine starts, so later arrivals skip this.
		if(enabledGolem && !golemStarted && GameManager.Stats.Points >= pointForGolemStart && !GameManager.Instance.TutorialMode)
		{
			golemStarted = true;
			AudioManager.Instance.PlayConstantSound("SpawnRoar");
			StartCoroutine(startGolem());
		}

		// Hard is tested first, so Middle holds only between middlePoint and hardPoint.
		if(GameManager.Stats.Points > hardPoint)
		{
			lvlSkill = DifficultyLevel.Hard;
		}
		else
		{
			if(GameManager.Stats.Points > middlePoint)
			{
				lvlSkill = DifficultyLevel.Middle;
			}
		}

		// A jumper is detected by a downward ray of up to 2 units from the raycast transform.
		if(Physics.Raycast(raycast.position, Vector3.down, out hit, 2, jumperMask))
		{
			AudioManager.Instance.PlayConstantSound("Jump");
			charState = CharState.Jump;
			oldPos = targetPosition;
			// The jump spans jumperLenght cells. A jumper with an integer yaw of 315 sends x by
			// -dist, and any other yaw by +dist. For example, length 3 with dist 1 at 315 moves x
			// by -3 and z by -3.
			targetPosition = new Vector3(targetPosition.x + jumperLenght 
				* ((int)hit.transform.eulerAngles.y == 315 ? -dist : dist), targetPosition.y, targetPosition.z - jumperLenght * dist);
			jumpTimer = 0;
			AnimateControl.Instance.Fly(true);
			hit.transform.GetComponent<Animation>().Play();
			StartCoroutine(rotate());
			currPoint = jumperLenght;
		}
		else
		{
			// If the touch is still held, running continues without stopping. Otherwise the hero
			// idles until the next touch.
			if(TouchManager.Instance.CheckTouch)
			{
				setTargetPosition();
			}
			else
			{
				AnimateControl.Instance.Run(false);
				charState = CharState.Idle;
			}
		}
	}

	void quicksandTime()
	{
		if(quicksandCount > 0 && charState != CharState.Death)
		{
			quicksandTimer += Time.deltaTime;
			// dead(false) skips the ragdoll so the sand-death animation and the sinking coroutine
			// play. The Death state stops this branch on later frames.
			if(quicksandTimer > 2)
			{
				AnimateControl.Instance.SandDeath();
				StartCoroutine(deathInSand());
				AudioManager.Instance.PlayConstantSound("Quicksand");
				dead(false);
			}
		}
	}

	void setTargetPosition()
	{
        bool _isTouchRight = TouchManager.Instance.GetTouch();
		// In the tutorial, a touch on the wrong side for the current step leaves the hero idle.
		if(GameManager.Instance.TutorialMode && _isTouchRight != tutorialEnumeration[tutorialCurrentStep].ToRight)
		{
			AnimateControl.Instance.Run(false);
			charState = CharState.Idle;
			return;
		}

		// A true result from GetTouch shifts the target x by -dist, and false by +dist. z always
		// moves by -dist.
		Vector3 _tempTargetPos = new Vector3(targetPosition.x + (_isTouchRight ? -dist : dist), targetPosition.y, targetPosition.z - dist);
		if(Physics.Raycast(HeroTransform.position, _tempTargetPos - HeroTransform.position, out hit, 2f, wallMask))			
		{
			// Only layer 8, or layer 24 while not invulnerable, blocks the step. Other wallMask
			// hits let the move go ahead.
			if(hit.transform.gameObject.layer == 8 || (hit.transform.gameObject.layer == 24 && !invulnerability))
			{	
				AnimateControl.Instance.Run(false);
				charState = CharState.Idle;
				return;
			}
		}
		// oldPos also serves as the respawn point for Reset(false), the start of the last step.
		oldPos = targetPosition;
		targetPosition = _tempTargetPos;		
		StartCoroutine(rotate());
		// Footprints come from pool 0, facing the new target, only where the downward ray hits
		// footprintMask.
		if(Physics.Raycast(raycast.position, Vector3.down, out hit, 2, footprintMask))
		{
			PoolManager.Instance.Pop(0, currentHero.position, Quaternion.LookRotation(targetPosition - HeroTransform.position));
		}
		AnimateControl.Instance.Run(true);
		charState = CharState.Run;
		currPoint = 1;
	}

	IEnumerator rotate()
	{	
		startRotateAngle = HeroTransform.rotation;
		targetRotateAngle = Quaternion.LookRotation(targetPosition - HeroTransform.position);
		timerRotateAngle = 0;
		// Turns of 10 degrees or less are skipped, and the hero keeps its rotation.
		if(Quaternion.Angle(startRotateAngle,targetRotateAngle) > 10)
		{
			while(timerRotateAngle <= 1)
			{	
				HeroTransform.rotation = Quaternion.Slerp(startRotateAngle, targetRotateAngle, timerRotateAngle);
				timerRotateAngle += Time.deltaTime * rotationSpeed;
				yield return null;
			}
		}			
	}

	/// <summary>
	/// The hero sinks 2 units over about 2.5 s (rate 0.4), with the effect taken from pool 4.
	/// </summary>
	IEnumerator deathInSand()
	{
		Vector3 startPosY = HeroTransform.position;
		Vector3 targetPosY = new Vector3(HeroTransform.position.x,HeroTransform.position.y-2, HeroTransform.position.z);
		float timerPosY = 0;
		PoolManager.Instance.Pop(4, HeroTransform.position, Quaternion.identity);
		while(timerPosY <= 1)
		{
			HeroTransform.position = Vector3.Slerp (startPosY, targetPosY, timerPosY);
			timerPosY += Time.deltaTime * 0.4f;
			yield return 0;
		}
	}

	/// <summary>
	/// The Disabled state makes move() ignore input. While geyserBool holds, the hero climbs at 3
	/// units per second up to y 3. OnTriggerExit clears geyserBool, after which the hero falls at
	/// the same rate to 0.02, snaps to the ground and gets back the state it had before. The loop
	/// stops early if the hero dies.
	/// </summary>
	IEnumerator flyByGeyser()
	{
		geyserBool = true;
		CharState state = charState;
		charState = CharState.Disabled;
		AnimateControl.Instance.Fly(true);
		do
		{
			HeroTransform.position += (geyserBool ? (HeroTransform.position.y < 3 ? Vector3.up * 3.0f * Time.deltaTime : Vector3.zero) : -Vector3.up * 3.0f * Time.deltaTime);
			if(charState == CharState.Death){ yield break;}
			yield return null;
		}
		while(geyserBool || HeroTransform.position.y > 0.02f);
		HeroTransform.position = new Vector3(HeroTransform.position.x, 0, HeroTransform.position.z);
		AnimateControl.Instance.Fly(false);
		charState = state;
	}

	#endregion
	#region Exceptional Cases

	/// <summary>
	/// The single death path. It stops the golem and reports the end of the run.
	/// </summary>
	void dead(bool ragdollActivate)
	{
		charState = CharState.Death;
		if(ragdollActivate)
		{
			activateRagdoll(true);
		}
		followGolem = false;
		AnimateControl.Instance.GolemStop();
		GameManager.Instance.RunOver();
	}

	/// <summary>
	/// The force only moves the body once activateRagdoll(true) has made the bones non-kinematic,
	/// so callers call dead(true) first.
	/// </summary>
	void addForce(Vector3 direction)
	{
		ragdoll.BoneForPush.AddForce(direction);
	}

	#endregion
	#region Collision

	void OnTriggerEnter(Collider collision)
	{
		// The first switch runs even while invulnerable, so pickups, level streaming and mission
		// completion keep working. The hazard switch comes after the invulnerability check.
		if(GameManager.Instance.IsGame == GameState.MobMenu || GameManager.Instance.IsPause){ return; }

		switch(collision.gameObject.layer)
		{
			case 9:	if(GameManager.Instance.IsGame == GameState.Freerun){LevelManager.Instance.PopLevel(collision.GetComponent<Level>(),(int)lvlSkill);}		   	 break;
			case 18: collision.gameObject.SetActive(false); AudioManager.Instance.PlayConstantSound("Ruby");
				// When the last tutorial step is reached, Reset(false, true) keeps the hero's
				// position, zeroes the stats and ends tutorial mode.
				if(GameManager.Instance.TutorialMode)
				{
					if(tutorialCurrentStep < tutorialEnumeration.Length - 1)
					{
						tutorialCurrentStep++;
						CalculateTutorialText();
					}
					else
					{
						GameManager.Stats.TutorialCompleted = true;
						GameManager.Instance.TutorialMode = false;
						Reset(false, true);
						UIManager.Instance.StartEndGame(GameTransition.Start);
					}
				}
				else
				{
					// The pre-increment sends the new count to the UI. Ruby bursts come from pool
					// 3.
					UIManager.Instance.SetRuby(++GameManager.Stats.CurrentRuby);
					PoolManager.Instance.Pop(3, collision.transform.position, Quaternion.identity);
				}
				break;
			case 19: UIManager.Instance.SetRuby(++GameManager.Stats.CurrentBrokenRuby); PoolManager.Instance.Pop(3, collision.transform.position, Quaternion.identity);AudioManager.Instance.PlayConstantSound("Ruby"); collision.gameObject.SetActive(false); break;
			case 22: GameManager.Instance.MissionComplete(); break;
			default:break;
		}

		if(invulnerability){return;}

		switch(collision.gameObject.layer)
		{			
			// Only the first overlapping patch halves the speed. Later ones just raise the count.
			case 14: quicksandCount++; if(quicksandCount == 1){ AnimateControl.Instance.SetHeroSpeed(0.5f); currentSpeed = heroSpeed / 2;}	    break;  
			case 23: collision.GetComponent<Scorpion>().Attack();  break;
			case 20: collision.GetComponent<Snake>().Attack();  break;
		}									
	}

	/// <summary>
	/// The force pushes the body away from the attacker, scaled by 5000. The hit effect comes from
	/// pool 2.
	/// </summary>
	public void DeathByAttack(Vector3 snakePos, bool snake)
	{
		dead(true);
		AudioManager.Instance.PlayConstantSound(snake ? "Snake" : "Scorpion");
		AudioManager.Instance.PlayConstantSound("Death");
		PoolManager.Instance.Pop(2, snakePos, Quaternion.identity);
		addForce(-(snakePos - currentHero.position) * 5000);
	}

	/// <summary>
	/// These hazards kill on any frame of overlap that is not blocked by death or invulnerability.
	/// A geyser on layer 17 starts a flight only when the hero is not jumping and not already
	/// lifted.
	/// </summary>
	void OnTriggerStay(Collider collision)
	{
		if(charState == CharState.Death || invulnerability)
		{	
			return;
		}
		switch(collision.gameObject.layer)
		{
			case 12 : dead(true);  AudioManager.Instance.PlayConstantSound("Water"); addForce((targetPosition - HeroTransform.position).normalized * 2000); PoolManager.Instance.Pop(2, collision.transform.position, Quaternion.identity); break;
			case 17 : if(charState != CharState.Jump && !geyserBool)  {StartCoroutine(flyByGeyser());}		    	   			   break;
			case 15 : dead(true);  AudioManager.Instance.PlayConstantSound("Death"); addForce(Vector3.up * 2500); PoolManager.Instance.Pop(1, collision.transform.position, Quaternion.identity);						   break;
			case 16 : dead(true);  AudioManager.Instance.PlayConstantSound("Death"); addForce(-HeroTransform.forward * 2000); PoolManager.Instance.Pop(1, collision.transform.position, Quaternion.identity); break;			
			case 24 : dead(true);  AudioManager.Instance.PlayConstantSound("Death"); PoolManager.Instance.Pop(1, collision.transform.position, Quaternion.identity); break;
			case 25 : dead(true); break;  
		}							   
	}

	void OnTriggerExit(Collider collision)
	{
		if(charState == CharState.Death)
		{
			return;
		}
		
		switch(collision.gameObject.layer)
		{
			// Leaving a layer 9 trigger releases a level in Freerun, pairing with PopLevel on
			// entry.
			case 9:  if(GameManager.Instance.IsGame == GameState.Freerun){LevelManager.Instance.PushLevel();}break;
			case 28: collision.gameObject.SetActive(false); break;
		}					

		if(invulnerability){return;}

		switch(collision.gameObject.layer)
		{			  
			// Speed comes back and the sink timer clears only once no quicksand is overlapped.
			// Clearing geyserBool starts the descent in flyByGeyser.
			case 14: quicksandCount--; if(quicksandCount <= 0)	{ quicksandTimer = 0; AnimateControl.Instance.SetHeroSpeed(1f); currentSpeed = heroSpeed;}	     break;    
			case 17: geyserBool = false; break;
		}
	}

	#endregion
	#region Tutorial

	/// <summary>
	/// The localization key depends on whether the step is a hold or a tap and on its direction.
	/// </summary>
	public void CalculateTutorialText()
	{
		string _tempString = string.Empty;
		if(tutorialEnumeration[tutorialCurrentStep].Hold)
		{			
			_tempString = tutorialEnumeration[tutorialCurrentStep].ToRight ? holdRight : holdLeft;		
		}
		else
		{
			_tempString = tutorialEnumeration[tutorialCurrentStep].ToRight ? tapRight : tapLeft;
		}

		UIManager.Instance.SetTutorialText(LanguageManager.Instance.GetTextValue(_tempString), tutorialEnumeration[tutorialCurrentStep].ToRight);
	}

	#endregion
	#region Golem

	/// <summary>
	/// Every 0.5 s the speed changes by 0.5 to hold the gap (golem z minus hero z) near
	/// maxGolemDist. It can overshoot a bound by up to 0.5. On mission levels listed in
	/// excludedLevel, the bounds drop: low 4 and high 8 become 1 and 6. The roar fires at a gap of
	/// 5 or less and re-arms above 7. A gap of 3 or less ends the chase, pauses the game and plays
	/// the attack.
	/// </summary>
	IEnumerator startGolem()
	{
        golem.position = new Vector3(0, 0, HeroTransform.position.z + golemSpawnOffset);
        currentGolemSpeed = golemLowSpeed;

        bool easyLvl = GameManager.Instance.IsGame == GameState.Mission &&
            excludedLevel.Contains(LevelManager.Instance.CurrLevelNumber);

        float minSpeedForLevel = easyLvl ? golemLowSpeed * 0.25f : golemLowSpeed;

        float maxSpeedForLevel = easyLvl ? golemHighSpeed * 0.75f : golemHighSpeed;

		followGolem = true;       

		while(followGolem)
		{
			if(golem.position.z - HeroTransform.position.z < maxGolemDist && currentGolemSpeed > minSpeedForLevel)
			{
				currentGolemSpeed -= 0.5f;
			}
			else if(golem.position.z - HeroTransform.position.z > maxGolemDist && currentGolemSpeed < maxSpeedForLevel)
			{
				currentGolemSpeed += 0.5f;
			}

			if(!golemRoar) 
			{
				if(golem.position.z - HeroTransform.position.z <= 5)
				{
					AudioManager.Instance.PlayConstantSound("GolemRoar");
					golemRoar = true;
				}
			}

			if(golemRoar)
			{
				if(golem.position.z - HeroTransform.position.z > 7)
				{
					golemRoar = false;
				}
			}

			if(golem.position.z - HeroTransform.position.z <= 3)
			{
				followGolem = false;
				GameManager.Instance.IsPause = true;
				AnimateControl.Instance.Run(false);
				AnimateControl.Instance.GolemAttack();
			}

			yield return _waitHalfSecond;
		}		
	}

	public void DeathByGolem()
	{
		// This guard keeps dead(), and so RunOver, from running a second time when the hero is
		// already dead.
		if(charState != CharState.Death)
		{
			dead(true);
		}
		Handheld.Vibrate();
		AudioManager.Instance.PlayConstantSound("GolemKick");
		AudioManager.Instance.PlayConstantSound("Death");
		addForce(new Vector3(0, 10000, -10000));
		StartCoroutine(CameraControl.Instance.Shake());
	}

	#endregion
	#region Reset

	/// <summary>
	/// With gameOver true, the hero goes back to startPos and the golem latch clears. With gameOver
	/// false, the hero respawns at oldPos, resumes any started chase and turns on invulnerability.
	/// With endTutorial true, the movement reset is skipped and only the step index and the stats
	/// are reset.
	/// </summary>
	public void Reset(bool gameOver, bool endTutorial = false)
	{	
		tutorialCurrentStep = 0;

		if(!endTutorial)
		{		
			charState = CharState.Idle;

			activateRagdoll(false);
			HeroTransform.position = gameOver ? startPos : oldPos;
			targetPosition = gameOver ? startPos : oldPos;
			oldPos = gameOver ? startPos : oldPos;

			// The golem is placed golemSpawnOffset ahead in z even when no chase follows.
			golem.position = new Vector3(0, 0, HeroTransform.position.z + golemSpawnOffset);

			quicksandCount = 0;
			quicksandTimer = 0;

			currentSpeed = heroSpeed;

			lvlSkill = DifficultyLevel.Easy;

			golemStarted = gameOver ? false : golemStarted;
			followGolem = golemStarted;
			golemRoar = false;			
		}

		if(followGolem)
		{
			StartCoroutine(startGolem());
		}		

		if(gameOver || endTutorial)
		{
			GameManager.Stats.Points = 0;		
			GameManager.Stats.CurrentBrokenRuby = 0;
			GameManager.Stats.CurrentRuby = 0;
		}

		if(!gameOver && !endTutorial)
		{
			TouchManager.Instance.ClearTouches();
			invulnerability = true;
			sphere.enabled = true;
		}
	}

	/// <summary>
	/// Ends the shield that Reset(false) turns on, after 3 s of animation.
	/// </summary>
	public IEnumerator InvulnerabilityMode()
	{
		sphereAnim.Play();
		yield return new WaitForSeconds(3.0f);
		sphereAnim.Stop();
		sphere.enabled = false;
		invulnerability = false;
	}

	#endregion
}
