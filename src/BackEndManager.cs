using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent sign-in and cloud-save object used by the options panel (src/UI_GameOption.cs:284-353)
/// and the start-up dialog (src/UI_Question.cs:114). It starts the game: the start-up login reports
/// through UI_Question or goes straight on, and always ends in PlayerPrefManager.GameStart.
/// Result codes: UI_GameOption.HoldOnEnd 2 no connection, 6 signed in, 8 error (+ message), 9 saved,
/// 10 loaded, 11 no save on the server; UI_Question.Q_Call (start-up, each ends in GameStart) 1 server
/// save loaded, 2 no connection, 3 server error (+ message), 5 load the server save?, 6 automatic
/// sign-in failed.
/// </summary>
public class BackEndManager : MonoBehaviour
{
    /// True once logged in; save and load are refused before (src/UI_GameOption.cs:284, 294, 467).
    public bool isNowLogin;
    /// True for the automatic login at start-up, false for a login from the options panel
    /// (src/UI_GameOption.cs:346).
    public bool isStartLogin;

    /// The boot scene's dialogs (neither is in Single).
    public UI_GameOption ui_GameOption;
    public UI_Question ui_Question;

    /// The signed-in player on the server.
    private string playerId;

    private void Awake()
    {
        Single.Instance.backEndManager = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>The start-up login, which starts the game.</summary>
    private void Start()
    {
        isStartLogin = true;
        InternetCheck();
    }

    /// <summary>Checks that the server answers, then logs in.</summary>
    public void InternetCheck()
    {
        if (!SaveServer.IsReachable())
        {
            isNowLogin = false;
            if (isStartLogin)
            {
                ui_Question.Q_Call(2, string.Empty);
            }
            else
            {
                ui_GameOption.HoldOnEnd(2, string.Empty);
            }
            return;
        }

        if (isStartLogin)
        {
            StartLogin();
        }
        else
        {
            Login();
        }
    }

    /// <summary>The login the player asks for in the options panel.</summary>
    private void Login()
    {
        try
        {
            playerId = SaveServer.SignIn();
            isNowLogin = true;
            ui_GameOption.HoldOnEnd(6, string.Empty);
        }
        catch (Exception e)
        {
            isNowLogin = false;
            ui_GameOption.HoldOnEnd(8, e.Message);
        }
    }

    /// <summary>
    /// The silent login at start: a player who never signed in on this device starts without it. A
    /// signed-in player without a character of their own is offered the save kept on the server.
    /// </summary>
    private void StartLogin()
    {
        try
        {
            playerId = SaveServer.AutoSignIn();
        }
        catch (Exception)
        {
            isNowLogin = false;
            ui_Question.Q_Call(6, string.Empty);
            return;
        }

        isNowLogin = playerId != null;
        if (!isNowLogin || SPrefs.HasKey("ChaName"))
        {
            Single.Instance.playerPrefManager.GameStart();
            return;
        }

        Dictionary<string, object> save;
        try
        {
            save = SaveServer.Download(playerId);
        }
        catch (Exception e)
        {
            ui_Question.Q_Call(3, e.Message);
            return;
        }

        if (save == null)
        {
            Single.Instance.playerPrefManager.GameStart();
        }
        else
        {
            ui_Question.Q_Call(5, string.Empty);
        }
    }

    /// <summary>Uploads every saved key.</summary>
    public void DataSaveToServerStart()
    {
        try
        {
            SPrefs.Save();
            SaveServer.Upload(playerId, SPrefs.ExportAll());
            ui_GameOption.HoldOnEnd(9, string.Empty);
        }
        catch (Exception e)
        {
            ui_GameOption.HoldOnEnd(8, e.Message);
        }
    }

    /// <summary>Puts the server's save back in place of the local one and restarts the game in it.</summary>
    public void GetDataInServerStart()
    {
        Dictionary<string, object> save;
        try
        {
            save = SaveServer.Download(playerId);
        }
        catch (Exception e)
        {
            ui_GameOption.HoldOnEnd(8, e.Message);
            return;
        }

        if (save == null)
        {
            ui_GameOption.HoldOnEnd(11, string.Empty);
            return;
        }

        SaveDataApply(save);
        Single.Instance.playerPrefManager.GameStart();
        ui_GameOption.HoldOnEnd(10, string.Empty);
    }

    /// <summary>Start-up, Yes to "load the server save?": the answer comes after the dialog has closed.</summary>
    public void GetSaveDataAgoTuto()
    {
        StartCoroutine(SaveDataAgoTutoLoad());
    }

    /// <summary>Loads the server's save; the dialog that reports it then starts the game.</summary>
    IEnumerator SaveDataAgoTutoLoad()
    {
        yield return null;

        try
        {
            Dictionary<string, object> save = SaveServer.Download(playerId);
            if (save == null)
            {
                throw new InvalidOperationException("no save on the server");
            }
            SaveDataApply(save);
        }
        catch (Exception e)
        {
            ui_Question.Q_Call(3, e.Message);
            yield break;
        }
        ui_Question.Q_Call(1, string.Empty);
    }

    /// <summary>
    /// Replaces the local save and reloads what the persistent objects read from it only at start, so
    /// none of them writes its old values back (the equipment panel reloads itself when opened).
    /// </summary>
    private void SaveDataApply(Dictionary<string, object> save)
    {
        GameManager gameManager = Single.Instance.gameManager;
        SPrefs.ImportAll(save);
        gameManager.PlayerDataLoad();
        gameManager.inventoryAction.InventoryDataIni();
        gameManager.inventoryAction.InventoryUIIni();
        gameManager.ui_quickSlot.QuickSlotDataIni();
    }
}
