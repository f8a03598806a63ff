using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 関数内コルーチン用
/// </summary>
public class YieldFunction
{
    /// <summary>
    /// Actionで渡した関数を指定時間後に行う
    /// </summary>
    /// <param name="waittime">waittime</param>
    /// <param name="action">action</param>
    public static IEnumerator WaitYieldFunction(float waittime, Action action)
    {
        // The wait uses scaled time. If the host coroutine stops or its object is destroyed first,
        // the action never runs.
        yield return new WaitForSeconds(waittime);
        action();
        yield return 0;
    }
}
