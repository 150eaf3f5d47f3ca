using UnityEngine;

/// <summary>
/// Keeps its object alive through scene loads. PCAction adds it to the PC's gathering hit effect
/// (src/PCAction.cs:103), which is created once and reused after a scene change.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
