using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every _intervalTime seconds, fades the Image to full alpha and scales it to 0.5, then plays each
/// back, over 1 s each way.
/// </summary>
public class EffectImageChangeScaleAndAlpha : MonoBehaviour
{
    private float _timer;
    public float _intervalTime;

    private void Start()
    {
        // Starting at 6 lets the first pulse fire at once when _intervalTime is 6 or less.
        this._timer = 6f;
    }

    private void Update()
    {
        this._timer += Time.deltaTime;
        if ((double)this._timer < (double)this._intervalTime)
            return;
        this._timer = 0.0f;
        // With Yoyo and 2 loops, it goes to the target and back, so it ends at the starting alpha
        // and scale.
        DG.Tweening.ShortcutExtensions46.DOFade(((Component)this).gameObject.GetComponent<Image>(), 1f, 1f).SetLoops<Tweener>(2, LoopType.Yoyo);
        DG.Tweening.ShortcutExtensions.DOScale(((Component)this).gameObject.transform, 0.5f, 1f).SetLoops<Tweener>(2, LoopType.Yoyo);
    }
}
