/*
 * Moves this object toward targetTf by up to 8 units per second each frame, stopping exactly on
 * it.
 */
using UnityEngine;



public class ScenePlaneMove : MonoBehaviour
{
    Transform curTransform;
    public Transform targetTf;

    void Awake()
    {
        curTransform = transform;
    }

    void Update()
    {
        curTransform.position = Vector3.MoveTowards(curTransform.position, targetTf.position, 8 * Time.deltaTime);
    }
}
