using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the panels under the canvas by name.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    private HashSet<string> inited = new HashSet<string>();

    public static UIManager Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Open(string name, object[] param = null)
    {
        BaseUI ui = transform.Find(name).GetComponent<BaseUI>();
        if (inited.Add(name))
        {
            ui.UIInit();
        }
        ui.Show(param);
    }

    public void Close(string name)
    {
        transform.Find(name).GetComponent<BaseUI>().Hide();
    }
}
