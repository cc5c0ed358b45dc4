/*
 * Pulses the attached Image every _intervalTime seconds, fading alpha to 1 and scaling to 0.5,
 * then back, one second each way.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EffectImageChangeScaleAndAlpha : MonoBehaviour
{
    private float _timer;
    public float _intervalTime;

    private void Start()
    {
        // With an interval of 6 or less, the first pulse fires on the first Update.
        _timer = 6f;
    }

    private void Update()
    {
        _timer += Time.deltaTime;
        if (_timer < _intervalTime)
            return;
        _timer = 0f;
        GetComponent<Image>().DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
        transform.DOScale(0.5f, 1f).SetLoops(2, LoopType.Yoyo);
    }
}
