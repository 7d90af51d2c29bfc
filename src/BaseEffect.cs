/*
 * Base for effects: Play forwards its data and callback to OnPlay, which subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseEffect : MonoBehaviour
{

    protected BaseEffect()
    {

    }

    public void Play(object[] data = null, System.Action callback = null)
    {
        OnPlay(data, callback);
    }

    protected virtual void OnPlay(object[] param, System.Action callback)
    {

    }
}
