using UnityEngine;

public class MercenaryMaker : MonoBehaviour 
{
    public int myNum;
    
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Spawns a mercenary at this object's world position; does nothing while the resource manager
	/// is not set.
	/// </summary>
	public void MercenaryMakeCall()
	{
		if(Single.Instance.resourceManager != null)
		{
			Single.Instance.resourceManager.MercenaryMake(gameObject.transform.position);
		}
	}
}
