/*
 * Plays a looping routine for the character. Start loads the shared NPC clips into its existing
 * Animation component and launches AniRoof. AniRoof waits a random 5 to 9 seconds, then calls
 * AniCall with a random entry from a pool chosen by actionType. AniCall maps that entry to a clip
 * and runs AniDelayChange, which snaps to clip 7, plays the chosen clip once for its length and
 * fades back to clip 7.
 */
using UnityEngine;
using System.Collections;

public class SpectatorAction : MonoBehaviour 
{
	public	enum	MyActionType
	{
		talking,
		watching,
	}
	
	public	Animation	myAnimation;		
	public	AnimationClip[]	animations;	
	private int				nowAniClipNum;
	
	public	MyActionType	actionType;
	
	private	IEnumerator	Coru_AniDelayChange;
	private	IEnumerator	Coru_AniRoof;
	
	void Start () 
	{
		Coru_AniDelayChange = null;
		Coru_AniRoof = null;
	
		// Uses GetComponent rather than adding one, so the object must already carry an Animation.
		myAnimation = gameObject.GetComponent<Animation>();	
		
		for(int i=0; i<Single.Instance.gameManager.npcAniClips.Length; ++i)
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		animations = Single.Instance.gameManager.npcAniClips;
		nowAniClipNum = -1;
		
		
		Coru_AniRoof = AniRoof();
		StartCoroutine(Coru_AniRoof);
	}
	
	
	void Update () 
	{
	}
	
	
	IEnumerator	AniRoof()
	{
		int[]	anipool;
		
		if(actionType == MyActionType.talking)
		{
			AniChange(7, 0.2f);
			// 0 appears six times in this 13-entry pool, so action 0 comes up with odds of 6 in
			// 13.
			anipool = new int[13] {0, 1, 2, 3, 4, 5, 7, 10, 0, 0, 0, 0, 0};
		}
		else if(actionType == MyActionType.watching)
		{
			anipool = new int[5] {1, 3, 7, 8, 9};
			// Watching plays action 1 at once instead of waiting for the first delay.
			AniCall(1);
		}
		else
		{
			anipool = new int[6] {1, 3, 6, 7, 8, 9};
		}
		
		
		while(true)
		{
			int delay_time = 0;
			
			if(actionType == MyActionType.talking)
			{
				delay_time = Random.Range(5, 10);
			}
			else if(actionType == MyActionType.watching)
			{
				delay_time = Random.Range(5, 10);
			}
			
			
			yield return new WaitForSeconds((float)delay_time);
			
			int ani_num = anipool[Random.Range(0, anipool.Length)];
			AniCall(ani_num);
		}
	}
	
	
	public	void	AniCall(int ani_num)
	{
		// Stopping the pending sequence first keeps two sequences from fighting over the clip; for
		// example, action 1 plays clip 11 for its length and then returns to clip 7. Cases 2 and
		// 10 share clip 18, and a number outside 0 to 10 leaves all three values at 0.
		if(Coru_AniDelayChange!= null)	{StopCoroutine(Coru_AniDelayChange); Coru_AniDelayChange = null;}
		
		int		start_ani_num = 0;
		int		stop_ani_num = 0;
		float	ani_play_time = 0;
		
		switch(ani_num)
		{
		case 0:
			start_ani_num = 5;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 1:
			start_ani_num = 11;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 2:
			start_ani_num = 18;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 3:
			start_ani_num = 15;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 4:
			start_ani_num = 10;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 5:
			start_ani_num = 7;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 6:
			start_ani_num = 6;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 7:
			start_ani_num = 12;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 8:
			start_ani_num = 13;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 9:
			start_ani_num = 8;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		case 10:
			start_ani_num = 18;	ani_play_time = animations[start_ani_num].length;	stop_ani_num = 7;
			break;
		}
		
		
		Coru_AniDelayChange = AniDelayChange(start_ani_num, stop_ani_num, ani_play_time);
		StartCoroutine(Coru_AniDelayChange);
	}
	
	IEnumerator	AniDelayChange(int start_ani, int stop_ani, float delay_time)
	{
		AniChange(7, 0);
		yield return new WaitForSeconds(0.3f);
		
		AniChange(start_ani, 0.2f);
		yield return new WaitForSeconds(delay_time);
		
		AniChange(stop_ani, 0.3f);
		
		Coru_AniDelayChange = null;
		yield return null;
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
