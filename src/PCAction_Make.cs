/*
 * Gives the object an Animation component holding the game manager's shared NPC clips and
 * cross-fades between them by index. MeSetup must run first, because AniChange uses the component
 * and clip array it fills.
 */
using UnityEngine;

public class PCAction_Make : MonoBehaviour 
{
	public UnitBaseInfo	unitBase;
	
	public Animation	myAnimation;		
	public AnimationClip[]	animations;	
	private int	nowAniClipNum;
	
	public Transform tr;
	
	
	
	void Start () 
	{	
	}
	
	
	void Update () 
	{
	}

	
	public void	MeSetup()
	{
		unitBase = GetComponent<UnitBaseInfo>();
	

		myAnimation = gameObject.AddComponent<Animation>();	
		tr = GetComponent<Transform>();
		for(int i=0; i<Single.Instance.gameManager.npcAniClips.Length; ++i)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		animations = Single.Instance.gameManager.npcAniClips;
		nowAniClipNum = -1;
	}
	
	
	/// <summary>
	/// An index of -1 stops playback outright instead of indexing the clip array.
	/// </summary>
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
}
