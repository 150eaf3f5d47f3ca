/*
 * Sound playback for the game, plus Single, a lazily created holder of manager references that
 * other code reads through Single.Instance. SoundManager registers itself in that holder on Awake.
 * Start reads a comma-separated "SoundOption" preference whose first two fields turn music and
 * effects on when they equal "1". Music changes, fade-outs and fade-ins run as coroutines on the
 * shared bgmAS source, and their handles are kept so each call can stop the fades still in
 * progress before starting its own. Effect methods return early while isSfx is false and play
 * clips from fixed arrays on dedicated sources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One shared object per process holding public manager references. Each manager stores itself
/// here, as SoundManager does in Awake, so a field stays null until its owner has run.
/// </summary>
public sealed class Single
{
    /// <summary>
    /// volatile makes a write by the creating thread visible to threads that do the unlocked null
    /// check in Instance.
    /// </summary>
    private static volatile Single uniqueInstance;
    private static object _lock = new object();

    public TownManager townManager;
    public GameManager gameManager;
    public Plunder_BattleManager plunder_BattleManager; // 약탈 Manager
    public Plunder_BattleUIManager plunder_BattleUIManager; // 약탈 Manager
    public PlayerPrefManager playerPrefManager;
    public TextData textData;
    public GameData gameData;

    public Defense_BattleManager defense_BattleManager; // 수비 Manager
    public Defense_BattleUIManager defense_BattleUIManager; // 수비 Manager

    public WorldControlManager worldControlManager;
    public HomeManager homeManager;
    public BattleManager battleManager;
    public ArenaManager arenaManager;
    public ResourceManager resourceManager;
    public PCCampManager pcCampManager;
    public Event_OrcRaid event_OrcRaid;
    public SoundManager soundManager;
    public BackEndManager backEndManager;
    
    /// <summary>
    /// Because the constructor is private, Instance is the only place that creates the object.
    /// </summary>
    private Single() { } // 생성자에 private 붙임.

    public static Single Instance
    {
        get
        {
            // The outer check skips the lock once the object exists. The inner check under the
            // lock stops two threads that both saw null from each creating one.
            if (uniqueInstance == null)
            {
                lock (_lock)
                {
                    if (uniqueInstance == null)
                    {
                        uniqueInstance = new Single();
                    }
                }
            }
            return uniqueInstance;
        }
    }
}

public class SoundManager : MonoBehaviour
{
    public bool isBgm;
    public bool isSfx;

    public AudioSource bgmAS;
    public AudioSource[] hitAS = new AudioSource[3];
    public AudioSource chaAS;
    /// <summary>
    /// True while a track is playing or fading in. BgmChange reads it to decide whether the current
    /// track must fade out first, and BgmOff clears it.
    /// </summary>
    private bool isNowBgm;

    /// <summary>
    /// Handles to running fade coroutines, kept so StopCoroutine can cancel them. A null handle
    /// means that fade is not running.
    /// </summary>
    private IEnumerator Coru_BgmOff, Coru_BgmOn, Coru_BgmChange;

    public AudioSource getGoldAs;

    /// <summary>
    /// Target music volume, 0.7 when music is enabled and 0 otherwise. The fade loops stop raising
    /// the volume once they reach it.
    /// </summary>
    public float bgmMaxVolum;

    /// 0 : 오크 종족 등장
    public AudioSource OrcSommon;
    /// 0 : 스킬 시작 소리
    public AudioSource SkillStart;
    /// 0 : 힐 스킬 사운드
    public AudioSource SkillFX_Heal;
    /// 근접 스킬 사운드
    public AudioSource SkillFX_Melee;
    /// 원거리 스킬 사운드
    public AudioSource SkillFX_Range;
    /// 법사 스킬 사운드
    public AudioSource SkillFX_Mage;
    public AudioSource pcSkillFX;
    /// 0 : 노말 공격, 1 : 단검 : 2 : 양손 무기
    public AudioClip[] hitAC = new AudioClip[6];
    public AudioClip[] chaAC = new AudioClip[20];
    /// 0 : 코인소리, 1 : 공지 팝업, 2 : 황금 종, 3: 웨이브 시작, 4: 웨이브 추가, 5: 몬스터 나와라!
    public AudioClip[] globalAC = new AudioClip[6];
    /// 0 : 불타는 화살1(궁수), 1 : 불타는화살2 
    /// 11 : 도적, 12 : 궁수, 13: 법사 3: 그림자 돌진, 5: 회피 사격, 6: 독기 폭발, 10: 젤리변신기, 15 : 냉동기 5맞았을따,
    /// 21: 독액 도포(광대), 25 : 속사화살(광대), 26 : 지뢰 (광대), 27 : 저격 (광대), 28 : 도약(풍수)
    public AudioClip[] skillSound = new AudioClip[30];

    void Awake()
    {
        // Runs in Awake so the reference is set before other objects' Start methods look it up.
        Single.Instance.soundManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Coru_BgmOff = null;
        Coru_BgmOn = null;

        // Field 0 of the preference controls music and field 1 controls effects. For "1,0", music
        // is on and effects are off.
        string[] playerPrefsOption = SPrefs.GetString("SoundOption").Split(',');
        if(playerPrefsOption[0] == "1")
        {
            isBgm = true;
        }
        else
        {
            isBgm = false;
        }

        if(playerPrefsOption[1] == "1")
        {
            isSfx = true;
        }
        else
        {
            isSfx = false;
        }

        isNowBgm = false;
        bgmAS.loop = true;

        if (isBgm)
        {
            // With music disabled the target is 0, so later fades play the clip silently.
            bgmMaxVolum = 0.7f;
        }
        else
        {
            bgmMaxVolum = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HitFXCall(int hit_type)
    {
        if (isSfx == false)
        {
            return;
        }

        // Type 0 uses Random.Range with an int exclusive upper bound, which picks one of hitAC[0]
        // to hitAC[3]. Types 1 and 2 use clips 4 and 5 on their own sources. Any other type plays
        // nothing.
        switch(hit_type)
        {
            case 0:
                hitAS[0].PlayOneShot(hitAC[Random.Range(0, 4)]);
                break;
            case 1:
                hitAS[1].PlayOneShot(hitAC[4]);
                break;
            case 2:
                hitAS[2].PlayOneShot(hitAC[5]);
                break;
        }
    }

    public void HitFXCall_Enemy(int hit_type)
    {

    }

    /// 0: 마을, 1: 마을 최강, 2: 수호자, 3: 약탈 데이, 4: 약탈 나이트, 5: 약탈기, 6: 평정 디펜스, 7 : 평정 600, 8 : 오크로드 리벤지, 9 : 오크로드 보스
    public void BgmCall(int type)
    {
        // Kept in Coru_BgmChange so that BgmOffCall can stop a change that is still fading.
        Coru_BgmChange = BgmChange(type);
        StartCoroutine(Coru_BgmChange);
    }

    private IEnumerator BgmChange(int type)
    {
        if (isBgm)
        {
            bgmMaxVolum = 0.7f;
        }
        else
        {
            bgmMaxVolum = 0.0f;
        }
        // The volume jumps to the target here, so the fade-out below always starts from 0.7, or
        // from 0 when music is off.
        bgmAS.volume = bgmMaxVolum;
        AudioClip bgm = null;
        // Types 0 and 6 load the same track. A type outside 0 to 9 leaves bgm null, and that null
        // is assigned as the clip below.
        switch (type)
        {
            case 0:
                bgm = Resources.Load("Sound/BGM/Go to Success_looped", typeof(AudioClip)) as AudioClip;
                break;
            case 1:
                bgm = Resources.Load("Sound/BGM/Casual Theme_5", typeof(AudioClip)) as AudioClip;
                break;
            case 2:
                bgm = Resources.Load("Sound/BGM/Casual Theme_1", typeof(AudioClip)) as AudioClip;
                break;
            case 3:
                bgm = Resources.Load("Sound/BGM/Why_Did_You_Do_It", typeof(AudioClip)) as AudioClip;
                break;
            case 4:
                bgm = Resources.Load("Sound/BGM/Ambient 05", typeof(AudioClip)) as AudioClip;
                break;
            case 5:
                bgm = Resources.Load("Sound/BGM/Locally_Sourced", typeof(AudioClip)) as AudioClip;
                break;
            case 6:
                bgm = Resources.Load("Sound/BGM/Go to Success_looped", typeof(AudioClip)) as AudioClip;
                break;
            case 7:
                bgm = Resources.Load("Sound/BGM/Funny Horror", typeof(AudioClip)) as AudioClip;
                break;
            case 8:
                bgm = Resources.Load("Sound/BGM/Medieval_Theme_3", typeof(AudioClip)) as AudioClip;
                break;
            case 9:
                bgm = Resources.Load("Sound/BGM/BattleTheme_Boss", typeof(AudioClip)) as AudioClip;
                break;
        }

        // off코루틴 도는 상태(화면 현재 없는 상황) 여기 들어오면?
        //1) 원래 ON  컨텐츠에 들어와 있지 않았을 때, 바로 BgmOn 코루틴으로 넘아가기
        //2) 원래 OFF 컨텐츠에 들어와 있었을 때 ( 중첩되서 들어왔다.)
        //   -> 바로 BgmOn으로 들어가지 않고 BgmOff 코루틴을 종료
        if(Coru_BgmOff != null)
        {
            StopCoroutine(Coru_BgmOff);
            Coru_BgmOff = null;
        }
        else if(isNowBgm)
        {
            // 20 steps of 0.05 every 0.02 s lower the volume by 1.0 over at least 0.4 s.
            for(int i=0; i<20; i++)
            {
                bgmAS.volume -= 0.05f;
                yield return new WaitForSeconds(0.02f);
            }
        }

        isNowBgm = true;

        bgmAS.volume = 0;
        bgmAS.clip = bgm;
        bgmAS.Play();

        // isBgm is read again because it can change while the coroutine is waiting. BgmOn, for
        // example, sets it to true.
        if (isBgm)
        {
            bgmMaxVolum = 0.7f;
        }
        else
        {
            bgmMaxVolum = 0.0f;
        }

        // The check caps the rise at the target. With a target of 0.7, 14 steps are enough and the
        // remaining 6 iterations only wait.
        for(int i = 0; i<20; i++)
        {
            if(bgmAS.volume < bgmMaxVolum)
            {
                bgmAS.volume += 0.05f;
            }

            yield return new WaitForSeconds(0.02f);
        }

        if (isBgm)
        {
            bgmMaxVolum = 0.7f;
        }
        else
        {
            bgmMaxVolum = 0.0f;
        }
        // Snaps the volume to the exact target after float steps such as 14 × 0.05.
        bgmAS.volume = bgmMaxVolum;
    }

    // 끄기는 off는 아예 off만 할 수 있게.
    // off + {on}
    public void BgmOffCall()
    {
        // All three fades are stopped first so that no running fade keeps raising the volume
        // against this fade-out.
        if (Coru_BgmOff != null)
        {
            StopCoroutine(Coru_BgmOff);
            Coru_BgmOff = null;
        }

        if (Coru_BgmOn != null)
        {
            StopCoroutine(Coru_BgmOn);
            Coru_BgmOn = null;
        }

        if (Coru_BgmChange != null)
        {
            StopCoroutine(Coru_BgmChange);
            Coru_BgmChange = null;
        }

        Coru_BgmOff = BgmOff();

        StartCoroutine(Coru_BgmOff);
    }

    private IEnumerator BgmOff()
    {
        for (int i = 0; i < 20; i++)
        {
            bgmAS.volume -= 0.05f;
            yield return new WaitForSeconds(0.02f);
        }

        // The target is zeroed and isNowBgm cleared, so a later BgmChange starts its track without
        // fading out first.
        bgmMaxVolum = 0.0f;
        bgmAS.volume = 0;
        isNowBgm = false;
    }

    public void ChaSoundCall(int sound_type, bool is_loop = false)
    {
        if (isSfx == false)
        {
            return;
        }

        // Play on a single source replaces whatever was playing, so a new character sound cuts off
        // the previous one. A looped sound keeps playing until ChaSoundStop.
        chaAS.loop = is_loop;
        chaAS.clip = chaAC[sound_type];
        chaAS.Play();
    }

    public void ChaSoundStop()
    {
        // Not gated by isSfx, so a looping sound can still be stopped after effects are turned
        // off.
        chaAS.Stop();
    }

    public void GetGoldSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }

        // All of the global one-shots share getGoldAs. PlayOneShot lets them overlap instead of
        // cutting each other off.
        getGoldAs.PlayOneShot(globalAC[0]);
    }

    public void MessagePopupSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }

        getGoldAs.PlayOneShot(globalAC[1]);
    }

    public void GoldenBellSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        getGoldAs.PlayOneShot(globalAC[2]);
    }

    public void WaveStartSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        getGoldAs.PlayOneShot(globalAC[3]);
    }

    public void WaveAddSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        getGoldAs.PlayOneShot(globalAC[4]);
    }
    public void DefenseClearSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        getGoldAs.PlayOneShot(globalAC[5]);
    }

    public void SummonSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        // Play uses the clip assigned to the source itself, not one taken from the clip arrays.
        OrcSommon.Play();
    }

    public void SkillStartSoundOn()
    {
        if (isSfx == false)
        {
            return;
        }
        SkillStart.Play();
    }

    public void PCSkillSoundOn(int sound_num)
    {
        if (isSfx == false)
        {
            return;
        }
        // Each skill method indexes the same skillSound table but plays on its own source, so
        // skills of different classes can sound at once.
        pcSkillFX.PlayOneShot(skillSound[sound_num]);
    }

    public void HealerSkillSoundOn(int sound_num)
    {
        if (isSfx == false)
        {
            return;
        }
        SkillFX_Heal.PlayOneShot(skillSound[sound_num]);
    }

    public void MeleeSkillSoundOn(int sound_num)
    {
        if (isSfx == false)
        {
            return;
        }
        SkillFX_Melee.PlayOneShot(skillSound[sound_num]);
    }
    public void RangeSkillSoundOn(int sound_num)
    {
        if (isSfx == false)
        {
            return;
        }
        SkillFX_Range.PlayOneShot(skillSound[sound_num]);
    }
    public void MageSkillSoundOn(int sound_num)
    {
        if (isSfx == false)
        {
            return;
        }
        SkillFX_Mage.PlayOneShot(skillSound[sound_num]);
    }

    public void BgmOnCall()
    {
        if (Coru_BgmOn != null)
        {
            StopCoroutine(Coru_BgmOn);
            Coru_BgmOn = null;
        }

        if (Coru_BgmOff != null)
        {
            StopCoroutine(Coru_BgmOff);
            Coru_BgmOff = null;
        }

        Coru_BgmOn = BgmOn();

        StartCoroutine(Coru_BgmOn);
    }

    private IEnumerator BgmOn()
    {
        // The target is set to 0.7 even if music was disabled. The fade-in here restores the level
        // after BgmOff.
        bgmMaxVolum = 0.7f;

        // The volume rises in 0.05 steps, and 14 steps take it from 0 to 0.7. After the loop it is
        // snapped to exactly 0.7 to remove float drift.
        for (int i = 0; i < 20; i++)
        {
            if (bgmAS.volume < bgmMaxVolum)
            {
                bgmAS.volume += 0.05f;
            }

            yield return new WaitForSeconds(0.02f);
        }

        bgmAS.volume = bgmMaxVolum;
        isNowBgm = true;
        // Setting isBgm makes later BgmChange calls use 0.7 as the target.
        isBgm = true;
    }
}
