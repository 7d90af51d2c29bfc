/*
 * Runs the advance screen for one product pipeline: it shows the costs and rewards from its
 * templates, spins a wheel to pick a reward slot, and fills a progress bar toward the next advance
 * level. OnShow receives the pipeline, subscribes to money, ad and progress events, and fills the
 * UI; OnHide removes those same subscriptions and clears AdvanceLogic. A spin starts from the paid
 * button or after a rewarded video. AdvanceLogic picks a slot index and StartRotate animates to
 * it. The award is then granted and the buttons restored, and ShowProgress reacts to
 * AdvanceLogic's progress event.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvancePanel : BaseUI
{
    public Image originIcon;
    public Image advanceIcon;

    public Image progressImage;
    public Text progressText;

    public GameObject circle;

    public Image[] itemImages;
    public Text[] moneyTexts;
    public Text[] itemTexts;

    public Button advanceBtn;
    public Text advanceMoneyText;

    public Button videoBtn;
    public Button closeBtn;

    public Image VipReward;

    /// <summary>
    /// The pipeline passed as the first Show parameter; its tmpl["Advance"] key is passed to every
    /// AdvanceLogic call.
    /// </summary>
    private ProductPipeline ppData;
    /// <summary>
    /// Blocks a second spin while one is running; only the last tween callback in StartRotate
    /// clears it.
    /// </summary>
    private bool isRotating;

    /// <summary>
    /// False while the wheel turns, so a video-loaded event during a spin does not bring back the
    /// video button.
    /// </summary>
    private bool isShowAds = true;

    private Dictionary<string, string> advanceTmpl = new Dictionary<string, string>();

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnInit()
    {
        base.OnInit();
        AddEvents();
    }

    /// <summary>
    /// param[0] must be a ProductPipeline. Each subscription added here is removed in OnHide, so
    /// the two methods must stay paired.
    /// </summary>
    protected override void OnShow(object[] param)
    {
        isRotating = false;
        ppData = param[0] as ProductPipeline;
        CityManager.Instance().AddMoneyEvent(AddMoneyEvent);
        GoogleMobileAdsHelper.instance.AddRewardVideoLoadedEvent(OnVideoBtnEvent);
        GoogleMobileAdsHelper.instance.AddRewardVideoClosedEvent(OnVideoCloseEvent);
        Refresh();
        SetBtnsState();
        SetAdvanceBtnState();
        SetVipRewardState();

        AdvanceLogic.ProgressEvent += ShowProgress;
    }

    private void AddEvents()
    {
        advanceBtn.onClick.AddListener(OnAdvance);
        videoBtn.onClick.AddListener(OnVideo);
        closeBtn.onClick.AddListener(OnClose);
    }

    private void Refresh()
    {
        var tmpl = GameData.getRecord("ProductPipeline", ppData.id);
        advanceTmpl = GameData.getRecord("ProductAdvance", ppData.tmpl["Advance"]);

        // The sprite key is the template's Material value with the current advance level appended,
        // so level 2 looks up the Material value plus "2".
        originIcon.sprite = ResManager.materialsRes[tmpl["Material"] + ppData.advance.ToString()];
        originIcon.SetNativeSize();

        advanceIcon.sprite = ResManager.masksRes[tmpl["UnlockMask"]];
        advanceIcon.SetNativeSize();

        progressImage.fillAmount = 0;
        progressText.text = "0 / " + advanceTmpl["AdvanceNum"];

        advanceMoneyText.text = StringUtil.MoneyFormat(advanceTmpl["Cost"]);

        for (int i=0;i<itemImages.Length;i++)
        {
            itemImages[i].sprite = ResManager.materialsRes[tmpl["Material"] + ppData.advance.ToString()];
            itemImages[i].SetNativeSize();
        }

        for (int i = 0; i < itemTexts.Length; i++)
        {
            // The reward labels read the even keys (Item2, Item4, ...), while the cost lines below
            // read the odd keys (Item1, Item3, ...) as multipliers of Cost. With i = 0 this pairs
            // Item2 with Item1 × Cost.
            itemTexts[i].text ="+ "+ advanceTmpl["Item" + (2 * (i + 1))];
        }

        for (int i = 0; i < moneyTexts.Length; i++)
        {
            moneyTexts[i].text = StringUtil.MoneyFormat(double.Parse(advanceTmpl["Item"+(2*i+1)]) * double.Parse(advanceTmpl["Cost"]), true);
        }

        // AdvanceLogic is initialised only after the UI has been filled from the same Advance key.
        AdvanceLogic.Init(ppData.tmpl["Advance"]);
    }

    protected override void OnHide()
    {
        base.OnHide();
        GoogleMobileAdsHelper.instance.RemoveRewardVideoLoadedEvent(OnVideoBtnEvent);
        GoogleMobileAdsHelper.instance.RemoveRewardVideoClosedEvent(OnVideoCloseEvent);
        CityManager.Instance().RemoveMoneyEvent(AddMoneyEvent);

        // Clearing AdvanceLogic before the panel is shown again resets its progress for the next
        // pipeline.
        AdvanceLogic.Clear();
        AdvanceLogic.ProgressEvent -= ShowProgress;
    }

    private void OnAdvance()
    {
        if (!isRotating)
        {
            isRotating = true;

            int index = AdvanceLogic.Advance(ppData.tmpl["Advance"]);
            if (index > 0)
            {
                // A non-positive index starts no spin.
                StartRotate(index);
            }
        }
    }

    private void OnVideo()
    {
        GoogleMobileAdsHelper.instance.ShowRewardBasedVideo(OnReward, null);
        FacebookAppEvent.AdvanceVideoClick();
    }

    private void AddAdvanceVideo()
    {
        if (!isRotating)
        {
            isRotating = true;

            int index = AdvanceLogic.AdvanceWithVideo();
            if (index > 0)
            {
                StartRotate(index);
            }
        }
    }

    private void OnClose()
    {
        UIManager.Instance().Open("WarningPanel", new object[] { gameObject.name });
    }

    private void StartRotate(int index)
    {
        // The target angle is four full turns minus 60° per slot after the first: index 1 gives
        // 1440°, and index 3 gives 1440 − 120 = 1320°. FastBeyond360 makes the whole rotation
        // play.
        circle.transform.DORotate(new Vector3(0, 0, -60 * (index - 1) + 1440), 2f, RotateMode.FastBeyond360).OnStart(() =>
        {
            isShowAds = false;
            advanceBtn.gameObject.SetActive(false);
            videoBtn.gameObject.SetActive(false);
        }).OnComplete(() =>
        {
            isShowAds = true;
            // Six yoyo loops of 0.25 s make three grow-and-shrink pulses over 1.5 s, and the item
            // ends at its original scale. The child path TurnTable/Circle/TurnItemN must exist for
            // every index the logic can return.
            transform.Find("TurnTable").Find("Circle").Find("TurnItem"+index).DOScale(1.1f, 0.25f).SetLoops(6,LoopType.Yoyo).OnComplete(() =>
            {
                AdvanceLogic.GetAdvanceAward(ppData.tmpl["Advance"], index);
                for (int j = 0; j < moneyTexts.Length; j++)
                {
                    // After an award the costs come from AdvanceLogic.GetAdvanceMoney instead of
                    // the template Cost, so the labels follow the next spin's price.
                    moneyTexts[j].text = StringUtil.MoneyFormat(double.Parse(advanceTmpl["Item" + (2 * j + 1)]) * AdvanceLogic.GetAdvanceMoney(ppData.tmpl["Advance"]), true);
                }
                advanceMoneyText.text = StringUtil.MoneyFormat(AdvanceLogic.GetAdvanceMoney(ppData.tmpl["Advance"]),true);
                // Only the paid button is re-shown here; SetBtnsState then decides whether the
                // video button returns.
                advanceBtn.gameObject.SetActive(true);
                SetAdvanceBtnState();
                SetBtnsState();
                isRotating = false;
            });
        });
    }

    private void ShowProgress()
    {
        float progressMax = float.Parse(advanceTmpl["AdvanceNum"]);
        // For example, progress 3 with AdvanceNum 10 tweens the fill to 0.3, and the label then
        // reads "3 / 10".
        float progress = AdvanceLogic.progress / progressMax;
        progressImage.DOFillAmount(progress, 0.5f).OnComplete(() =>
        {
            // At full progress the panel closes before the pipeline advances, so the label is not
            // updated.
            if (AdvanceLogic.progress >= progressMax)
            {
                //科技树进阶处理
                UIManager.Instance().Close(gameObject.name);
                ppData.Advance();
            }
            else
            {
                progressText.text = AdvanceLogic.progress.ToString() + " / "+ advanceTmpl["AdvanceNum"];
            }
        });
    }

    private void AddMoneyEvent()
    {
        // The paid button is hidden during a spin, so money changes are ignored until it is
        // re-shown.
        if (advanceBtn.gameObject.activeSelf)
        {
            SetAdvanceBtnState();
        }
    }

    void SetAdvanceBtnState()
    {
        // The visual state and the Button component are switched together, so a disabled look also
        // blocks clicks.
        if (AdvanceLogic.GetAdvanceMoney(ppData.tmpl["Advance"]) <= CityManager.Instance().GetActiveCity().data.money)
        {
            advanceBtn.GetComponent<UpgradeBtn>().SetEnabled();
            advanceBtn.GetComponent<Button>().enabled = true;
        }
        else
        {
            advanceBtn.GetComponent<UpgradeBtn>().SetDisabled();
            advanceBtn.GetComponent<Button>().enabled = false;
        }
    }

    private void OnVideoBtnEvent(object sender, System.EventArgs args)
    {
        if (isShowAds)
        {
            ShowVideoBtn();
        }
    }

    private void OnVideoCloseEvent(object sender, System.EventArgs args)
    {
        HideVideoBtn();
    }

    private void OnReward()
    {
        // Invoke finds the method by its name string, so renaming AddAdvanceVideo breaks the
        // rewarded spin without a compile error.
        Invoke("AddAdvanceVideo", 0.1f);
    }

    private void SetBtnsState()
    {
        if (GoogleMobileAdsHelper.instance.IsVideoReady())
        {
            ShowVideoBtn();
        }
        else
        {
            HideVideoBtn();
        }
    }

    private void SetVipRewardState()
    {
        if (Player.Instance().VIP)
        {
            VipReward.gameObject.SetActive(true);
        }
        else
        {
            VipReward.gameObject.SetActive(false);
        }
    }

    private void ShowVideoBtn()
    {
        // The advance button moves up to make room for the video button, and HideVideoBtn moves it
        // back down to −417.
        advanceBtn.transform.localPosition = new Vector3(0, -361);
        videoBtn.gameObject.SetActive(true);
    }

    private void HideVideoBtn()
    {
        advanceBtn.transform.localPosition = new Vector3(0, -417);
        videoBtn.gameObject.SetActive(false);
    }
}
