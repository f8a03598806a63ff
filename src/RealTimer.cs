/*
 * Counts stamina recovery in real time: m_UntilRecoveryTime is the seconds left until stamina is
 * full and m_CountTimer the seconds already spent on the current unit. Update advances both each
 * frame and adds a unit through GameManager every recovery_second. SaveTime and LoadTime persist a
 * tick stamp and the remaining time, and GetDevelopTime measures the time since that stamp.
 */
using System;
using System.IO;
using UnityEngine;

public class RealTimer : MonoBehaviour {
    private long m_NowTime;

    private float m_CountTimer = 0.0f;

    private float m_UntilRecoveryTime = 0.0f;

    #region private_method
    public float TIME { get { return m_UntilRecoveryTime; } set { m_UntilRecoveryTime = value; } }
    public float COUNT { get { return m_CountTimer; } set { m_CountTimer = value; } }
    //システム終了時のカウンターを返す//
    public int GetPushCount(){
        // Seconds left on the current unit, used as the notification delay.
        return (int)(common.Value.recovery_second - m_CountTimer);
    }
    /// <summary>
    /// 経過時間を設定
    /// </summary>
    /// <param name="time"></param>
    /// <param name="rest_vital"></param>
    public void SetStartTime(float time, int rest_vital)
    {
        m_UntilRecoveryTime = time;
        SetCountTimer();
    }
    /// <summary>
    /// 時間経過を取得
    /// </summary>
    /// <returns></returns>
    public long GetDevelopTime()
    {
        long num = System.DateTime.Now.Ticks;
        num -= m_NowTime;
        // Elapsed ticks divided by common.Value.nano; CheckRecovery treats the result as seconds.
        num = (long)(num / common.Value.nano);
        return num;
    }
    /// <summary>
    /// 時間を保存
    /// </summary>
    /// <param name="writer"></param>
    public void SaveTime(ref BinaryWriter writer)
    {
        //現在時刻を取得//
        m_NowTime = System.DateTime.Now.Ticks;
        //回復までに必要な時間//
        writer.Write(m_NowTime);
        writer.Write(m_UntilRecoveryTime);
    }
    /// <summary>
    /// 時間をロード
    /// </summary>
    public void LoadTime(BinaryReader reader)
    {
        // Reads in the order SaveTime wrote: the Int64 stamp, then the Single remaining time.
        m_NowTime = reader.ReadInt64();
        m_UntilRecoveryTime = reader.ReadSingle();
        SetCountTimer();

    }
    /// <summary>
    /// 現在の時間経過を格納
    /// </summary>
    private void SetCountTimer()
    {
        // Remaining time modulo the unit length is what is left on the current unit, and the
        // counter is the rest, e.g. 2000 s left with a 900 s unit leaves 200 on this unit, so the
        // counter is 700.
        m_CountTimer = m_UntilRecoveryTime % common.Value.recovery_second;
        m_CountTimer = common.Value.recovery_second - m_CountTimer;
    }
    void Update(){
        if (GameManager.instance.VITAL >= common.Value.max_vital)
        {
            m_UntilRecoveryTime = 0.0f;
            m_CountTimer = 0.0f;
            return;
        }
        float frame = Time.deltaTime;
        if (m_CountTimer < common.Value.recovery_second)
        {
            m_CountTimer += frame;
        }
        else
        {
            // The full-stamina check at the top stops further units once the maximum is reached.
            m_CountTimer = 0.0f;
            //体力を一つ加算//
            GameManager.instance.VITAL++;
        }
        //回復までの時間を引いていく//
        if (m_UntilRecoveryTime > 0.0f)
        {
            m_UntilRecoveryTime -= frame;
        }
        else
        {
            m_UntilRecoveryTime = 0.0f;
        }
    }
    #endregion
}
