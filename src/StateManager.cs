using System;
using UnityEngine;

using Core.Extension;

/// <summary>
/// 状態管理クラス
/// Generic有
/// 使用例：游技処理で使用（開始-遊技中-特殊-終了）
/// </summary>
/// <typeparam name="TEnum">expected enum type</typeparam>
public class State<TEnum> where TEnum : struct
{
    /// <summary>
    /// 状態
    /// </summary>
    private int m_State;
    /// <summary>
    /// １つ前の状態
    /// </summary>
    private int m_PrevState;

    /// <summary>
    /// 初期化
    /// </summary>
    public State()
    {
        Reset();
    }

    /// <summary>
    /// 現在の状態取得
    /// </summary>
    public TEnum NowState
    {
        // States are stored as ints, so the enum values must run 0..N-1 with no gaps for NextState
        // to step through them.
        get { return (TEnum)Enum.ToObject(typeof(TEnum), m_State); }
    }

    /// <summary>
    /// １つ前の状態取得
    /// </summary>
    public TEnum PrevState
    {
        get { return (TEnum)Enum.ToObject(typeof(TEnum), m_PrevState); }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        // Both the current and the previous state return to the enum's 0 value.
        m_State = 0;
        m_PrevState = 0;
    }

    /// <summary>
    /// 状態を進める
    /// </summary>
    /// <returns>
    /// true - 最終ステートに進んだ
    /// false - その他のステートになった
    /// </returns>
    public bool NextState()
    {
        m_PrevState = m_State;

        m_State++;

        // Stepping past the last value wraps to 0 and returns true. For example, with 4 values, 3
        // goes to 0 and PrevState stays 3.
        if (EnumExtension.GetEnumNum<TEnum>() <= m_State)
        {
            m_State = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// １つ前の状態へ戻す
    /// </summary>
    public void SetPrevState()
    {
        // Swaps the current and previous states, so calling this twice returns to the starting
        // state.
        int tmp = m_PrevState;
        m_PrevState = m_State;
        m_State = tmp;
    }

    /// <summary>
    /// 状態を指定
    /// </summary>
    /// <param name="state">TEnum</param>
    public void SetState(TEnum state)
    {
        m_PrevState = m_State;

        m_State = Convert.ToInt32(state);
    }
}
