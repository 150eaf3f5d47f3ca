using UnityEngine;

/// <summary>
/// Marks a placed object with its kind and number so other game logic can recognise it.
/// </summary>
public class ObjBaseInfo : MonoBehaviour
{
    public enum ObjType { furnace, locker, anvil, workbench, door, stand, alche, forge, packageBox, goldenBell,skillStand };

    [Header("=====================반드시 값입력=====================")]
    public ObjType myObjType;
    /// <summary>
    /// Set in the editor; nothing here checks that numbers are unique.
    /// </summary>
    public int myObjNum;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
