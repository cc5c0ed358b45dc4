using UnityEngine;

/// <summary>
/// Spins its transform while enabled (a thrown oil barrel).
/// </summary>
public class DoRotate : MonoBehaviour
{
    [Header("每秒旋转角度")]
    public Vector3 rotateSpeed = new Vector3(360, 0, 0);

    void Update()
    {
        transform.Rotate(rotateSpeed * Time.deltaTime);
    }
}
