// The host's part that Unity plays for this game: builds the scene by code, runs the frames, passes
// taps in and prints the screen. Commands, one a line on standard input: click|down|up PATH,
// wait SECONDS, ad, screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Go(name, parent).AddComponent<T>();

    static Button UpgradeButton(string name, Transform parent, out Text money)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<UpgradeBtn>();
        Go("Mask", button.transform);
        Add<Image>("BtnEffect", button.transform);
        money = Add<Text>("Money", button.transform);
        return button;
    }

    /// <summary>The scene a Unity scene file would hold, built under the inactive canvas, then activated for its first frame.</summary>
    public static GameObject Build()
    {
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        var c = canvas.transform;
        canvas.AddComponent<UIManager>();
        var main = canvas.AddComponent<UIMain>();

        var panel = Go("AdvancePanel", c, false).AddComponent<AdvancePanel>();
        var p = panel.transform;
        panel.type = UIType.Panel;
        panel.originIcon = Add<Image>("OriginIcon", p);
        panel.advanceIcon = Add<Image>("AdvanceIcon", p);
        panel.progressImage = Add<Image>("Progress", p);
        panel.progressText = Add<Text>("ProgressText", p);
        panel.circle = Go("Circle", Go("TurnTable", p).transform);
        var items = Enumerable.Range(1, 6).Select(i => Go("TurnItem" + i, panel.circle.transform)).ToArray();
        panel.moneyTexts = items.Where((g, i) => i % 2 == 0).Select(g => g.AddComponent<Text>()).ToArray();
        panel.itemImages = items.Where((g, i) => i % 2 == 1).Select(g => g.AddComponent<Image>()).ToArray();
        panel.itemTexts = items.Where((g, i) => i % 2 == 1).Select(g => g.AddComponent<Text>()).ToArray();
        panel.advanceBtn = UpgradeButton("AdvanceBtn", p, out panel.advanceMoneyText);
        panel.videoBtn = Add<Button>("VideoBtn", p);
        panel.closeBtn = Add<Button>("CloseBtn", p);
        panel.VipReward = Add<Image>("VipReward", p);

        var warning = Go("WarningPanel", c, false).AddComponent<WarningPanel>();
        warning.type = UIType.Panel;
        warning.confirmBtn = Add<Button>("ConfirmBtn", warning.transform);
        warning.cancelBtn = Add<Button>("CancelBtn", warning.transform);

        main.unlockEffect = Add<UnlockEffect>("UnlockEffect", c);
        foreach (var name in new[] { "Material", "LightSmall", "LightBig" })
        {
            Add<Image>(name, main.unlockEffect.transform);
        }
        Add<Text>("Name", main.unlockEffect.transform);

        var worker = main.workerItem = Add<WorkerItem>("WorkerItem", c);
        var w = worker.transform;
        worker.headBackImg = Add<Image>("HeadBack", w);
        worker.headImg = Add<Image>("Head", w);
        worker.productImg = Add<Image>("Product", w);
        worker.nameText = Add<Text>("Name", w);
        worker.stageText = Add<Text>("Stage", w);
        worker.speedText = Add<Text>("Speed", w);
        worker.upgradeBtn = UpgradeButton("UpgradeBtn", w, out worker.moneyText);
        main.advanceBtn = Add<Button>("OpenAdvance", c);
        main.managerTip = Go("ManagerTip", c);

        canvas.SetActive(true);
        Engine.Run(0);
        return canvas;
    }

    public static Transform Find(GameObject canvas, string path) => path.Split('/').Aggregate(canvas.transform, (t, name) => t.Find(name));

    /// <summary>click: pointer down, up and click; down or up: that one alone. Only an active object is hit.</summary>
    public static void Tap(GameObject canvas, string command, string path)
    {
        var go = Find(canvas, path).gameObject;
        var e = new PointerEventData();
        if (!go.activeInHierarchy) return;
        if (command != "up") go.GetComponent<IPointerDownHandler>()?.OnPointerDown(e);
        if (command != "down") go.GetComponent<IPointerUpHandler>()?.OnPointerUp(e);
        if (command == "click") go.GetComponent<IPointerClickHandler>()?.OnPointerClick(e);
    }

    static void Print(Transform parent, string path)
    {
        foreach (Transform t in parent)
        {
            if (!t.gameObject.activeSelf) continue;
            string line = path + t.name;
            var text = t.GetComponent<Text>();
            var image = t.GetComponent<Image>();
            var button = t.GetComponent<Button>();
            if (text != null) line += $" \"{text.text}\"";
            if (image != null) line += " sprite " + image.sprite?.name + (image.fillAmount < 1 ? $" fill {image.fillAmount:0.##}" : "");
            if (button != null) line += button.enabled ? " enabled" : " disabled";
            if (t.localPosition.x != 0 || t.localPosition.y != 0) line += $" at {t.localPosition.x:0.#},{t.localPosition.y:0.#}";
            if (t.localScale.x != 1) line += $" scale {t.localScale.x:0.###}";
            if (t.rotation.eulerAngles.z != 0) line += $" z {t.rotation.eulerAngles.z:0.#}";
            Console.WriteLine(line);
            Print(t, path + t.name + "/");
        }
    }

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var canvas = Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (words[0] == "wait") Engine.Run(float.Parse(words[1]));
            else if (words[0] == "ad") GoogleMobileAdsHelper.instance.LoadRewardVideo();
            else if (words[0] == "screen")
            {
                Console.WriteLine("money " + CityManager.Instance().GetActiveCity().data.money);
                Print(canvas.transform, "");
            }
            else Tap(canvas, words[0], words[1]);
        }
    }
}
