/*
 * Loads optional UI parts from Resources on demand, parents them under the app's UI scene
 * transform, and tracks them by enum name. LoadUIParts and DestroyUIParts both consult
 * CheckLoadParts against loadUIList, the only shared state. Loading a part that is already listed
 * is ignored, and destroying one that is not listed does nothing.
 */
using UnityEngine;
using Core.Base;
using System;
using System.Collections.Generic;

/// <summary>
/// UIパーツ管理クラス
/// シーンに固定で配置しない使用頻度の低いUIパーツの管理
/// </summary>
public class UIPartsManager : CachedMonoSingleton<UIPartsManager>
{
#region Defines
    /// <summary>
    ///U貼りつけプレハブ
    /// </summary>
    [Serializable]
    class Prefabs{}
#endregion

#region Fields

    /// <summary>
    /// Prefabs
    /// </summary>
    [SerializeField]
    Prefabs prefabs;
    /// <summary>
    /// Each entry pairs an enum member's ToString text with its instance; lookups compare that text
    /// with string equality.
    /// </summary>
    List<UIPartsListClass> loadUIList = new List<UIPartsListClass>();
#endregion

    #region Inner Class

    /// <summary>
    /// シーンロード用クラス
    /// </summary>
    private class UIPartsListClass
    {
        /// <summary>
        /// UIパーツ
        /// </summary>
        public UIPartsBase PartsData;

        /// <summary>
        /// 識別名
        /// </summary>
        public string Name;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="Name">識別名</param>
        /// <param name="PartsData">UIパーツ</param>
        public UIPartsListClass(string Name,UIPartsBase PartsData)
        {
            this.Name = Name;
            this.PartsData = PartsData;
        }
    }
    #endregion

#region Event

    /// <summary>
    /// 初期化 (Base.CachedMonoSingleton)
    /// </summary>
    protected override void OnInitialize()
    {
    }
#endregion

    /// <summary>
    /// 更新処理.
    /// </summary>
	void Update ()
    {
	}


    /// <summary>
    /// UIPartsの読み込み
    /// </summary>
    /// <param name="parts">UIPartsEnum</param>
    public void LoadUIParts(UIPartsList.eUIParts parts)
    {
        if (CheckLoadParts(parts) == true)
        {
            return;
        }

        // The prefab path comes from UIPartsList for this enum value, and the assert checks for a
        // missing prefab before Instantiate.
        GameObject Original = Resources.Load(UIPartsList.GetUIPartsPath(parts)) as GameObject;
        DebugCommon.ASSERT(Original != null, "Not load prefab as " + UIPartsList.GetUIPartsPath(parts));
        GameObject Parts = Instantiate(Original) as GameObject;

        UIPartsBase Data = Parts.GetComponent<UIPartsBase>();
        DebugCommon.ASSERT(Data != null, "UIPartsBase not attach script.");

        // After parenting, zero size delta and anchored position make the part fill its anchor
        // area within the parent.
        Data.cachedRectTransform.SetParent(AppManager.instance.UI.Scene);
        Data.cachedRectTransform.localPosition = Vector3.zero;
        Data.cachedRectTransform.localScale = Vector3.one;
        Data.cachedRectTransform.sizeDelta = Vector2.zero;
        Data.cachedRectTransform.anchoredPosition = Vector2.zero;

        loadUIList.Add(new UIPartsListClass(parts.ToString(),Data));
    }


    /// <summary>
    /// UIPartsの破棄
    /// </summary>
    /// <param name="parts">UIPartsEnum</param>
    public void DestroyUIParts(UIPartsList.eUIParts parts)
    {
        if (CheckLoadParts(parts) == false)
        {
            return;
        }

        // Find uses the same name match as CheckLoadParts, so the entry is present here; it leaves
        // the list before its GameObject is destroyed.
        UIPartsListClass Data = loadUIList.Find(item => item.Name == parts.ToString());
        DebugCommon.ASSERT(Data != null);
        loadUIList.Remove(Data);

        Destroy(Data.PartsData.gameObject);
    }


    /// <summary>
    /// すでに読み込み済みかどうかをチェック
    /// </summary>
    /// <param name="parts">UIPartsEnum</param>
    /// <returns>true - 読み込み済み/false - 未読込</returns>
    private bool CheckLoadParts(UIPartsList.eUIParts parts)
    {
        return loadUIList.Exists(item => item.Name == parts.ToString());
    }
}
