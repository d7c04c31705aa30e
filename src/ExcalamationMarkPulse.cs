/*
 * Each enable starts a scale pulse to 1.4 times one and back, one second each way, repeated 100000
 * times.
 */
using UnityEngine;
using DG.Tweening;

public class ExcalamationMarkPulse : MonoBehaviour
{
    void OnEnable()
    {
        transform.DOScale(Vector3.one * 1.4f, 1f).SetEase(Ease.InQuad).SetLoops(100000, LoopType.Yoyo);

    }
}
