/*
 * Sets up a display-only copy of a character. MeSetup adds an Animation holding the shared NPC
 * clips, tags the object Slave_Town and shows clip 0 with no fade. It has no movement or panel,
 * and since AniChange is private, only MeSetup calls it here.
 */
using UnityEngine;

public class SlaveAction_UI : MonoBehaviour 
{
	public	Animation	myAnimation;		
	public	AnimationClip[]	animations;	
	public	Transform	tr;	
	private int			nowAniClipNum;
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
	}
	
	
	public void	MeSetup()
	{
		myAnimation = gameObject.AddComponent<Animation>();	
		tr = gameObject.GetComponent<Transform>();
		for(int i=0; i<Single.Instance.gameManager.npcAniClips.Length; ++i)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		animations = Single.Instance.gameManager.npcAniClips;
		nowAniClipNum = -1;
		
		gameObject.tag = "Slave_Town";
		
		AniChange(0, 0);
	}
	
	
	private void	AniChange(int num, float time)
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
