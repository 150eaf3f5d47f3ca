using UnityEngine;

/// <summary>
/// Persistent sign-in and cloud-save object used by the options panel (src/UI_GameOption.cs:284-353)
/// and the start-up dialog (src/UI_Question.cs:114).
/// </summary>
public class BackEndManager : MonoBehaviour
{
    /// True once logged in; save and load are refused before (src/UI_GameOption.cs:284, 294, 467).
    public bool isNowLogin;
    /// True for the automatic login at start-up, false for a login from the options panel
    /// (src/UI_GameOption.cs:346).
    public bool isStartLogin;

    private void Awake()
    {
        Single.Instance.backEndManager = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InternetCheck()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }

    public void DataSaveToServerStart()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }

    public void GetDataInServerStart()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }

    public void GetSaveDataAgoTuto()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }
}
