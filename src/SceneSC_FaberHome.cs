/*
 * Sets up the home scene's props from the tutorial step and registers itself with homeManager. It
 * enables the shared sound manager and hides the table first. Steps 1 and 2 then show the table
 * and hide alcheTable and door; steps 6 to 8 hide only the door. DoorOn shows the door again.
 */
using UnityEngine;

public class SceneSC_FaberHome : MonoBehaviour
{
    public GameObject alcheTable;
    public GameObject table;
    public GameObject door;

    

    void Start()
    {
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);
        Single.Instance.homeManager.faberHome = this;
        table.SetActive(false);

        switch (Single.Instance.gameManager.tutorialStepNum)
        {
            case 1:
            alcheTable.SetActive(false);
            door.SetActive(false);
            table.SetActive(true);
                break;

            case 2:
            alcheTable.SetActive(false);
            door.SetActive(false);
            table.SetActive(true);
                break;

            case 6:
                door.SetActive(false);
                break;
            case 7:
                door.SetActive(false);
                break;
            case 8:
                door.SetActive(false);
                break;
        }

        
    }

    void Update()
    {
        
    }

    public void DoorOn()
    {
        door.SetActive(true);
    }
}
