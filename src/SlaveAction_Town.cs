/*
 * Drives one character in town. MeSetup adds an Animation with the shared NPC clips, a NavMesh
 * agent and a trigger collider, and can build a floating panel with name, level, HP bar and new
 * mark. Movement orders set the agent's destination and restart HoldPosCheck, which polls the
 * distance and, on arrival, plays the arrival pose and snaps the final position. Break time runs a
 * coroutine that raises state field 3 every second and saves it every ten ticks. Each coroutine
 * handle is stopped before it is replaced, so only one of each kind runs.
 */
using UnityEngine;
using System.Collections;

public class SlaveAction_Town : MonoBehaviour 
{
	public	int	mySlaveNum;
	
	public	Animation	myAnimation;		
	public	AnimationClip[]	animations;	
	private int				nowAniClipNum;
	
	public	Transform	tr;
	
	public	UnityEngine.AI.NavMeshAgent	nvAgent;
	
	private	CapsuleCollider	my_coll;
	private	GameObject	infoUIObj;
	public	UISlider	myHP_Slider;
	public	UILabel		myName_Label;
	public	UILabel		myLevel_Label;
	public	UISprite	myClassIcon_Sprite;
	public	UISprite	myHP_Slider_ForeSprite;
	public	string		myName;
	
	public	GameObject	selectMe;
	
	GameObject	talkFrameSprite;
	UILabel		talkFrameLabel;
	
	private	bool		isNowFrameTalking;
	
	private	IEnumerator	Coru_FrameTalking;
	
	private	Vector3	myHoldPos;
	private	IEnumerator	Coru_HoldPosCheck;
	
	public	bool		isNowBreakTimeMove;
	public	bool		isNowIdlePoint;

	public	int	myChairNum;
	
	private	IEnumerator	Coru_BreakTimeHPRegen;
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
	}
	
	
	/// <summary>
	/// Must run before any other method. The speech, HP-bar, new-mark, level and idle-point methods
	/// use panel objects found here, so they need is_info_ui to have been true.
	/// </summary>
	public void	MeSetup(int	slave_num, bool is_info_ui)
	{
		isNowFrameTalking = false;
		
		mySlaveNum = slave_num;
		
		isNowBreakTimeMove = false;
		isNowIdlePoint = false;
		
		Coru_HoldPosCheck = null;
		
		myAnimation = gameObject.AddComponent<Animation>();	
		tr = gameObject.GetComponent<Transform>();
		nvAgent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
		
		nvAgent.speed = 3.5f;
		nvAgent.angularSpeed = 1200;
		
		for(int i=0; i<Single.Instance.gameManager.npcAniClips.Length; ++i)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		animations = Single.Instance.gameManager.npcAniClips;
		nowAniClipNum = -1;
		
		gameObject.tag = "Slave_Town";
		
		my_coll = gameObject.AddComponent<CapsuleCollider>();
		my_coll.isTrigger = true;
		my_coll.center = new Vector3(0, 1, 0);
		my_coll.height = 2.0f;
		my_coll.radius = 0.7f;
		
		AniChange(0, 0.2f);
		
		
		if(is_info_ui)	
		{
			// The panel is a child, so its localPosition is an offset from the character; the
			// break-time offset is the same one HoldPosCheck sets on arrival.
			infoUIObj = Instantiate(Single.Instance.gameManager.slaveInfoUIOrg, gameObject.transform) as GameObject;
			if(Single.Instance.gameManager.isSlaveBreakTime[slave_num])
			{
				infoUIObj.transform.localPosition = new Vector3(-0.156f, 1.181f, 0.062f);
			}
			else
			{
				infoUIObj.transform.localPosition = new Vector3(0.29f, 1.45f, 0.46f);
			}
		
			// Unity names an instantiated copy after its prefab plus (Clone), so these paths find
			// the panel only while its prefab is named UI_SlaveInfo.
			myHP_Slider			= gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider").gameObject.GetComponent<UISlider>();
			myHP_Slider_ForeSprite	= gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider/Foreground").gameObject.GetComponent<UISprite>();
			
			myHP_Slider_ForeSprite.spriteName = "BlueBar_Bar";
			
			myName_Label		= gameObject.transform.Find("UI_SlaveInfo(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
			myLevel_Label		= gameObject.transform.Find("UI_SlaveInfo(Clone)/Level_Label").gameObject.GetComponent<UILabel>();
			myClassIcon_Sprite	= gameObject.transform.Find("UI_SlaveInfo(Clone)/ClassIcon_Sprite").gameObject.GetComponent<UISprite>();

			talkFrameSprite	= gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite").gameObject;
			talkFrameLabel	= gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite/Talk_Label").gameObject.GetComponent<UILabel>();

			selectMe		= gameObject.transform.Find("UI_SlaveInfo(Clone)/SelectMe_Sprite").gameObject;
			selectMe.SetActive(false);
			
			talkFrameSprite.SetActive(false);
			
			HPBarRenew();
			
			// The name and level share the colour chosen by state field 0, and the level shown is
			// fields 1 and 16 added together.
			myName_Label.text		= Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameManager.slaveName[mySlaveNum]];
			myName_Label.color	= Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[mySlaveNum][0]];
			myLevel_Label.text	= "LV "+(Single.Instance.gameManager.slaveStateData[mySlaveNum][1]+Single.Instance.gameManager.slaveStateData[mySlaveNum][16]).ToString();	
			myLevel_Label.color	= Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[mySlaveNum][0]];
		
			if(Single.Instance.gameManager.isSlaveNew[slave_num])
			{
				myClassIcon_Sprite.gameObject.SetActive(true);
				myClassIcon_Sprite.spriteName = "NewMark";	
			}
			else
			{
				myClassIcon_Sprite.gameObject.SetActive(false);
			}
		}
	}
	
	
	public void	AniChange(int num, float time)
	{
		if(num==-1)
		{
			myAnimation.Stop();
			return;
		}
		
		myAnimation.CrossFade(animations[num].name, time);
		nowAniClipNum = num;
	}
	
	
	private void	HPBarRenew()
	{
		// The bar colour follows the condition rate: 0.8 and above is blue, 0.3 up to 0.8 is
		// yellow, and below 0.3 is MonHPBar; for example, 0.5 gives yellow.
		float	hp_rate =  Single.Instance.gameManager.GetMercenaryCondition(mySlaveNum);
		
		myHP_Slider.value = hp_rate;
		
		if(hp_rate >= 0.8f)
		{
			myHP_Slider_ForeSprite.spriteName = "BlueBar_Bar";
			
			// The first time the rate reaches 0.8, the slave is flagged as in good condition and
			// its battle data is recomputed from its state row. While the flag stays set, this
			// step is skipped.
			if(!Single.Instance.gameManager.isSlaveGoodCondition[mySlaveNum])
			{
				Single.Instance.gameManager.isSlaveGoodCondition[mySlaveNum] = true;
				
				Single.Instance.gameManager.slaveBattleData[mySlaveNum] = 
					Single.Instance.gameManager.GetSlaveBattleValue(Single.Instance.gameManager.slaveStateData[mySlaveNum]);
			}
		}
		else if(hp_rate < 0.8f && hp_rate >= 0.3f)
		{
			myHP_Slider_ForeSprite.spriteName = "YellowBar_Bar";	
		}
		else
		{
			myHP_Slider_ForeSprite.spriteName = "MonHPBar_Bar";
		}
	}
	
	
	public	void	NewMarkClear()
	{
		myClassIcon_Sprite.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Stopping any bubble still showing lets the new line replace it with a fresh 2.5-second
	/// timer. talk_num indexes passerbyMeaninglessTalk for the current language.
	/// </summary>
	public	void	MeaninglessCall(int talk_num)
	{
		isNowFrameTalking = true;
		
		if(Coru_FrameTalking !=null)	{StopCoroutine(Coru_FrameTalking); Coru_FrameTalking = null;}
		Coru_FrameTalking = FrameTalking(talk_num);		StartCoroutine(Coru_FrameTalking);
	}
	
	IEnumerator	FrameTalking(int	talk_num)
	{
		Single.Instance.soundManager.MessagePopupSoundOn();
			
		talkFrameSprite.SetActive(true);
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
		
		yield return new WaitForSeconds(2.5f);
		
		talkFrameSprite.SetActive(false);
		
		isNowFrameTalking = false;
		
		Coru_FrameTalking = null;
		
		yield return null;
	}
	
	
	
	public	void	YouBanish(Vector3 run_point)
	{
		MeaninglessCall(Random.Range(99, 104));
		
		my_coll.enabled = false;
		
		AniChange(2, 0.2f);
		nvAgent.destination = run_point;	
	}
	
	
	/// <summary>
	/// Passing 0 skips the catch-up and only starts the per-second regeneration, and chair_num is
	/// only stored. The break-time flag set below makes HoldPosCheck choose the break-time arrival.
	/// </summary>
	public	void	GotoBreakTimePoint(Vector3 run_point, int chair_num)
	{
		BreakTimeHPRegenStart(0);
		
		myChairNum = chair_num;
		
		MeaninglessCall(Random.Range(17, 20));
		
		AniChange(2, 0.2f);
		
		isNowBreakTimeMove = true;
		isNowIdlePoint = false;
		
		myHoldPos = run_point;
		nvAgent.destination = run_point;	
		
		if(Coru_HoldPosCheck !=null)	{StopCoroutine(Coru_HoldPosCheck); Coru_HoldPosCheck = null;}
		Coru_HoldPosCheck = HoldPosCheck();		StartCoroutine(Coru_HoldPosCheck);
	}
	
	
	public	void	GotoIdlePoint(Vector3 run_point)
	{
		BreakTimeHPRegenStop();
		
		if(isNowBreakTimeMove)
		{
			isNowBreakTimeMove = false;
			MeaninglessCall(Random.Range(26, 29));
		}
		else
		{
			MeaninglessCall(Random.Range(20, 23));
		}
		
		AniChange(2, 0.2f);
		
		infoUIObj.transform.localPosition = new Vector3(0.29f, 1.45f, 0.46f);
		
		isNowIdlePoint = true;
		myHoldPos = run_point;
		nvAgent.destination = run_point;	
		
		if(Coru_HoldPosCheck !=null)	{StopCoroutine(Coru_HoldPosCheck); Coru_HoldPosCheck = null;}
		Coru_HoldPosCheck = HoldPosCheck();		StartCoroutine(Coru_HoldPosCheck);
	}
	
	
	/// <summary>
	/// The per-tick amount is 2 plus 2 per level of pcSkillLevel[24], so level 3 gives 8. When
	/// state field 3 is above 500, the amount becomes 0.2 percent of that value, truncated, so 600
	/// gives 1.
	/// </summary>
	public	void	BreakTimeHPRegenStart(int	ago_count_num)
	{
		int	regen_point = 2;
		regen_point += 2 * Single.Instance.gameManager.pcSkillLevel[24];
		if(Single.Instance.gameManager.slaveStateData[mySlaveNum][3] > 500)
		{
			regen_point = (int)(Single.Instance.gameManager.slaveStateData[mySlaveNum][3] * 0.002f);
		}
		
		// A positive count applies that many ticks at once, capped at 500, then saves the row and
		// refreshes the bar; for example, 8 per tick times 5 adds 40.
		if(ago_count_num > 0)	
		{
		Single.Instance.gameManager.slaveStateData[mySlaveNum][3] += regen_point * ago_count_num;
		if(Single.Instance.gameManager.slaveStateData[mySlaveNum][3] > 500)	
			Single.Instance.gameManager.slaveStateData[mySlaveNum][3] = 500;
		Single.Instance.gameManager.SlaveStateDataSave(mySlaveNum, Single.Instance.gameManager.slaveStateData[mySlaveNum]);
		
		HPBarRenew();
		}
		
		if(Coru_BreakTimeHPRegen !=null)	{StopCoroutine(Coru_BreakTimeHPRegen); Coru_BreakTimeHPRegen = null;}
		Coru_BreakTimeHPRegen = BreakTimeHPRegen(regen_point);				StartCoroutine(Coru_BreakTimeHPRegen);
	}
	
	public	void	BreakTimeHPRegenStop()
	{
		if(Coru_BreakTimeHPRegen !=null)	{StopCoroutine(Coru_BreakTimeHPRegen); Coru_BreakTimeHPRegen = null;}
	}
	
	/// <summary>
	/// Runs until it is stopped or replaced. Each second it adds regen_point to field 3, capped at
	/// 500, and refreshes the bar, but it saves only on every tenth tick.
	/// </summary>
	IEnumerator	BreakTimeHPRegen(int	regen_point)
	{
		int	tick_count = 0;
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			
			Single.Instance.gameManager.slaveStateData[mySlaveNum][3] += regen_point;
			if(Single.Instance.gameManager.slaveStateData[mySlaveNum][3] > 500)	
				Single.Instance.gameManager.slaveStateData[mySlaveNum][3] = 500;
			
			tick_count++;
			if(tick_count >= 10)
			{
				Single.Instance.gameManager.SlaveStateDataSave(mySlaveNum, Single.Instance.gameManager.slaveStateData[mySlaveNum]);
				tick_count = 0;
			}
			
			HPBarRenew();
		}
	}
	
	
	IEnumerator	HoldPosCheck()
	{
		// Stopping 1.4 units short falls inside the 1.5-unit arrival radius checked below, so an
		// agent stopped there counts as arrived.
		nvAgent.stoppingDistance = 1.4f;
		
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			
			float	now_distance = Vector3.Distance(tr.position, myHoldPos);
			
			if(now_distance < 1.5f)
			{
				// On break-time arrival, clip 0 and then clip 3 play half a second apart. The
				// panel then moves to the break-time offset, and the body snaps 0.42 on X and 0.24
				// on Z from the hold point, facing 90 degrees.
				if(isNowBreakTimeMove)
				{
					isNowBreakTimeMove = false;
					
					yield return new WaitForSeconds(0.5f);
					
					AniChange(0, 0.2f);
					
					yield return new WaitForSeconds(0.5f);
						
					AniChange(3, 0.2f);
					
					infoUIObj.transform.localPosition = new Vector3(-0.156f, 1.181f, 0.062f);
					transform.localPosition = new Vector3(myHoldPos.x+0.42f, myHoldPos.y, myHoldPos.z+0.24f);
					transform.localRotation = Quaternion.Euler(0, 90, 0);
					
					yield return new WaitForSeconds(0.5f);
						
					Coru_HoldPosCheck = null; yield break;
				}
				
				// On idle arrival, the body snaps exactly onto the hold point facing 0 degrees.
				// With neither flag set, the loop keeps polling every 0.2 seconds.
				if(isNowIdlePoint)
				{
					isNowIdlePoint = false;
					
					AniChange(0, 0.2f);
					
					yield return new WaitForSeconds(0.5f);
					
					transform.localPosition = myHoldPos;
					transform.localRotation = Quaternion.Euler(0, 0, 0);
					Coru_HoldPosCheck = null; yield break;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Ids above 9999999 are cut to their first three digits before the item table lookup; for
	/// example, 12345678 becomes 123.
	/// </summary>
	public	void	ItemGetReaction(int	item_id)
	{
		if(item_id > 9999999)
		{
			item_id = int.Parse(item_id.ToString().Substring(0, 3));
		}
		
		StartCoroutine(ItemGetReactionMotion(item_id));
	}
	
	
	/// <summary>
	/// The reaction follows the item type in column 3 of the item row. Type 16 picks one of two
	/// clip-and-line pairs at even odds, types 15, 18, 20 and 21 play clip 23 twice, type 19 plays
	/// clip 16 twice, and any other type only speaks a line.
	/// </summary>
	IEnumerator	ItemGetReactionMotion(int item_id)
	{
		int	item_grade = Single.Instance.gameData.itemData[item_id][7];
		int	item_type = Single.Instance.gameData.itemData[item_id][3];
		
		if(item_type == 16)
		{
			if(Random.Range(0, 2) > 0)
			{
				MeaninglessCall(Random.Range(104, 106));
				AniChange(12, 0.2f);
				// Waiting the clip's own length lets it finish before returning to clip 0.
				float	waitTime = animations[12].length;
				yield return new WaitForSeconds(waitTime);
				AniChange(0, 0.2f);
			}
			else
			{
				MeaninglessCall(Random.Range(106, 108));
				AniChange(18, 0.2f);
				float	waitTime = animations[18].length;
				yield return new WaitForSeconds(waitTime);
				AniChange(0, 0.8f);
			}
		}
		else if(item_type == 15 || item_type == 18 || item_type == 20 || item_type == 21)
		{
			MeaninglessCall(Random.Range(108, 112));
			AniChange(23, 0.2f);
			float	waitTime = animations[23].length;
			yield return new WaitForSeconds(waitTime);
			AniChange(23, 0.2f);
			yield return new WaitForSeconds(waitTime);
			AniChange(0, 0.8f);
		}
		else if(item_type == 19)
		{
			MeaninglessCall(Random.Range(108, 112));
			AniChange(16, 0.2f);
			float	waitTime = animations[16].length;
			yield return new WaitForSeconds(waitTime);
			AniChange(16, 0.2f);
			yield return new WaitForSeconds(waitTime);
			AniChange(0, 0.8f);
		}
		else
		{
			MeaninglessCall(Random.Range(112, 116));
		}
	}


	public	void	MyLevelLabelRenew()
	{
		myLevel_Label.text = "LV "+(Single.Instance.gameManager.slaveStateData[mySlaveNum][1]+Single.Instance.gameManager.slaveStateData[mySlaveNum][16]).ToString();
	}

}
