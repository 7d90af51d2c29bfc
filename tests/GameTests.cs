/*
 * xUnit tests drive the game UI built by Program.Build through path-addressed taps and simulated
 * time from Engine.Run, then check the worker upgrade row, the advance wheel, the unlock effect
 * and money formatting. The tests read and change shared singleton state (CityManager, Player,
 * AdvanceLogic statics), so test parallelization is turned off for the assembly. The constructor
 * resets that state before the canvas is built, so each test starts with 1000 money, a level-0
 * worker, advance stage 1 and no VIP.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    GameObject canvas;
    /// <summary>
    /// The field initializer runs before the constructor body, so city refers to whichever city is
    /// active when the test instance is created.
    /// </summary>
    City city = CityManager.Instance().GetActiveCity();

    public GameTests()
    {
        // The null-conditional call skips closing when no UIManager instance exists, and otherwise
        // closes any AdvancePanel left open.
        UIManager.Instance()?.Close("AdvancePanel");
        Player.Instance().VIP = false;
        city.worker.level = 0;
        city.pipeline.advance = 1;
        // AddMoney takes a delta, so adding 1000 minus the current balance sets it to exactly
        // 1000, e.g. a balance of 1550 gives AddMoney(-550).
        CityManager.Instance().AddMoney(1000 - city.data.money);
        // The canvas is built only after the reset, so its labels show the reset values.
        canvas = Program.Build();
    }

    /// <summary>
    /// Paths are slash-separated child names resolved under the canvas.
    /// </summary>
    Transform Find(string path) => Program.Find(canvas, path);
    string Text(string path) => Find(path).GetComponent<Text>().text;
    string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;
    bool Active(string path) => Find(path).gameObject.activeSelf;
    /// <summary>
    /// Commands used here are "click" (the default), "down" and "up".
    /// </summary>
    void Tap(string path, string command = "click") => Program.Tap(canvas, command, path);

    void OpenWheel()
    {
        Tap("OpenAdvance");
        // The panel opens at scale 0 and needs 0.4 s of simulated time to scale in before its
        // contents are checked.
        Engine.Run(0.4f);
    }

    [Fact]
    public void WorkerRowShowsTheNextLevelAndUpgrades()
    {
        Assert.Equal("Mike Lv.1 $100 Speed +10% Stage 1", string.Join(" ", new[] { "Name", "UpgradeBtn/Money", "Speed", "Stage" }.Select(p => Text("WorkerItem/" + p))));
        Assert.Equal(-45, Find("WorkerItem/Product").localPosition.y);
        Tap("WorkerItem/UpgradeBtn");
        // The $100 price is taken from 1000, leaving 900.
        Assert.Equal(900, city.data.money);
        Assert.Equal("Mike Lv.2", Text("WorkerItem/Name"));
        Assert.Equal("LvBack2", Sprite("WorkerItem/HeadBack"));
    }

    [Fact]
    public void WorkerAtTheTopShowsMaxAndHidesItsButtonAndTip()
    {
        city.worker.level = 2;
        // With 3000 money, the 2000 upgrade from level 2 leaves 1000 and reaches MAX, yet
        // GetUpgradeMoney still returns 2000.
        CityManager.Instance().AddMoney(2000);
        Tap("WorkerItem/UpgradeBtn");
        Assert.Equal(1000, city.data.money);
        Assert.Equal("MikeLv.MAX", Text("WorkerItem/Name"));
        Assert.Equal(2000, city.worker.GetUpgradeMoney());
        Assert.False(Active("WorkerItem/UpgradeBtn"));
        Assert.False(Active("ManagerTip"));
    }

    [Fact]
    public void UpgradeWithMoneyBelowThePriceIsMaskedAndDoesNothing()
    {
        // 1000 - 901 leaves 99, one below the $100 price, so the button is masked.
        CityManager.Instance().AddMoney(-901);
        Assert.True(Active("WorkerItem/UpgradeBtn/Mask"));
        Tap("WorkerItem/UpgradeBtn");
        Assert.Equal(99, city.data.money);
        Assert.Equal(0, city.worker.level);
    }

    [Fact]
    public void UpgradeButtonPulsesShrinksOnDownAndPulsesAgainOnUp()
    {
        var button = Find("WorkerItem/UpgradeBtn");
        Engine.Run(0.5f);
        Assert.Equal(1.05, button.localScale.x, 2);
        Tap("WorkerItem/UpgradeBtn", "down");
        Engine.Run(0.4f);
        Assert.Equal(0.9, button.localScale.x, 2);
        Tap("WorkerItem/UpgradeBtn", "up");
        Engine.Run(0.5f);
        Assert.Equal(1.05, button.localScale.x, 2);
    }

    [Fact]
    public void UpgradeButtonPlayShowsTheFramesThenHidesTheEffect()
    {
        Find("WorkerItem/UpgradeBtn").GetComponent<UpgradeBtn>().Play();
        Engine.Run(0.45f);
        Assert.Equal("Button5", Sprite("WorkerItem/UpgradeBtn/BtnEffect"));
        Engine.Run(0.1f);
        Assert.False(Active("WorkerItem/UpgradeBtn/BtnEffect"));
    }

    [Fact]
    public void OpenAdvanceScalesTheWheelInWithItsPricesAndRewards()
    {
        Tap("OpenAdvance");
        Assert.Equal(0, Find("AdvancePanel").localScale.x);
        Engine.Run(0.4f);
        Assert.Equal("Material1", Sprite("AdvancePanel/OriginIcon"));
        Assert.Equal("0 / 10", Text("AdvancePanel/ProgressText"));
        Assert.Equal(new[] { "$200", "+ 3", "$500", "+ 4", "$1.00K", "+ 5" }, Enumerable.Range(1, 6).Select(i => Text("AdvancePanel/TurnTable/Circle/TurnItem" + i)));
        Assert.Equal("100", Text("AdvancePanel/AdvanceBtn/Money"));
        Assert.False(Active("AdvancePanel/VideoBtn"));
        Assert.False(Active("AdvancePanel/VipReward"));
    }

    [Fact]
    public void VipSeesTheBadge()
    {
        Player.Instance().VIP = true;
        OpenWheel();
        Assert.True(Active("AdvancePanel/VipReward"));
    }

    [Fact]
    public void SpinPaysThePriceThenTheSlotsPrize()
    {
        OpenWheel();
        Tap("AdvancePanel/AdvanceBtn");
        Assert.Equal(900, city.data.money);
        Engine.Run(2.1f);
        Assert.False(Active("AdvancePanel/AdvanceBtn"));
        // The wheel's z rotation picks one of six 60-degree slots, e.g. z = 300 gives (360 - 300)
        // % 360 = 60, 60 / 60 = 1, slot 2, while z = 0 gives slot 1.
        int slot = (int)((360 - Find("AdvancePanel/TurnTable/Circle").rotation.eulerAngles.z) % 360 / 60) + 1;
        int prize = new[] { 200, 3, 500, 4, 1000, 5 }[slot - 1];
        // Odd slots pay money and even slots add progress, so this removes the remaining 900 plus
        // any money prize, letting the balance end at 0 after the prize lands.
        CityManager.Instance().AddMoney(-900 - (slot % 2 == 1 ? prize : 0));
        Engine.Run(2f);
        Assert.Equal(0, city.data.money);
        Assert.Equal((slot % 2 == 1 ? 0 : prize) + " / 10", Text("AdvancePanel/ProgressText"));
        Assert.True(Active("AdvancePanel/AdvanceBtn"));
        // At 0 money the $100 spin price is unaffordable, so the mask shows.
        Assert.True(Active("AdvancePanel/AdvanceBtn/Mask"));
    }

    [Fact]
    public void VideoSpinIsFreeAndHidesTheVideoButton()
    {
        OpenWheel();
        GoogleMobileAdsHelper.instance.LoadRewardVideo();
        // Loading a reward video shows the video button, and tapping it moves the advance button
        // from -361 down to -417.
        Assert.Equal(-361, Find("AdvancePanel/AdvanceBtn").localPosition.y);
        Tap("AdvancePanel/VideoBtn");
        Assert.False(Active("AdvancePanel/VideoBtn"));
        Assert.Equal(-417, Find("AdvancePanel/AdvanceBtn").localPosition.y);
        Engine.Run(0.2f);
        Assert.False(Active("AdvancePanel/AdvanceBtn"));
        Assert.Equal(1000, city.data.money);
        Engine.Run(4f);
    }

    [Fact]
    public void ReachingTheTargetClosesTheWheelAndRevealsTheUnlockAfterItsZoom()
    {
        OpenWheel();
        // Progress 5 plus slot 6's +5 reaches the 10 target, which closes the wheel and moves
        // pipeline.advance from 1 to 2.
        AdvanceLogic.progress = 5;
        AdvanceLogic.GetAdvanceAward("1", 6);
        Engine.Run(0.6f);
        Assert.False(Active("AdvancePanel"));
        Assert.Equal(2, city.pipeline.advance);
        Assert.Equal("Material2", Sprite("UnlockEffect/Material"));
        Assert.Equal("Steel Gear", Text("UnlockEffect/Name"));
        // A tap during the zoom is ignored; once the material reaches scale 1 the next tap closes
        // the effect.
        Tap("UnlockEffect");
        Assert.True(Active("UnlockEffect"));
        Engine.Run(1.5f);
        Assert.Equal(1, Find("UnlockEffect/Material").localScale.x, 2);
        Tap("UnlockEffect");
        Assert.False(Active("UnlockEffect"));
    }

    [Fact]
    public void CloseAsksFirstAndCancelKeepsTheWheel()
    {
        OpenWheel();
        Tap("AdvancePanel/CloseBtn");
        Tap("WarningPanel/CancelBtn");
        Assert.False(Active("WarningPanel"));
        Assert.True(Active("AdvancePanel"));
        Tap("AdvancePanel/CloseBtn");
        Tap("WarningPanel/ConfirmBtn");
        Assert.False(Active("WarningPanel"));
        Assert.False(Active("AdvancePanel"));
    }

    [Fact]
    public void AdvanceRefusesWhenMoneyIsShortAndAwardsBySlot()
    {
        CityManager.Instance().AddMoney(-950);
        // 50 is below the $100 price, so Advance returns 0 and takes no money.
        Assert.Equal(0, AdvanceLogic.Advance("1"));
        Assert.Equal(50, city.data.money);
        // Slot 3 pays $500, giving 50 + 500 = 550, while slot 4 adds 4 progress.
        AdvanceLogic.GetAdvanceAward("1", 3);
        Assert.Equal(550, city.data.money);
        AdvanceLogic.progress = 0;
        AdvanceLogic.GetAdvanceAward("1", 4);
        Assert.Equal(4, AdvanceLogic.progress);
    }

    [Fact]
    public void MoneyFormatShowsTheWholePartBelow1000ElseAUnit()
    {
        // Below 1000 the fraction is dropped (999.9 gives "999"), larger values get two decimals
        // and a unit, and the true flag adds the "$" prefix.
        Assert.Equal("999 1.50K $2.25M", $"{StringUtil.MoneyFormat(999.9)} {StringUtil.MoneyFormat(1500)} {StringUtil.MoneyFormat(2250000, true)}");
    }
}
