using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared UI animations: the panel scale-in, alpha and frame-by-frame sprites.
/// </summary>
public static class UIAnimationUtil
{
    public static void UIScaleOpen(Transform target)
    {
        target.localScale = Vector3.zero;
        target.DOScale(1f, 0.3f);
    }

    public static void SetAlpha(Transform target, float alpha)
    {
        Image image = target.GetComponent<Image>();
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    public static IEnumerator PlayFrameAnimation(string path, int count, Transform target, float interval, bool loop)
    {
        target.gameObject.SetActive(true);
        do
        {
            for (int i = 1; i <= count; i++)
            {
                target.GetComponent<Image>().sprite = Resources.Load<Sprite>(path + i);
                yield return new WaitForSeconds(interval);
            }
        } while (loop);
        target.gameObject.SetActive(false);
    }
}
