using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial_Town : MonoBehaviour
{
    // NPC
    private GameObject faberCharacter;
    private PCAction faberAction;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Spawns the mentor and player face to face, then branches on tutorial step. Step 9 starts the
    /// talk, while steps 10 and 11 show system messages 88 and 89; a game resumed at step 11 hears
    /// the heal lesson's closing talk 25 again, whose end starts the raid. Any other step gets no
    /// prompt.
    /// </summary>
    public void TutorialStart()
    {
        faberCharacter = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameData.NPCModelData[0], 0);
        faberCharacter.AddComponent<PCAction>();
        faberAction = faberCharacter.GetComponent<PCAction>();
        faberAction.myName = Single.Instance.textData.npcName[Single.Instance.gameManager.nowLanguageType][0];
        faberAction.MeSetup();

        // The same reuse rule as in the raid scene: an existing player is refreshed rather than
        // created again.
        if (Single.Instance.gameManager.playerCharacter == null) { Single.Instance.gameManager.PCCharacterMake(); }
        else
        {
            Single.Instance.gameManager.pcAction.PC_SceneChangeRenew();
        }

        faberAction.AniChange(7, 0.2f);
        faberAction.tr.position = new Vector3(-1.04f, 0, -5.96f);
        faberAction.tr.rotation = Quaternion.Euler(0f, -90f, 0f);
        Single.Instance.gameManager.pcAction.AniChange(7, 0.2f);
        Single.Instance.gameManager.pcAction.tr.position = new Vector3(-4.37f, 0, -5.96f);
        Single.Instance.gameManager.pcAction.tr.rotation = Quaternion.Euler(0f, 90f, 0f);

        if (Single.Instance.gameManager.tutorialStepNum == 9)
        {
            StartCoroutine(EventTalk_0(22));
        }
        else if (Single.Instance.gameManager.tutorialStepNum == 10)
        {
            Single.Instance.gameManager.SystemMessageOn(22, 88);
        }
        else if (Single.Instance.gameManager.tutorialStepNum == 11)
        {
            Single.Instance.gameManager.SystemMessageOn(22, 89);
            StartCoroutine(EventTalk_0(25));
        }
    }

    /// <summary>
    /// A 1 s delay lets the scene settle before the talk event starts.
    /// </summary>
    IEnumerator EventTalk_0(int talk_event_num)
    {
        yield return new WaitForSeconds(1f);
        Single.Instance.gameManager.TalkEvent(talk_event_num);

        yield return null;
    }
}
