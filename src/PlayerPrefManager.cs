using UnityEngine;

/// <summary>
/// Persistent start-up object: holds the sound manager's object and starts the game once the
/// login phase is over (src/UI_Question.cs:105-147).
/// </summary>
public class PlayerPrefManager : MonoBehaviour
{
    /// Carries SoundManager; character creation turns it off and the scenes turn it on again
    /// (src/SceneSC_ChaCreat.cs:45, 323; src/TownManager.cs:95).
    public GameObject soundManagerObj;

    private void Awake()
    {
        Single.Instance.playerPrefManager = this;
        DontDestroyOnLoad(gameObject);
    }

    public void GameStart()
    {
        throw new System.NotImplementedException("B — The start");
    }
}
