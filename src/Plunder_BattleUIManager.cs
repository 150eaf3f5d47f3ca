/*
 * Drives the bottom summon bar for the plunder battle. UI_Ini hides the summon area, fills
 * parallel standby lists from the eight saved lineup entries, draws one button per standby orc and
 * fades the screen in from black. SummonCall toggles which button is selected. A left-button
 * release that misses UI-layer colliders and lands on a "Land"-tagged collider summons the
 * selected orc at the hit point through the battle manager. The orc then leaves the standby lists,
 * the bar is redrawn, and the last remaining entry is selected automatically.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Plunder_BattleUIManager : MonoBehaviour {

    GameObject summonArea;

    #region- UI 변수들 -

    /// <summary>
    /// 하단 소환 UI
    /// </summary>
    [Header("하단 소환 UI")]
    public UIButton[] summon_Buttons;
    public UISprite[] summonOrcIcon_Sprites;
    public UISprite[] summonOrcGradeFrame_Sprites;
    public UISprite[] summonSelect_Sprites;
    public UILabel[] summonFame_Labels;
    public UISprite[] summonClassIcon_Sprits;
    public UILabel[] summonLevel_Labels;

    #endregion
    #region- 한나개발 -
    public Camera ui_Camera;
    public Camera main_Camera;
    #endregion

    /// <summary>
    /// Index into the standby lists and buttons, or -1 for none. standBySummonOrc holds lineup
    /// strings and standBynum the matching lineup slots, kept in the same order.
    /// </summary>
    int nowSummonSelectNum = -1;
    ArrayList standBySummonOrc = new ArrayList();
    ArrayList standBynum = new ArrayList();

    private void Awake()
    {
        Single.Instance.plunder_BattleUIManager = this;
    }

    void Start () {
	}
    

	void Update () {

        if (Input.GetMouseButtonUp(0))
        {

            // Checked first so a release over a UI collider never also summons onto the ground
            // behind it.
            Ray uiRay = ui_Camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit uiHit;
            if (Physics.Raycast(uiRay, out uiHit, float.MaxValue))
            {
                if (uiHit.collider.gameObject.layer == LayerMask.NameToLayer("UI"))
                {
                    return;
                }
            }


            Ray ray = main_Camera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.green);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, float.MaxValue))
            {
                if (hit.collider.tag.StartsWith("Hero", System.StringComparison.Ordinal))
                {

                }
                else if (hit.collider.tag.StartsWith("Land", System.StringComparison.Ordinal))
                {
                    if (nowSummonSelectNum != -1)
                    {
                        OrcSummon(hit.point);
                    }
                }
            }
        }

    }


    #region- UI 인포메이션 설정 함수들 -
    public void UI_Ini()
    {


        summonArea = GameObject.FindGameObjectWithTag("SummonArea");
        summonArea.SetActive(false);

        // 소환 관련
        SummonUIIni();



        StartCoroutine(FadeOut());


    }



    void SummonUIIni()
    {

        for (int i = 0; i < 8; i++)
        {
            
            string lineupStr = SPrefs.GetString("BattleLineUP" + i);

            // 메인 캐릭터 , 여성 노비 .남성 노비등 기본 골드로 얻을 수 있는 유닛들은 보이지 않게 처리 했었음.
            if (lineupStr.Split(',')[0] != "0")
            {
                // Inserting at the front reverses slot order: filled slots 1, 4 and 6 become
                // standby [6, 4, 1], so button 0 shows slot 6.
                standBySummonOrc.Insert(0, lineupStr);
                standBynum.Insert(0, i);
            }
        }
        SummonUIRenew();
    }

    void SummonUIRenew()
    {
        int orcCount = standBySummonOrc.Count;
        for (int i = 0; i < orcCount; i++)
        {
            string orcStr = (string)standBySummonOrc[i];
            string[] orcInfo = orcStr.Split(',');
            int orcNum = int.Parse(orcInfo[0]);
                        
            summon_Buttons[i].gameObject.SetActive(true);            
                summonOrcIcon_Sprites[i].spriteName = orcNum.ToString();

            summonSelect_Sprites[i].gameObject.SetActive(false);


            // Field 1 is a bonus shown as "+n" and hidden when "0"; field 3 picks the grade frame
            // and field 2 is the level.
            if (orcInfo[1] == "0")
            {
                summonFame_Labels[i].gameObject.SetActive(false);
            }
            else
            {
                summonFame_Labels[i].gameObject.SetActive(true);
                summonFame_Labels[i].text = "+" + orcInfo[1];
            }

            summonOrcGradeFrame_Sprites[i].spriteName = "GradeFrame" + orcInfo[3];
            summonClassIcon_Sprits[i].spriteName = "ClassIcon" + Single.Instance.gameData.orcData[orcNum][1].ToString();
            summonLevel_Labels[i].text = int.Parse(orcInfo[2]).ToString();
        }

        // Hides every button past the standby count, up to eight.
        int minusNum = 8 - standBySummonOrc.Count;

        for (int i = 0; i < minusNum; i++)
        {
            summon_Buttons[orcCount + i].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 소환 스킬 콜
    /// </summary>
    /// <param name="num"></param>
    public void SummonCall(int num)
    {


        // Clears the highlight on every visible button before applying the new selection.
        for (int i = 0; i < standBynum.Count; i++)
        {
            summonSelect_Sprites[i].gameObject.SetActive(false);
        }

        // Selecting the already-selected button deselects it and hides the summon area.
        if (nowSummonSelectNum == num)
        {
            nowSummonSelectNum = -1;
            summonArea.SetActive(false);
        }
        else
        {
            nowSummonSelectNum = num;
            summonArea.SetActive(true);
            summonSelect_Sprites[num].gameObject.SetActive(true);
        }

    }

    #endregion


    void OrcSummon(Vector3 pos)
    {
        // Converts the standby index to its lineup slot before both lists drop that entry.
        Single.Instance.plunder_BattleManager.OrcBattleStart((int)standBynum[nowSummonSelectNum], pos);

        standBySummonOrc.RemoveAt(nowSummonSelectNum);
        standBynum.RemoveAt(nowSummonSelectNum);

        SummonUIRenew();
        if (standBynum.Count > 0)
        {
            nowSummonSelectNum = -1;
            // Resetting to -1 first makes SummonCall select the last entry instead of toggling it
            // off.
            SummonCall(standBynum.Count - 1);
        }
        else
        {
            nowSummonSelectNum = -1;
            summonArea.SetActive(false);
        }

    }

    IEnumerator FadeOut()
    {
        blackBack.gameObject.SetActive(true);
        // A depth of 10000 keeps the black overlay above other widgets.
        blackBack.depth = 10000;
        blackBack.alpha = 1f;

        bool isgo = true;
        while (isgo)
        {
            // Alpha drops by 0.05 every 0.05 seconds, about 20 steps or roughly one second, before
            // the overlay is hidden.
            blackBack.alpha -= 0.05F;
            yield return new WaitForSeconds(0.05F);

            if (blackBack.alpha <= 0f)
            {
                blackBack.alpha = 0f;
                isgo = false;
            }
        }

        blackBack.gameObject.SetActive(false);

        yield return null;
    }


    public UIWidget blackBack;
}
