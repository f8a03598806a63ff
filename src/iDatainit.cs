using UnityEngine;
using System.Collections;

/// <summary>
/// インターフェース
/// </summary>
public interface iDatainit
{

    /// <summary>
    /// 外部ファイルから直接データをロード
    /// </summary>
    IEnumerator OnDataStorageInit();
}
