/*
 * Shows one worker row: name, level colour, speed bonus, portrait, product image and the upgrade
 * cost. Refresh binds a WorkerData and fills every field. The upgrade button calls data.Upgrade,
 * which later calls OnRefresh to update the level-dependent parts. The owner must call
 * AddMoneyEvent and RemoveMoneyEvent in pairs so the upgrade button follows the city's money.
 * Below the maximum level the row shows the next level; at the maximum it shows the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorkerItem : MonoBehaviour {

    public Image headBackImg;
    public Image headImg;
    public Image productImg;
    public Text nameText;
    public Text stageText;
    public Text speedText;
    public Button upgradeBtn;
    public Text moneyText;

    private WorkerData data;
    /// <summary>
    /// Name colours by level, with three entries. Indexing stays in range only while non-max levels
    /// are 0 to 2 and the maximum level is 1 to 3.
    /// </summary>
    private List<Color> colorList;

    public WorkerItem()
    {
        colorList = new List<Color>();
        colorList.Add(new Color(24 / 255.0f, 162 / 255.0f, 7 / 255.0f));
        colorList.Add(new Color(34 / 255.0f, 157 / 255.0f, 209 / 255.0f));
        colorList.Add(new Color(155 / 255.0f, 89 / 255.0f, 223 / 255.0f));
    }

    void Awake() {
        upgradeBtn.onClick.AddListener(OnUpgrade);
    }

    void Start () {
	}

    public void AddMoneyEvent()
    {
        CityManager.Instance().AddMoneyEvent(SetUpgradeBtnState);
    }

    public void RemoveMoneyEvent()
    {
        CityManager.Instance().RemoveMoneyEvent(SetUpgradeBtnState);
    }

    public void Refresh(WorkerData data)
    {
        this.data = data;
        SetNameText();
        SetMoneyText();
        SetSpeedText();
        SetHeadBackImg();
        SetUpgradeBtnState();
        headImg.sprite = ResManager.workerRes[data.HeadRes];
        headImg.SetNativeSize();

        // The stage number is formatted into the localized text with key "9".
        stageText.text = string.Format(LocalizationManager.Instance().GetText("9"), data.stage);

        // The product image always uses the stage's Material key with "1" appended.
        var tmpl = GameData.getRecord("ProductPipeline", data.stage.ToString());
        productImg.sprite = ResManager.materialsRes[tmpl["Material"] + "1"];
        productImg.SetNativeSize();
        float scale = 0.25f;
        productImg.transform.localScale = scale * Vector3.one;
        // The image is raised by half its scaled height: a height of 200 gives y = −70 + 200 ×
        // 0.25 × 0.5 = −45. With a centred pivot this keeps its lower edge near −70 whatever its
        // height.
        productImg.transform.localPosition = new Vector3(60, -70 + (productImg.transform.GetComponent<RectTransform>().sizeDelta.y * scale * 0.5f));
    }

    private void OnUpgrade()
    {
        // Upgrade takes OnRefresh as its completion callback; the text and colours are redrawn
        // only when it is called.
        data.Upgrade(OnRefresh);
    }

    private void OnRefresh()
    {
        SetNameText();
        SetMoneyText();
        SetSpeedText();
        SetHeadBackImg();
        UIMain.instance.SetManagerToggleState();
    }

    void SetNameText()
    {
        // At the maximum level the row shows "Lv.MAX" with the current level's colour. Otherwise
        // it shows the next level: level 1 reads "Lv.2" with colorList[1].
        if (data.IsLevelMax())
        {
            nameText.text = LocalizationManager.Instance().GetText(data.Name) + "Lv.MAX";
            nameText.color = colorList[data.level-1];
        }
        else
        {
            nameText.text = LocalizationManager.Instance().GetText(data.Name) + " Lv." + (data.level+1).ToString();
            nameText.color = colorList[data.level ];
        }        
    }

    void SetMoneyText()
    {
        if (data.IsLevelMax())
        {
            // At the maximum level the upgrade button is hidden, so no cost is shown.
            upgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            upgradeBtn.gameObject.SetActive(true);
            moneyText.text = StringUtil.MoneyFormat(data.GetUpgradeMoney(),true);
        }
        
    }

    void SetSpeedText()
    {
        if (!data.IsLevelMax())
        {
            // The acceleration text is read for the level index shown in the row: the current
            // level below the maximum, and level − 1 at the maximum.
            speedText.text = LocalizationManager.Instance().GetText("5") + " +" + data.GetAccelerationText(data.level);
        }
        else
        {
            speedText.text = LocalizationManager.Instance().GetText("5") + " +" + data.GetAccelerationText(data.level - 1);
        }
    }

    void SetHeadBackImg()
    {
        if (!data.IsLevelMax())
        {
            // The background sprite key follows the level shown in the row: "LvBack" plus level +
            // 1 below the maximum, and the current level at it.
            headBackImg.sprite = ResManager.workerRes["LvBack" + (data.level + 1)];
        }
        else
        {
            headBackImg.sprite = ResManager.workerRes["LvBack" + data.level];
        }
    }

    void SetUpgradeBtnState()
    {
        // The cost is compared with the active city's money. The look and the Button component are
        // switched together, so an unaffordable upgrade cannot be clicked.
        if (data.GetUpgradeMoney() <= CityManager.Instance().GetActiveCity().data.money)
        {
            upgradeBtn.GetComponent<UpgradeBtn>().SetEnabled();
            upgradeBtn.GetComponent<Button>().enabled = true;
        }
        else
        {
            upgradeBtn.GetComponent<UpgradeBtn>().SetDisabled();
            upgradeBtn.GetComponent<Button>().enabled = false;
        }
    }
}
