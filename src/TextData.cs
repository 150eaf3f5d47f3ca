/*
 * Holds game text tables as public jagged string arrays on a Unity component, each with four outer
 * slots whose inner arrays start null.
 */
using UnityEngine;

public partial class TextData : MonoBehaviour
{
    /// <summary>
    /// Outer index runs 0 to 3; reading textValue[i][j] before slot i is assigned throws a
    /// NullReferenceException.
    /// </summary>
    public string[][] textValue = new string[4][];
    public string[][] npcName = new string[4][];
    public string[][] playerName = new string[4][];
    public string[][] itemName = new string[4][];
    public string[][] itemInfo = new string[4][];
    public string[][] itemTypeName = new string[4][];
    public string[][] passerbyMeaninglessTalk = new string[4][];
    public string[][] itemOptionName = new string[4][];
    public string[][] mercenaryName = new string[4][];
    public string[][] gradeTextName = new string[4][];
    public string[][] pcSkillName = new string[4][];
    public string[][] pcSkillInfo = new string[4][];
    public string[][] pcSkillLevelInfo = new string[4][];
    public string[][] playTip = new string[4][];
}
