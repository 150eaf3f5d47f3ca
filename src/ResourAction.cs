/*
 * Handles one harvestable node in the map. On start it picks a random hit budget and yaw, and maps
 * its resource type to a numeric type and a hit-sound group. Each hit through GetIsDieAndHitCall
 * plays that sound, can forward to the object's HitAction, and spends one unit of the budget. The
 * first hit reports the node's map index to myControler through ReourceKill. Once the budget drops
 * below zero, the object destroys itself after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class ResourAction : MonoBehaviour 
{
	public	enum	ResourceType
	{
		stone,
		copper,
		iron,
		mithril,
		tree_standard,
		tree_vine,
		lifeBloom,
		balloonMushroom,
		goldenRoot,
		fireLotus,
		stoneMoss,
		silverThorn,
		thunderGrass,
	}
	
	
	public	int	myNumInMap;
	public	ResourceRegenControl	myControler;
	public	ResourceType myResourceType;
	
	
	public	Transform	myTr;
	public	int			nowHitCount;
	public	bool		isLive;
	
	public	Vector3	myPos;
	public	int	myTypeInt;
	
	
	private	HitAction	myHitAction;
	private	int			myHitSoundType;

	private	bool		isNowFirstHit;
	
	
	
	void Start () 
	{
		isNowFirstHit = true;
		
		myHitAction = gameObject.GetComponent<HitAction>();
		
		myTr = gameObject.GetComponent<Transform>();
		// Range(3, 7) on ints yields 3 to 6, and the node dies only when the count goes below
		// zero, so a budget of 3 takes four hits.
		nowHitCount = Random.Range(3, 7);
		isLive = true;
		
		
		myPos = gameObject.transform.position;
		
		// The upper bound is exclusive for ints, so the yaw is a whole degree from 0 to 360.
		int rand = Random.Range(0, 360+1);
		
		// myTypeInt follows the enum's declaration order. Ores use sound group 2, trees 1 and
		// plants 3, and only stone and tree_vine are also tipped -90 degrees on X.
		switch(myResourceType)
		{
		case ResourceType.stone:
			transform.localRotation = Quaternion.Euler(-90.0f, rand, 0.0f);
			myTypeInt = 0;
			myHitSoundType = 2;
			break;
		case ResourceType.copper:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 1;
			myHitSoundType = 2;
			break;
		case ResourceType.iron:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 2;
			myHitSoundType = 2;
			break;
		case ResourceType.mithril:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 3;
			myHitSoundType = 2;
			break;
		case ResourceType.tree_standard:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 4;
			myHitSoundType = 1;
			break;
		case ResourceType.tree_vine:
			transform.localRotation = Quaternion.Euler(-90.0f, rand, 0.0f);
			myTypeInt = 5;
			myHitSoundType = 1;
			break;
		case ResourceType.lifeBloom:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 6;
			myHitSoundType = 3;
			break;
		case ResourceType.balloonMushroom:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 7;
			myHitSoundType = 3;
			break;
		case ResourceType.goldenRoot:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 8;
			myHitSoundType = 3;
			break;
		case ResourceType.fireLotus:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 9;
			myHitSoundType = 3;
			break;
		case ResourceType.stoneMoss:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 10;
			myHitSoundType = 3;
			break;
		case ResourceType.silverThorn:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 11;
			myHitSoundType = 3;
			break;
		case ResourceType.thunderGrass:
			transform.localRotation = Quaternion.Euler(0.0f, rand, 0.0f);
			myTypeInt = 12;
			myHitSoundType = 3;
			break;
		}
		
		
		
	}
	
	
	void Update () 
	{
	
	
	}
	
	
	/// <summary>
	/// Returns true while the node survives the hit and false on the hit that kills it. The
	/// controller is told only once per node, guarded by isNowFirstHit.
	/// </summary>
	public	bool	GetIsDieAndHitCall(bool is_hit_call)
	{
		if(isNowFirstHit)
		{
			myControler.ReourceKill(myNumInMap);
			isNowFirstHit = false;
		}
		
		Single.Instance.soundManager.ChaSoundCall(myHitSoundType, false);
		
		if(is_hit_call)		HitCall();
		
		nowHitCount-=1;
		
		bool	is_need_delay= true;
		
		if(nowHitCount<0)
		{
			StartCoroutine(ImDie());
			
			return false;
		}
		
		return is_need_delay;
	}
	
	
	public	void	HitCall()
	{
		myHitAction.HitCall();
	}
	
	
	
	IEnumerator	ImDie()
	{
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		yield return null;
	}
	
}
