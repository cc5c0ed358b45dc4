/*
 * Counts down from cutTime once per second each time the object is enabled, drawing the number as
 * digit sprites in timeImg. When the count drops below zero, it sets the game state to Win, opens
 * the win panel and stops the player's movement.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutTimeShow : MonoBehaviour
{
		public int cutTime;
		public Image[] timeImg;
		public Sprite[] sprites;

		void OnEnable ()
		{
				ShowcCuntDown (cutTime);
		}

		// Update is called once per frame
		void Update ()
		{	
	
		}
	//開始倒計時
	public void ShowcCuntDown (int mtime)
	{
		
		
			StartCoroutine (WaitShowcCuntDown (mtime));
		
	
	}
	
	IEnumerator WaitShowcCuntDown (int mtime)
	{
		while (mtime >= 0) {
		
			ShowTimeNum (mtime);

				if (mtime < 10) {
						timeImg[0].gameObject.SetActive(true);
						timeImg[1].gameObject.SetActive(false);
						timeImg[2].gameObject.SetActive(false);
				}
			
			yield return new WaitForSeconds(1);
			mtime--;
			
		}
		
		if (mtime < 0) {
			GameManager.instance.gamestate=GameState.Win;
			UIManager.mInstance.OpenUI(EnumUIType.WinPanel);
			Player.instance.SetRoleStopMove (RoleMoveState.Stop);
			
			//執行結束倒計時

		}
		
	}
	
	public void ShowTimeNum(int num){
		
		string str = num.ToString ();
		char[] strToArr = str.ToCharArray ();
		int numCount = str.Length;
		Debug.Log (numCount);
		
		for (int i = 0; i < timeImg.Length; i++) {
			
			if (i < numCount) {
				// Subtracting 48, the code of the character '0', turns a digit character into its
				// sprite index, so '7' picks sprites[7].
				int charToInt = strToArr [i] - 48;
				timeImg [i].gameObject.SetActive (true);
				timeImg [i].sprite = sprites[charToInt];
			} else {
				timeImg [i].gameObject.SetActive (false);
			}
		}
	}
}
