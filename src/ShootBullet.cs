/*
 * Flies a bullet along its forward axis once Init has aimed it at goal. After destroyTm seconds a
 * MyTool coroutine hides the bullet, and OnDisable then stops its movement, so a pooled bullet
 * stays still until Init runs again.
 */
using UnityEngine;

/// <summary>
/// 控制子弹飞行和之后的伤害计算
/// </summary>
public class ShootBullet : MonoBehaviour {

	private Transform curTransform;
	/// <summary>
	/// 移动速度
	/// </summary>
	public float moveSpeed;

	/// <summary>
	/// 初始化音频
	/// </summary>
	public AudioClip bornAudioclip;

	private bool isCanMove = false;
	private float destroyTm = 0;
	//目的方向
	private Vector3 goal;
	void Awake(){
		curTransform = transform;
	}

	public void Init(Vector3 goal,bool isShootAny){
		curTransform = transform;

		this.goal = goal;
		curTransform.LookAt (goal);
		isCanMove = true;
		if (isShootAny) {
			destroyTm = 0.5f;
		} else {
			destroyTm = 0.5f;
		}
		gameObject.SetActive (true);
		MyTool.SetCoroutine (this, delegate{
			gameObject.SetActive (false);
		},destroyTm);
	}

	void Update () {
		if (isCanMove)
			curTransform.Translate (moveSpeed * Vector3.forward * Time.deltaTime);
	}

	void OnDisable()
	{
		isCanMove = false;
	}
}
