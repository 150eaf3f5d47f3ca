using UnityEngine;

/// <summary>
/// Keeps a world-space UI frame (the PC's talk frame) turned the way the scene camera looks.
/// </summary>
public class UIBillboard : MonoBehaviour
{
    private Transform cameraTr;

    /// <summary>Takes the camera of the new scene (GameManager.MainCameraRenew finds it).</summary>
    public void MainCameraFind()
    {
        Camera main_camera = Single.Instance.gameManager.mainCamera;
        cameraTr = main_camera == null ? null : main_camera.transform;
    }

    void Update()
    {
        if (cameraTr != null)
        {
            transform.rotation = cameraTr.rotation;
        }
    }
}
