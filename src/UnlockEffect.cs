/*
 * Plays a reveal animation for a product and closes it on a click. Awake caches the child parts
 * and hides the object. Play sets the image and name, from the pipeline record when an advance
 * level is given or from the passed sprite. It then scales every part down from 1.8 while fading
 * it in, and starts the two light rings rotating in opposite directions without end. A click
 * closes the effect only after the main scale tween has finished: it stops the rotations, hides
 * the object and runs the callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnlockEffect : MonoBehaviour, IPointerClickHandler
{
    private float scale = 1.8f;
    private float scaleInterval = 1.5f;
    private float rotateInterval = 10.0f;

    private Transform material;
    private Transform lightSmall;
    private Transform lightBig;
    private Transform nameText;

    private bool canClose = false;

    private Tweener small;
    private Tweener big;

    private System.Action _onClose;

    void Awake()
    {
        material = transform.Find("Material");
        lightSmall = transform.Find("LightSmall");
        lightBig = transform.Find("LightBig");
        nameText = transform.Find("Name");
        gameObject.SetActive(false);
    }

    public void Play(string id, int? advance = null, System.Action callback = null, Sprite _sprite = null, string _description = null)
    {
        _onClose = callback;
        gameObject.SetActive(true);

        Dictionary<string, string> rec = GameData.getRecord("ProductPipeline", id);

        // The advance level is appended to the record's Material and Name keys. A passed sprite is
        // applied afterwards, so it wins when both are given. With neither, the image and text
        // keep whatever the last play set.
        if (advance.HasValue)
        {
            material.GetComponent<Image>().sprite = ResManager.materialsRes[rec["Material"] + advance.ToString()];
            nameText.GetComponent<Text>().text = LocalizationManager.Instance().GetText(rec["Name" + advance.ToString()]);
        }
        if (_sprite != null)
        {
            material.GetComponent<Image>().sprite = _sprite;
            nameText.GetComponent<Text>().text = _description;
        }

        material.GetComponent<Image>().SetNativeSize();

        // Every part restarts from 1.8× scale and partial alpha, so repeated plays begin from the
        // same state.
        material.localScale = scale * Vector3.one;
        UIAnimationUtil.SetAlpha(material, 0.8f);
        lightBig.localScale = scale * Vector3.one;
        UIAnimationUtil.SetAlpha(lightBig, 0.5f);
        lightSmall.localScale = scale * Vector3.one;
        UIAnimationUtil.SetAlpha(lightSmall, 0.5f);

        nameText.localScale = scale * Vector3.one;

        material.DOScale(1.0f, scaleInterval).SetEase(Ease.Linear).OnStart(() =>
        {
            material.GetComponent<Image>().DOFade(1.0f, scaleInterval);
            lightBig.DOScale(0.8f, scaleInterval).OnStart(() =>
            {
                lightBig.GetComponent<Image>().DOFade(1.0f, scaleInterval);
                // The rotation loops with no end (-1). The Tweener is kept so OnPointerClick can
                // kill it, because nothing else stops it.
                big = lightBig.DORotate(new Vector3(0, 0, 180), rotateInterval).SetEase(Ease.Linear).SetLoops(-1);
            });
            lightSmall.DOScale(0.65f, scaleInterval).OnStart(() =>
            {
                lightSmall.GetComponent<Image>().DOFade(1.0f, scaleInterval);
                small = lightSmall.DORotate(new Vector3(0, 0, -180), rotateInterval).SetEase(Ease.Linear).SetLoops(-1);
            });
            nameText.DOScale(1.0f, scaleInterval);
        }).OnComplete(() =>
        {
            // Clicks are ignored until the 1.5 s material tween completes.
            canClose = true;
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (canClose)
        {
            canClose =false;
            // The rotation tweens are killed, the light rotations are reset, and then the callback
            // runs once after the object is hidden.
            small.Kill();
            lightBig.rotation = Quaternion.Euler(Vector3.zero);
            big.Kill();
            lightSmall.rotation = Quaternion.Euler(Vector3.zero);

            gameObject.SetActive(false);
            _onClose?.Invoke();
        }
    }
}
