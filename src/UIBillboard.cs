using UnityEngine;

/// <summary>
/// Keeps the PC's talk frame ("UI_TalkFrame_PC") facing the scene camera; PCAction has it find
/// the new camera after a scene change (src/PCAction.cs:856).
/// </summary>
public class UIBillboard : MonoBehaviour
{
    public void MainCameraFind()
    {
        throw new System.NotImplementedException("D — Home");
    }
}
