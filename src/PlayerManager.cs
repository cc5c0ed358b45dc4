/*
 * Spawns the player for the selected chapter and places wave award boxes. getCreatPos activates
 * only the PlayerCreat entry whose chapterI matches the selected chapter and deactivates the other
 * path roots. It also stores that entry's award box points, which CreatWaveAwardBox later picks
 * from.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	public GameObject playerPre;
	[System.Serializable]
	public class PlayerCreat{
		public Transform pathBase;
		public Transform creatPoint;
		public int chapterI;
		public GameObject[] awardBoxCreatPoints;
	}

	public PlayerCreat[] playerCreats;
	public static PlayerManager Instance;
	private GameObject[] awardBoxCreatPoints;
	private GameObject CurAwardBox;
	/// <summary>
	/// 当前奖励物品（固定弹出必须弹出，空弹出算概率）
	/// </summary>
	public GameObject curAwardObj;

	void Awake(){
		Instance = this;
	}

	void Start(){
		InitPlayer ();
	}

	public void InitPlayer(){
		//关闭加载界面
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
		Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GamePanel);

		// getCreatPos runs twice here, repeating the same activation and returning the same point.
		Instantiate (playerPre,getCreatPos().position,getCreatPos().rotation);
        
		}

	private Transform getCreatPos()
	{
		// Falls back to the camera transform when no entry matches the chapter.
		Transform creatPos=CameraManager.instance.curTransform;
		for (int i = 0; i < playerCreats.Length; i++) {
			if (playerCreats[i].chapterI == DataManager.Instance.curSelectChapterI) {
				playerCreats [i].pathBase.gameObject.SetActive (true);
				creatPos = playerCreats [i].creatPoint;
				awardBoxCreatPoints = playerCreats [i].awardBoxCreatPoints;
			} else {
				playerCreats [i].pathBase.gameObject.SetActive (false);
			}
		}
		return creatPos;
	}

	public void CreatWaveAwardBox(){
		if (CurAwardBox != null) {
			CurAwardBox.SetActive (false);
		}
		if (curAwardObj != null) {
			curAwardObj.SetActive (false);
		}
		// The previous box and curAwardObj are hidden first; Random.Range with int bounds excludes
		// the maximum, so three points give index 0 to 2.
		CurAwardBox = awardBoxCreatPoints [Random.Range (0, awardBoxCreatPoints.Length)];
		CurAwardBox.GetComponent<WoodenBox> ().isAwardBox = true;
		CurAwardBox.SetActive (true);
	}

}
