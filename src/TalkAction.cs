/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class TalkAction : MonoBehaviour {

	void Start()
    {
        
    }

    void Update()
    {
        
    }
}
