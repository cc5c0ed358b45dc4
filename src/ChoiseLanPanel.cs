/*
 * Calls SetShowGunLan each time this component becomes enabled.
 */
using UnityEngine;

public class ChoiseLanPanel : MonoBehaviour
{
	public Transform gunLan1;
	public Transform gunLan2;
	public Sprite[] gunSprits;

	public void SetShowGunLan(){
	}

	void OnEnable () {
				SetShowGunLan ();
		}
}
