/*
 * Gives a button a press and pulse look that follows an enabled flag. Awake records the original
 * scale, and every state change returns to it before a new tween starts. While enabled the button
 * pulses between 1× and 1.05× its scale; a press shrinks it to 0.9× and a release restarts the
 * pulse. Disabling shows the Mask child and stops all tweens. OnDisable and OnEnable stop the
 * pulse while the object is inactive and restart it afterwards.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private GameObject mask;
    private Button btn;
    /// <summary>
    /// Baseline scale captured in Awake; every tween is relative to it, so it must not be taken
    /// while a tween runs.
    /// </summary>
    private Vector3 scale;
    private Transform effect;

    private bool isEnabled;

    private float shakeInterval = 0.5f;
    
    void Awake()
    {
        mask = transform.Find("Mask").gameObject;
        btn = gameObject.GetComponent<Button>();
        scale = transform.localScale;
        effect = transform.Find("BtnEffect");
        effect.gameObject.SetActive(false);
    }

    public void SetEnabled()
    {
        // The flag check stops repeated SetEnabled calls from stacking more looping pulse tweens.
        if (!isEnabled)
        {
            isEnabled = true;
            mask.SetActive(false);
            transform.DOScale(scale * 1.05f, shakeInterval).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void SetDisabled()
    {
        if (isEnabled)
        {
            mask.SetActive(true);
            // DOKill(false) stops the tweens without completing them, so the scale is reset by
            // hand just after.
            transform.DOKill(false);
            transform.localScale = scale;
            isEnabled = false;
        }
    }

    public void Play()
    {
        // Runs the Animation/Button/Button frame animation on the BtnEffect child that Awake hid.
        StartCoroutine(UIAnimationUtil.PlayFrameAnimation("Animation/Button/Button", 5, effect, 0.1f, false));
    }

    void OnDisable()
    {
        if (effect.gameObject.activeSelf)
        {
            effect.gameObject.SetActive(false);
        }
        // Tweens on this transform would otherwise keep running while the object is inactive;
        // OnEnable restarts the pulse.
        transform.DOKill(false);
        transform.localScale = scale;
    }

    void OnEnable()
    {
        if (isEnabled)
        {
            transform.DOScale(scale * 1.05f, shakeInterval).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isEnabled)
        {
            // Any running pulse is killed and the scale reset first, so the 0.3 s shrink to 0.9×
            // always starts from the baseline.
            transform.DOKill(false);
            transform.localScale = scale;
            transform.DOScale(0.9f*scale, 0.3f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isEnabled)
        {
            transform.DOKill(false);
            transform.localScale = scale;
            transform.DOScale(scale * 1.05f, shakeInterval).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
