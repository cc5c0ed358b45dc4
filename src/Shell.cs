/*
 * Destroys its GameObject once life seconds have passed, counting down by frame time.
 */
using UnityEngine;

/// <summary>
/// 弹壳
/// </summary>
public class Shell : MonoBehaviour {
	private Transform m_Transform;
	/// <summary>
	/// 生命周期.
	/// </summary>
	public float life;

	void Awake(){
		m_Transform = transform;
	}

	void Update () {
		if (life <= 0) {
			Destroy (gameObject);
		} else {
			life -= Time.deltaTime;
		}
	}
}
