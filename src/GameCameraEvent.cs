/*
 * Plays a camera cut-scene. On enable it sets LevelManager.isCameraEvent, plays the "CameraEvent"
 * state and hides the camera's trembling transform. Update polls layer 0 until that state's
 * normalizedTime reaches 1, one full play, then deactivates the object, clears both event flags,
 * shows the trembling transform again and makes the camera follow the player's head.
 */
using UnityEngine;

public class GameCameraEvent : MonoBehaviour
{
    Transform curTransform;
    public Animator curAnimator;
    public AnimatorStateInfo animaInfo;
    void Awake()
    {
        curTransform = transform;
    }
    void OnEnable()
    {
        //播放动画
        LevelManager.instance.isCameraEvent = true;
        curAnimator.Play("CameraEvent");
        CameraManager.instance.tremblingTf.gameObject.SetActive(false);
    }
    void Update()
    {
        animaInfo = curAnimator.GetCurrentAnimatorStateInfo(0);
        if (animaInfo.IsName("CameraEvent"))
        {
            if (animaInfo.normalizedTime >= 1)
            {
                gameObject.SetActive(false);
                Player.instance.isStopDoEvent = false;
                LevelManager.instance.isCameraEvent = false;
                CameraManager.instance.tremblingTf.gameObject.SetActive(true);
                CameraManager.instance.SetFollowTarget(Player.instance.headPoint);
            }
        }
    }
}
