/// <summary>
/// 時間カウント用クラス
/// </summary>
public sealed class Timer
{
    /// <summary>
    /// 時間累積値
    /// </summary>
    private float m_time;
    /// <summary>
    /// リ設定値
    /// </summary>
    private float m_limit;

    /// <summary>
    /// ポーズフラグ
    /// </summary>
    private bool m_pause;

    /// <summary>
    /// 初期化
    /// </summary>
    public Timer()
    {
        // With this constructor the limit stays 0, so IsEnd is true until SetLimit is called.
        Reset();
    }

    /// <summary>
    /// 初期設定付きでインスタンスを作成
    /// </summary>
    /// <param name="limit">限界の値</param>
    public Timer(float limit)
    {
        Reset();
        this.SetLimit(limit);
    }

    /// <summary>
    /// 爆弾タイマー用、現在値取得
    /// </summary>
    public float Count
    {
        get { return m_time; }
    }

    /// <summary>
    /// 爆弾タイマー用、設定値取得
    /// </summary>
    public float Limit
    {
        get { return m_limit; }
    }

    /// <summary>
    /// ポーズフラグ取得
    /// </summary>
    public bool IsPause
    {
        get { return m_pause; }
    }

    /// <summary>
    /// 設定値を指定する
    /// </summary>
    /// <param name="limit">超えると止まる値</param>
    public void SetLimit(float limit)
    {
        m_limit = limit;
    }

    /// <summary>
    /// 累積リセット
    /// </summary>
    public void Reset()
    {
        // Clears only the count. The limit and the pause state are kept.
        m_time = 0;
    }

    /// <summary>
    /// 累積開始
    /// </summary>
    /// <param name="deltaTime">ゲームのデルタタイム1秒間に、この値だけ増加する</param>
    public void Update(float deltaTime)
    {
        // While paused, deltaTime is dropped, not saved up.
        if (m_pause)
        {
            return;
        }

        m_time += deltaTime;

        // The count is clamped at the limit. For example, with limit 3, 2.9 plus 0.5 gives 3, not
        // 3.4.
        if(m_time >= m_limit)
        {
            m_time = m_limit;
        }
    }

    /// <summary>
    /// ポーズ
    /// </summary>
    public void TimerPause()
    {
        m_pause = true;
    }

    /// <summary>
    /// ポーズ解除
    /// </summary>
    public void TimerResume()
    {
        m_pause = false;
    }

    /// <summary>
    /// タイマー終了チェック
    /// </summary>
    /// <returns>true - 上限になったら / false - その他</returns>
    public bool IsEnd()
    {
        if (m_time >= m_limit)
        {
            return true;
        }

        return false;
    }
}
