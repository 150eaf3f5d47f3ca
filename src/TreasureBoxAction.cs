/*
 * Manages one reusable treasure-box object. FirstCall caches its Transform, colours the name label
 * by myGrade, and parks the box inactive at x 5000. Mesetup then stores the drop details, picks
 * the label text by lock state and moves the box into place. GotoIdlePosCall waits half a second,
 * reports the stored fields to the battle UI manager's BoxGetCall, and parks the box again.
 * FirstCall must run before MoveTo or IdlePosGoAndActiveFalse, because both use myTr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxAction : MonoBehaviour {

    public Transform myTr;

    public int myGrade;

    public int myIndex;

    public bool isLock;

    public UILabel myNameLabel;

    public Vector3 myIdlePos;

    public bool isWhiteBoxEquip;
    public int myNum;

    public int monGrade;
    public bool isBossFirstKill;

    /// <summary>
    /// Set by Mesetup, and cleared by Start and whenever the box is parked.
    /// </summary>
    public bool isMeActive;

    void Start()
    {
        isMeActive = false;
    }

    void Update()
    {
        
    }

    public void Mesetup(Vector3 mov_pos, int index_num, bool is_lock, bool is_white_box_equip, int mon_Grade, bool is_boss_first_kill) {
        isMeActive = true;
        myIndex = index_num;
        isLock = is_lock;

        monGrade = mon_Grade;
        isWhiteBoxEquip = is_white_box_equip;
        isBossFirstKill = is_boss_first_kill;


        if(is_lock) {

            myNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][664];
        }
        else{

            myNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][663];
        }
        

        MoveTo(mov_pos);
    }

    public void MoveTo(Vector3 mov_pos) {

        myTr.localPosition = mov_pos;
    }

    public void FirstCall (int my_num) { 

        myNum = my_num;
        myTr = base.gameObject.GetComponent<Transform>();
        myNameLabel.color = Single.Instance.gameData.gradeColor [myGrade];

        myIdlePos = new Vector3 (5000f, 0f, 0f);

        IdlePosGoAndActiveFalse ();
    }

    public void IdlePosGoAndActiveFalse () {

        myTr.localPosition = myIdlePos;
        isMeActive = false;
        this.gameObject.SetActive (false);
    }

    public void GotoIdlePosCall () {
        StartCoroutine (GotoIdlePos ());
    }

    IEnumerator GotoIdlePos () {

        yield return new WaitForSeconds (0.5f);

        // Reports the values last stored by FirstCall and Mesetup, in the order BoxGetCall takes
        // them.
        Single.Instance.defense_BattleUIManager.BoxGetCall (myGrade, myIndex, isLock, isWhiteBoxEquip, myNum, monGrade, isBossFirstKill);

        IdlePosGoAndActiveFalse ();
        yield return null;
    }
}
