using UnityEngine;

/// <summary>
/// UI pop-up (hurt or gold message) that stays over a world transform: each frame its point is
/// projected by the main camera and placed through the UI camera, offsetY above.
/// </summary>
public class EnemyHurtMess : MonoBehaviour
{
    public float offsetY = 1f;
    Transform TF;

    public void SetPostion(Transform tf)
    {
        TF = tf;
        Follow();
    }

    void LateUpdate()
    {
        Follow();
    }

    void Follow()
    {
        if (TF == null)
        {
            return;
        }
        Vector3 screen = CameraManager.instance.mainCameraTf.WorldToScreenPoint(TF.position);
        Vector3 ui = GameManager.instance.UICamera.ScreenToWorldPoint(screen);
        // z 1 keeps it in front of the UI camera.
        transform.position = new Vector3(ui.x, ui.y + offsetY, 1f);
    }
}
