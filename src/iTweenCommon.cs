using System;
using UnityEngine;
using UniRx;

/// <summary>
/// This component holds the target rect so that iTween's onupdate callbacks, named by string, can
/// write to it.
/// </summary>
public sealed class iTweenCommon : MonoBehaviour
{
    [HideInInspector]
    public RectTransform m_rect;

    // The shake's per-frame copying, let go of when the shaken proxy is destroyed.
    IDisposable m_monitor;

    /// <summary>
    /// RectTransformの使用を前提としたMoveTo
    /// </summary>
    public static void MoveTo(RectTransform rect, Vector2 to, float time, iTween.EaseType easetype , bool islocal , iTween.LoopType loopType = iTween.LoopType.none)
    {
        var itweencommon = rect.gameObject.AddComponent<iTweenCommon>();
        itweencommon.m_rect = rect;

        // The x and y axes are tweened as two separate floats, because ValueTo drives one value.
        // Each handler writes only its own axis and keeps the other.
        iTween.ValueTo(rect.gameObject, iTween.Hash("from", rect.anchoredPosition.x, "to", to.x, "time", time, "EaseType", easetype , "islocal" , islocal , "LoopType", loopType, "onupdate", "x_Handler", "onupdatetarget", rect.gameObject));
        iTween.ValueTo(rect.gameObject, iTween.Hash("from", rect.anchoredPosition.y, "to", to.y, "time", time, "EaseType", easetype , "islocal" , islocal , "LoopType", loopType, "onupdate", "y_Handler", "onupdatetarget", rect.gameObject));

        // Looping tweens keep the component. One-shot tweens remove it half a second after the
        // tween time.
        if (loopType == iTween.LoopType.none)
            GameObject.Destroy(itweencommon, time + 0.5f);
    }

    void x_Handler(float value)
    {
        m_rect.anchoredPosition = new Vector2(value, m_rect.anchoredPosition.y);
    }

    void y_Handler(float value)
    {
        m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x, value);
    }

    void OnDestroy()
    {
        if (m_monitor != null)
            m_monitor.Dispose();
    }

    /// <summary>
    /// RectTransformの使用を前提としたShake
    /// 
    /// ShakePositionを使っているため、幅のペアレントをつけ、子供でShakePositionさせる
    /// 
    /// スコアの合計条件　→　最大幅40+10(Padding引く) 
    /// ダメージの合計条件
    /// UIレベル　一桁　→　最大幅40(1文字)
    /// 　　　　　　二桁　→　最大幅80(1文字×2)
    /// 　　　　　　三桁　→　最大幅120(1文字×3)
    /// </summary>
    public static void ShakePosition(RectTransform rect, Vector2 amount, float time)
    {
        var defaultPos = rect.anchoredPosition;

        // shake
        var toShakeObject = new GameObject("ShakeObject");
        // A proxy object is shaken instead of the rect. Each frame its local offset is added to
        // the starting anchoredPosition.
        toShakeObject.transform.SetParent(rect.parent);
        toShakeObject.transform.localPosition = Vector3.zero;
        toShakeObject.transform.localScale = Vector3.one;
        iTween.ShakePosition(toShakeObject, new Vector3(amount.x,amount.y,0), time);
        // This component hosts the restore coroutine and, should the proxy be destroyed first (a
        // scene change, its parent destroyed), stops the copying below.
        var updater = toShakeObject.AddComponent<iTweenCommon>();

        // set position
        var monitor = updater.m_monitor = Observable.EveryUpdate()
            .Subscribe(_ => rect.anchoredPosition = defaultPos + new Vector2(toShakeObject.transform.localPosition.x, toShakeObject.transform.localPosition.y));

        // return default position
        updater.StartCoroutine(YieldFunction.WaitYieldFunction(time, () => 
        {
            // Copying stops before the position is restored, so the next frame does not overwrite
            // the restored value.
            monitor.Dispose();
            rect.anchoredPosition = defaultPos;
            GameObject.Destroy(toShakeObject, 0.1f);
        }));
    }
}
