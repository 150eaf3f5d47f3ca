/*
 * Pushes the object 0.1 units along world z each frame, so its speed depends on frame rate.
 */
using UnityEngine;

public class BoxMove : MonoBehaviour
{
    Transform tr;

    void Start()
    {
        tr = GetComponent<Transform>();
    }

    
    void Update()
    {
        tr.position += new Vector3(0, 0, 0.1f);
    }
}
