/*
 * Drives a scripted townsperson. Start builds its trigger collider, speech bubble, Animation and
 * NavMeshAgent at runtime and registers the shared NPC clips by name, after which AniChange
 * cross-fades between them. Speech runs through one FrameTalking coroutine held in
 * Coru_FrameTalking: MeaninglessCall starts it only when no bubble is up, while FrameTalkingCall
 * starts it unconditionally. GoldenBellProcess is a timed walk through six movingPoint targets. It
 * swaps bowl props, asks resourceManager to make pub mercenaries talk and change state, and ends
 * by advancing pubMasterStep.
 */
using UnityEngine;
using System.Collections;

public class MoveAndTalkUnit : MonoBehaviour 
{
    public Animation myAnimation;
	
	public AnimationClip[] animations;
	int nowAniClipNum;
	
	
    public Transform tr;
    public UnityEngine.AI.NavMeshAgent nvAgent;
	
	public bool isNowMove;
	Vector3 myHoldPos;
	
	IEnumerator Coru_HoldPosCheck;
	
	GameObject talkFrameSprite;
	UILabel talkFrameLabel;
	UILabel talkFrameNameLabel;
	bool isNowFrameTalking;
	IEnumerator Coru_FrameTalking;
	
	public int myName;
	
	public int startAniNum;
	
	public GameObject bowlObj;
	public GameObject[] bowlOnObj_from = new GameObject[4];
	public GameObject[] bowlOnObj_to = new GameObject[4];
	
	public Transform[] movingPoint = new Transform[6];
	
	int movingState;

	// Use this for initialization
	void Start () 
	{		
		// Parenting the bowl to this unit makes it move with the unit while it is shown during
		// GoldenBellProcess.
		bowlObj.transform.parent = this.gameObject.transform;
		
		bowlObj.SetActive(false);
		
		
		// This is a trigger collider around the body: 2 units tall, radius 0.7, centred 1 unit up.
		// It gives the unit a volume that can be hit without physical collision.
		CapsuleCollider my_select_col = this.gameObject.AddComponent<CapsuleCollider>();
		
		my_select_col.isTrigger = true;
		my_select_col.center = new Vector3(0f,1f,0f);
		my_select_col.height = 2f;
		my_select_col.radius = 0.7f;
		
		
		isNowMove = false;
		
		GameObject my_talk_frame = (GameObject)Instantiate(Single.Instance.gameManager.talkFrameOrg, this.gameObject.transform);
		
		my_talk_frame.transform.localPosition = new Vector3(0f, 1f, 0f);


		// These paths depend on Instantiate naming the copy "UI_TalkFrame(Clone)" under this
		// transform.
		talkFrameSprite = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
		talkFrameLabel = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
		talkFrameNameLabel = this.gameObject.transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
		
		// myName is an index into the localized text table, picked by the current language type,
		// not a string.
		talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][myName];
		
		talkFrameSprite.SetActive(false);
		


        myAnimation = gameObject.AddComponent<UnityEngine.Animation>();
		
        tr = GetComponent<Transform>();
		
        nvAgent = this.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
		
		nvAgent.speed = 2f;
		nvAgent.angularSpeed = 1200f;
		
		
		// Each clip is added under its own name because AniChange plays clips by name.
		for(int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		
		animations = Single.Instance.gameManager.npcAniClips;
		
		nowAniClipNum = -1;
		
		// startAniNum must be a valid index into npcAniClips, or -1, which would stop animation
		// instead of playing a clip.
		AniChange(startAniNum, 0.2f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void AniChange(int num, float time)
	{
		// -1 stops playback and leaves nowAniClipNum at its last value. Any other num must index
		// the animations array.
		if(num == -1)
		{
			myAnimation.Stop();
		}
		else
		{
			myAnimation.CrossFade(animations[num].name, time);
			
			nowAniClipNum = num;
		}	
	}
	
	
	
	public void MeaninglessCall()
	{
		if(isNowFrameTalking)
		{
			return;
		}
		
		isNowFrameTalking = true;
		
		
		
		// Integer Random.Range excludes its upper bound, so talk_num is 13, 14, 15 or 16.
		int talk_num = Random.Range(13, 17);
		
		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}
	
	/// <summary>
	/// Unlike MeaninglessCall, this ignores isNowFrameTalking and cuts off any bubble in progress.
	/// The flag is cleared when the replacement bubble finishes.
	/// </summary>
	public void FrameTalkingCall(int talk_num)
	{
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
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
		
		Single.Instance.soundManager.MessagePopupSoundOn();
		
		yield return new WaitForSeconds(2.5f);
		
		talkFrameSprite.SetActive(false);
		// Clearing the flag and the handle here is what lets MeaninglessCall show another bubble.
		isNowFrameTalking = false;
		
		
		Coru_FrameTalking = null;
		
		yield return null;
	}
	
	public void GoldenBellStart()
	{
		StartCoroutine(GoldenBellProcess());
	}
	
	IEnumerator GoldenBellProcess()
	{
		// Each wait below is a fixed time allowed for the agent to reach the destination just set.
		// The script never checks whether the unit actually arrived.
		AniChange(37, 0.2f);
		bowlObj.SetActive(true);
		
		nvAgent.destination = movingPoint[0].position;
		
		yield return new WaitForSeconds(1f);
		
		nvAgent.destination = movingPoint[1].position;
		
		yield return new WaitForSeconds(2.5f);
		
		FrameTalkingCall(Random.Range(123, 126));
		
		yield return new WaitForSeconds(1f);
		
		bowlOnObj_from[0].SetActive(false);
		bowlOnObj_to[0].SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		// Mercenaries are handled in pairs. Only the first index of each pair (0, 2, 4) is asked
		// to talk, but both indices get a state change.
		Single.Instance.resourceManager.PubMercenaryTalkCall(0, Random.Range(126, 129));
		
		Single.Instance.resourceManager.PubMercenaryStateChange(0);
		
		Single.Instance.resourceManager.PubMercenaryStateChange(1);
		
		nvAgent.destination = movingPoint[2].position;
		
		yield return new WaitForSeconds(3f);
		
		bowlOnObj_from[1].SetActive(false);
		bowlOnObj_to[1].SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		Single.Instance.resourceManager.PubMercenaryTalkCall(2, Random.Range(126, 129));
		
		
		Single.Instance.resourceManager.PubMercenaryStateChange(2);
		
		Single.Instance.resourceManager.PubMercenaryStateChange(3);
		
		nvAgent.destination = movingPoint[3].position;
		
		yield return new WaitForSeconds(2f);
		
		bowlOnObj_from[2].SetActive(false);
		bowlOnObj_to[2].SetActive(true);
		
		bowlOnObj_from[3].SetActive(false);
		bowlOnObj_to[3].SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		Single.Instance.resourceManager.PubMercenaryTalkCall(4, Random.Range(126, 129));
		
		Single.Instance.resourceManager.PubMercenaryStateChange(4);
		
		Single.Instance.resourceManager.PubMercenaryStateChange(5);
		
		//이동
		
		nvAgent.destination = movingPoint[4].position;
		
		yield return new WaitForSeconds(5.5f);
		
		nvAgent.destination = movingPoint[5].position;
		
		yield return new WaitForSeconds(2.3f);
		
		bowlObj.SetActive(false);
		
		// The agent is stopped, the start pose restored and the rotation zeroed, so the unit rests
		// facing its default direction before the step counter advances.
		nvAgent.Stop();
		
		AniChange(startAniNum, 0.2f);
		
		this.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		Single.Instance.resourceManager.pubMasterStep++;
		
		
		FrameTalkingCall(Random.Range(139, 142));
		
		yield return null;
	}
}
