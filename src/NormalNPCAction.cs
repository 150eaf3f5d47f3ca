/*
 * Runs a mercenary shown in the mercenary village. Start does nothing, so MeSetup must run first:
 * it spawns the talk frame and slave-info UI, looks up their widgets, adds a NavMeshAgent and
 * registers the shared NPC clips. MeHired, GoToLand and the tutorial heal sequence each set agent
 * speed and stopping distance, give a destination and switch to clip 2. Speech always passes
 * through FrameTalking, held in Coru_FrameTalking. MeaninglessCall respects the isNowFrameTalking
 * guard, while MeHired and Meaningless replace any bubble already shown.
 */
using UnityEngine;
using System.Collections;

public class NormalNPCAction : MonoBehaviour 
{
    public Animation myAnimation;
	
	public AnimationClip[] animations;
	int nowAniClipNum;
	
	
    public Transform tr;
    public UnityEngine.AI.NavMeshAgent nvAgent;
	
	public GameObject myShadow;
	
	public bool isNowMove;
	Vector3 myHoldPos;
	
	IEnumerator Coru_HoldPosCheck;
	
	GameObject talkFrameSprite;
	UILabel talkFrameLabel;
	UILabel talkFrameNameLabel;
	bool isNowFrameTalking;
	IEnumerator Coru_FrameTalking;
	
	Vector3 goLandPos;
	
	GameObject infoUIObj;
	
	public UISlider myHP_Slider;
	public UILabel myName_Label;
	public UILabel myLevel_Label;
	public UISprite myClassIcon_Sprite;
	
	public string myName;
	
	public GameObject selectMe;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void MeSetup(int my_grade) //용병 마을에서 보여지는 용병
	{
		isNowMove = false;
		
		GameObject move_talk = Instantiate(Single.Instance.gameManager.talkFrameOrg, this.gameObject.transform);
		
		move_talk.transform.localPosition = new Vector3(0f, 1f, 0f);
		
		
		
		talkFrameSprite = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
		talkFrameLabel = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
		talkFrameNameLabel = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
		
		// The random name index is 92 to 100, because the upper bound is exclusive.
		int my_name = Random.Range(92, 101);
		
		talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][my_name];
		
		// my_grade must be a valid index into gradeColor.
		talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[my_grade];
		
		// Hides the talk-frame bubble before the talk fields are pointed at other widgets below.
		talkFrameSprite.SetActive(false);
		
		
		infoUIObj = Instantiate(Single.Instance.gameManager.slaveInfoUIOrg, this.gameObject.transform);
		
		infoUIObj.transform.localPosition = new Vector3(0f, 1.3f, 0f);
		
		
		myHP_Slider = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider").gameObject.GetComponent<UISlider>();
		myName_Label = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
		myLevel_Label = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/Level_Label").gameObject.GetComponent<UILabel>();
		myClassIcon_Sprite = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/ClassIcon_Sprite").gameObject.GetComponent<UISprite>();
		
		// This reassigns talkFrameSprite and talkFrameLabel to the info panel's talk widgets.
		// FrameTalking then shows speech there, while talkFrameNameLabel stays on the talk frame.
		talkFrameSprite = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite").gameObject;
		talkFrameLabel = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite/Talk_Label").gameObject.GetComponent<UILabel>();
		
		selectMe = this.gameObject.transform.Find("UI_SlaveInfo(Clone)/SelectMe_Sprite").gameObject;
		
		selectMe.SetActive(false);
		
		talkFrameSprite.SetActive(false);
		myClassIcon_Sprite.gameObject.SetActive(false);
		myName_Label.gameObject.SetActive(false);
		myLevel_Label.gameObject.SetActive(false);
		
		
        // Unlike MoveAndTalkUnit, the Animation is fetched rather than added, so the object must
        // already carry one.
        myAnimation = GetComponent<Animation>();
		
        tr = GetComponent<Transform>();
		
        nvAgent = this.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
		
		for(int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		
		animations = Single.Instance.gameManager.npcAniClips;
		
		nowAniClipNum = -1;
		
        // The HP display starts at a fixed 0.4; TutoHealUP later raises it to 0.85.
        myHP_Slider.value = 0.4f;
        
        AniChange(0, 0.2f);
	}
		
	public void AniChange(int num, float time)
	{
		if(num == -1)
		{
			myAnimation.Stop();
		}
		else
		{
			// Cross-fading by name works because MeSetup added each clip under its own name.
			myAnimation.CrossFade(animations[num].name, time);
			
			nowAniClipNum = num;
		}	
	}
	
	//무의미한 말을 출력
	
	public void MeaninglessCall()
	{
		if(isNowFrameTalking)
		{
			return;
		}
		
		isNowFrameTalking = true;
		
		
		
		// talk_num is 13, 14, 15 or 16, because the upper bound is exclusive.
		int talk_num = Random.Range(13, 17);
		
		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}
	
	IEnumerator FrameTalking(int talk_num)
	{
		
		talkFrameSprite.SetActive(true);
		// talk_num indexes the passerby talk table for the current language, so callers must pass
		// a valid row index.
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
		
		yield return new WaitForSeconds(2.5f);
		
		talkFrameSprite.SetActive(false);
		isNowFrameTalking = false;
		
		
		
		Coru_FrameTalking = null;
		
		yield return null;
	}
	
	//모험대에 합류
	public void MeHired(Vector3 run_point)
	{
		nvAgent.speed = 3.5f;
		// A tighter stopping distance than GoToLand's 0.3 makes the hired mercenary end closer to
		// run_point.
		nvAgent.stoppingDistance = 0.1f;
		
		nvAgent.destination = run_point;
		AniChange(2, 0.2f);
		
		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			Coru_FrameTalking = null;
		}
		
		int talk_num = Random.Range(96, 99);
		
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}
	
	public void UIInfoNameChange(string s_name)
	{
		talkFrameNameLabel.text = s_name;
	}
	
	public void GoToLand(Vector3 go_pos)
	{
		// goLandPos only records the target here; this method reads it nowhere else.
		goLandPos = go_pos;
		
		nvAgent.speed = 3.5f;
		nvAgent.stoppingDistance = 0.3f;
		
		nvAgent.destination = go_pos;
		AniChange(2, 0.2f);
	}
	
	/// <summary>
	/// Plays a given line, cutting off any current bubble without checking isNowFrameTalking.
	/// </summary>
	public void Meaningless(int talk_num)
	{
		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}
	
	public void TutoHealUP(int num) //0이면 힐 받는 동료
	{
		myHP_Slider.value = 0.85f;
		
		StartCoroutine(TutoHealUPMove(num));
	}
	
	IEnumerator TutoHealUPMove(int num)
	{
		yield return new WaitForSeconds(0.5f);
		
		AniChange(13, 0.2f);
		
		yield return new WaitForSeconds(1f);
		
		if(num == 0)
		{
			Meaningless(119);
		}
		else
		{
			Meaningless(121);
		}
		
		yield return new WaitForSeconds(2f);
		
		nvAgent.speed = 3.5f;
		nvAgent.stoppingDistance = 0.3f;
		
		nvAgent.destination = new Vector3(-18f, 0f, 7f);
		AniChange(2, 0.2f);
		
		yield return null;
	}
}
