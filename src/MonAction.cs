/*
 * Tracks a monster's hit points and animation. Start caches its components, plays the idle clip,
 * records the Crystal's position as the target and then hides the object. ImHit lowers HP and
 * updates the bar, then either plays the death clip or restarts the hit clip through HitAction.
 */
using UnityEngine;
using System.Collections;

public class MonAction : MonoBehaviour 
{
	public int myMonKeyNum;
	
    public Transform tr;
    public Animation animation = new Animation();

	public UISlider myHPBar;
	
	public Anim anim;
	
	[System.Serializable]
	public class Anim
	{
		public AnimationClip idle;
		public AnimationClip walk, attack, hit, die;
	}
	
	public int nowState;
	public int changeState;
	
    public UnityEngine.AI.NavMeshAgent nvAgent;
	
    Vector3 monIdlePos = new Vector3(5000, 5000, 3000);
	public Vector3 targetPoint;
	
	public ulong maxHP;
	public ulong nowHP;
	private ulong myDamage;
	
	public bool isDie;
	
	float mySpeed;
	
	ulong dotDamage;
	
	bool isNowDot;
	int nowDotCount;
	[SerializeField]
	GameObject dotEff;
	ParticleSystem myDotEff;
	
	GameObject[] heros;
	int maxHeroNum;
	int[] heroMaxDefNum;
	public int myTargetNum;
	
	bool isHeroAttack;
	
	IEnumerator HeroAttacker;
	IEnumerator HeroTracer;
	
	IEnumerator CrystalTracer;
	IEnumerator CrystalAttack;
	
	bool isMove;
	
	[SerializeField]
	SkinnedMeshRenderer[] myRenderer;
	public Renderer myShadowRenderer;
	float myRadius;
	
	// Use this for initialization
	void Start () 
	{
		myRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
	
		isHeroAttack = false;
		
		myTargetNum = 0;
		
		nowDotCount = 0;
		dotDamage = 1;
		
		nowState = 1;
		isNowDot = false;
		myHPBar.gameObject.SetActive(false);
		// HP starts full, from the maxHP set in the inspector, each time Start runs.
		nowHP = maxHP;

		animation = GetComponent<Animation>();
		
		tr = GetComponent<Transform>();	
        nvAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		mySpeed = nvAgent.speed;
		myRadius = nvAgent.radius;
		
		animation.clip = anim.idle;
		animation.Play();
		
		// Start needs a scene object tagged Crystal to exist, because the position is read
		// directly from the lookup result.
		targetPoint = GameObject.FindGameObjectWithTag("Crystal").transform.position;
	
		dotEff.transform.parent = this.transform;
		
		myDotEff = dotEff.GetComponent<ParticleSystem>();
		dotEff.gameObject.SetActive(false);
		
		// The object turns itself off at the end of Start, so it stays hidden until other code
		// activates it.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// A blow of the hero (HeroHitColl): the HP bar shows the HP left and the hit clip plays; at 0 HP
	/// the monster dies where it stands and the bar goes.
	/// </summary>
	public void ImHit(ulong damage)
	{
		if (isDie)
		{
			return;
		}
		
		// A plain ulong subtraction would wrap to a huge value when damage exceeds HP, so the
		// result is clamped at zero. For example, 30 HP taking 50 damage gives 0.
		nowHP = damage >= nowHP ? 0 : nowHP - damage;
		myHPBar.gameObject.SetActive(true);
		// The bar shows the fraction of HP left; for example, 30 of 120 gives 0.25.
		myHPBar.value = (float)nowHP / (float)maxHP;
		
		if (nowHP == 0)
		{
			isDie = true;
			// Stopping any running HitAction keeps it from later swapping the death clip for idle.
			// isDie then makes every later call return at once.
			StopAllCoroutines();
			nvAgent.Stop();
			myHPBar.gameObject.SetActive(false);
			animation.clip = anim.die;
			animation.Play();
			return;
		}
		
		// Restarting HitAction on every hit makes a quick second blow replay the hit clip from the
		// start. Otherwise the earlier coroutine could switch to idle in the middle of the new
		// clip.
		StopAllCoroutines();
		StartCoroutine(HitAction());
	}
	
	/// <summary>The hit clip, then back to idle.</summary>
	IEnumerator HitAction()
	{
		animation.clip = anim.hit;
		animation.Play();
		yield return new WaitForSeconds(anim.hit.length);
		animation.clip = anim.idle;
		animation.Play();
	}
}
