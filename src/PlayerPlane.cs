using UnityEngine;

public class PlayerPlane : MonoBehaviour {
	private Transform curTransform;
    /// <summary>
    /// 动图
    /// </summary>
	public Transform bodyTf;
	public float rotateSpeed;
    // Use this for initialization
	void Awake () {
		curTransform = transform;
        //关卡中得到关卡高度
        MyTool.SetLocalPositionY(bodyTf, LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI].flyChapterHigh);
    }
	
    // Update is called once per frame
	void Update () {
		// Follows the player's position and the camera's rotation every frame instead of being
		// parented.
		curTransform.position = Player.instance.curTransform.position;

		curTransform.rotation = CameraManager.instance.curTransform.rotation;
	}
}
