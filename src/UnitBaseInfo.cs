using UnityEngine;

/// <summary>
/// Parts of a character model, set on the model prefab in the inspector and read with
/// GetComponent by the unit scripts (MercenaryAction, NPCAction, PCAction, PasserbyAction,
/// PasserbySlaveAction, TalkerAction, UnitBattleAction, PCAction_Make).
/// GameManager.MakeCharacter returns models that carry it.
/// </summary>
public class UnitBaseInfo : MonoBehaviour
{
    /// Where projectiles start (src/MercenaryAction.cs:272, src/NPCAction.cs:185).
    public Transform myFirePos;
    /// Shadow under the unit, with a SpriteRenderer swapped for a blood decal on death.
    public GameObject myShadow;
    /// Head bone; the fear face is parented to it (src/MercenaryAction.cs:607, src/NPCAction.cs:198).
    public Transform dummy_Head;
    /// Hand bones; buff effects are parented to them (src/MercenaryAction.cs:349-350).
    public Transform dummy_LeftHand;
    public Transform dummy_RightHand;
    /// Trail of a two-handed weapon, toggled by MercenaryAction (src/MercenaryAction.cs:433).
    public TrailRenderer myTwoHandTrailRender;
    /// Face expressions, one shown at a time (src/TalkerAction.cs:286-291).
    public GameObject[] myFace;
    public int myFaceMaxNum;
}
