/*
 * Plays scripted gesture animations and face changes for a talking character. MeSetup must run
 * first: it caches UnitBaseInfo, adds an Animation component and registers the shared npcAniClips
 * by name, and AniCall, AniChange and FaceChange all depend on this. AniCall plays one gesture
 * clip and then settles on a resting clip. FaceCall alternates two faces three times and then
 * blinks endlessly by toggling face objects. Each call keeps its coroutine handle so it can stop
 * its own previous run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkerAction : MonoBehaviour {
    
    public UnitBaseInfo unitBase;

    public Animation myAnimation;
    public AnimationClip[] animations;
    int nowAniClipNum;

    /// <summary>
    /// These handles let AniCall and FaceCall each stop their own previous coroutine. The two kinds
    /// are separate, so a gesture and a face sequence can run at the same time.
    /// </summary>
    IEnumerator Coru_AniDelayChange;
    IEnumerator Coru_FaceMove;

    public Transform tr;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void MeSetup() {

        unitBase = GetComponent<UnitBaseInfo> ();

        myAnimation = gameObject.AddComponent<Animation>();

        tr = GetComponent<Transform> ();

        for(int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++) {
            myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
        }

        animations = Single.Instance.gameManager.npcAniClips;
        nowAniClipNum = -1;
    }

    /// <summary>
    /// Maps ani_num to a gesture clip, a hold time equal to that clip's full length, and a clip to
    /// settle on afterwards. Cases 0–5 and 7–9 settle on 7, case 6 settles on 6, and case 10
    /// settles on 0. An unmapped value leaves all three at zero, giving clip 0 with no hold.
    /// </summary>
    public void AniCall (int ani_num) {
        
        if (Coru_AniDelayChange != null) {
            StopCoroutine (Coru_AniDelayChange);
            Coru_AniDelayChange = null;
        }

        int start_ani = 0;
        int stop_ani = 0;

        float delay_time = 0f;

        switch (ani_num) {

            case 0:
                start_ani = 5;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 1:
                start_ani = 11;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 2:
                start_ani = 18;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 3:
                start_ani = 15;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 4:
                start_ani = 10;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 5:
                start_ani = 7;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 6:
                start_ani = 0;
                delay_time = animations[start_ani].length;
                stop_ani = 6;
                break;

            case 7:
                start_ani = 12;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 8:
                start_ani = 13;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 9:
                start_ani = 8;
                delay_time = animations[start_ani].length;
                stop_ani = 7;
                break;

            case 10:
                start_ani = 0;
                delay_time = animations[start_ani].length;
                stop_ani = 0;
                break;
        }

        Coru_AniDelayChange = AniDelayChange (start_ani, stop_ani, delay_time);
        StartCoroutine (Coru_AniDelayChange);
    }

    /// <summary>
    /// Snaps to clip 7 with no fade, waits 0.3 s, cross-fades into the gesture, waits delay_time,
    /// then fades to stop_ani. For ani_num 3 this shows clip 7, then clip 15 from 0.3 s, then clip
    /// 7 again at 0.3 s plus the length of clip 15. The handle is nulled at the end so AniCall does
    /// not stop a finished coroutine.
    /// </summary>
    IEnumerator AniDelayChange(int start_ani, int stop_ani, float delay_time)
    {
        AniChange (7, 0);

        yield return new WaitForSeconds (0.3f);
        AniChange (start_ani, 0.2f);

        yield return new WaitForSeconds (delay_time);
        AniChange (stop_ani, 0.3f);

        
        Coru_AniDelayChange = null;

        yield return null;
    }

    /// <summary>
    /// -1 stops all clips. Any other index cross-fades over time seconds, and a time of 0 switches
    /// at once.
    /// </summary>
    public void AniChange (int num, float time)
    {
        if(num == -1) {
            myAnimation.Stop();
            return;
        }

        myAnimation.CrossFade(animations[num].name, time);
        nowAniClipNum = num;
    }

    /// <summary>
    /// Maps type to a base face, a talking face and an idle face, where -1 means no face is shown.
    /// Unmapped types use face 0 for all three.
    /// </summary>
    public void FaceCall (int type) {

        if (Coru_FaceMove != null) {
            StopCoroutine (Coru_FaceMove);
            Coru_FaceMove = null;
        }

        int face_num = 0;
        int talk_start_num = 0;
        int idle_num = 0;

        switch(type) {

            case 0:
                face_num = -1;
                talk_start_num = 5;
                idle_num = -1;
                break;
            case 1:
                face_num = 8;
                talk_start_num = 5;
                idle_num = 8;
                break;
            case 2:
                face_num = 6;
                talk_start_num = 10;
                idle_num = 6;
                break;
            case 3:
                face_num = 7;
                talk_start_num = 5;
                idle_num = 7;
                break;
            case 4:
                face_num = 14;
                talk_start_num = 2;
                idle_num = 14;
                break;
            case 5:
                face_num = -1;
                talk_start_num = 14;
                idle_num = 14;
                break;
            case 6:
                face_num = 0;
                talk_start_num = 0;
                idle_num = 0;
                break;
            case 7:
                face_num = 4;
                talk_start_num = 4;
                idle_num = 4;
                break;
            case 8:
                face_num = 2;
                talk_start_num = 2;
                idle_num = 2;
                break;
            case 9:
                face_num = 12;
                talk_start_num = 12;
                idle_num = 12;
                break;
            case 10:
                face_num = 12;
                talk_start_num = 12;
                idle_num = 12;
                break;
            case 11:
                face_num = -1;
                talk_start_num = 5;
                idle_num = 4;
                break;
        }

        Coru_FaceMove = FaceMove (face_num, talk_start_num, idle_num);
        StartCoroutine (Coru_FaceMove);
    }

    /// <summary>
    /// Alternates the talk face for 0.35 s and the base face for 0.1 s, three times, for 1.35 s in
    /// total. It then blinks forever: face 13 for 0.2 s, then the idle face for 1.8 s, a 2 s cycle.
    /// It ends only when FaceCall stops it.
    /// </summary>
    IEnumerator FaceMove (int base_num, int talk_num, int idle_num) {

        for (int i = 0; i < 3; i++) {

            FaceChange (talk_num);
            yield return new WaitForSeconds (0.35f);

            FaceChange (base_num);
            yield return new WaitForSeconds (0.1f);
        }

        while (true) {

            FaceChange (13);
            yield return new WaitForSeconds (0.2f);

            FaceChange (idle_num);
            yield return new WaitForSeconds (1.8f);
        }
    }

    /// <summary>
    /// Hides the first myFaceMaxNum faces, then shows num unless it is -1. num must be a valid
    /// index into myFace.
    /// </summary>
    void FaceChange (int num) {

        for(int i = 0; i < unitBase.myFaceMaxNum; i++) {
            unitBase.myFace[i].gameObject.SetActive(false);
        }

        if (num != -1) {
            unitBase.myFace[num].gameObject.SetActive(true);
        }
    }
}
