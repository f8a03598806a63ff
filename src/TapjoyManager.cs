/*
 * Drives the ad and offer SDK for the game. Init subscribes handlers to the SDK's static events
 * and sizes the per-placement arrays, and OnDestroy removes the same handlers. m_Connect is set by
 * the connect handlers and gates most calls and handlers. ShowPlacement records a slot index,
 * creates that slot's placement if needed and requests content. HandleOnContentReady then shows
 * it, and the video handlers report start, success or failure to GameManager. Request failure,
 * view close, video completion and video error each clear the busy flag m_ShowPlacement. Earned
 * currency is spent back at once and added as game points. Init must run before ShowPlacement,
 * because the placement array is created there.
 */
using UnityEngine;
using TapjoyUnity;

// Tapjoy管理クラス
public class TapjoyManager : MonoBehaviour
{
    public enum TAPJOY
    {
        CONNECT = 0,
        VIDEO,
        CURRENCY,
        PLACEMENT,
        NUM,
    }
    /// <summary>
    /// These values index m_Placement, m_ShowCount and the two-element setting arrays below. NUM
    /// (2) is the array length used in Init, so adding a placement means extending every
    /// two-element array.
    /// </summary>
    public enum TJ_PLACEMENT
    {
        RECOVERY_VITAL = 0,
        BREAK_TIME,
        NUM,
    }

    /// <summary>
    /// One placement per slot. A slot is cleared on dismiss, so the next request for it creates a
    /// fresh placement.
    /// </summary>
    TJPlacement[] m_Placement;
    /// <summary>
    /// Slot of the most recent request. The content-ready and dismiss handlers act on this slot,
    /// not on the placement passed to them.
    /// </summary>
    int m_PlacementNumber;


    // 自分している回数
    int[] m_ShowCount;

    bool m_Connect;
    /// <summary>
    /// Busy flag. It is set when content is requested and cleared by request failure, view close,
    /// video completion or video error; while it is set, ShowPlacement returns early.
    /// </summary>
    bool m_ShowPlacement;
    public readonly bool[] _reset_flag = new bool[2] { false, false };
    public readonly int[] _start_show_count = new int[2] { 3, 3 };
    public readonly int[] _max_show_count = new int[2] { 4, 4 };
    /// <summary>
    /// Names passed to CreatePlacement, listed in the same order as TJ_PLACEMENT.
    /// </summary>
    string[] _placement_name = new string[2] { "RECOVERY_VITAL", "BREAK_TIME" };
    /// <summary>
    /// Lets other code read or reset the busy flag.
    /// </summary>
    public bool SHOW_PLACEMENT{ get { return m_ShowPlacement; } set { m_ShowPlacement = value; } }

    /// <summary>
    /// ポイントチェック
    /// </summary>
    public void CheckTapPoint()
    {
        if (m_Connect == false) return;
        // The balance arrives asynchronously through HandleOnGetCurrencyBalanceResponse.
        Tapjoy.GetCurrencyBalance();
    }

    /// <summary>
    /// プレースメント表示
    /// </summary>
    /// <param name="placement_id"></param>
    public void ShowPlacement(TapjoyManager.TJ_PLACEMENT placement_id)
    {
        string _str = string.Empty;
        // While not connected, GameManager is told right away that the video failed. The busy flag
        // is still left true here, so it must be cleared (for example through SHOW_PLACEMENT)
        // before a later call can request content.
        if (m_Connect == false)
        {
            m_ShowPlacement = true;
            SingletonBase<GameManager>.instance.CompleteVideoShow(false);
            _str = "ShowPlacement" + _placement_name[m_PlacementNumber];
            _str = m_PlacementNumber.ToString();
            return;
        }
        if (m_ShowPlacement) return;
        // For example, BREAK_TIME gives index 1, and that slot's placement is created with the
        // name "BREAK_TIME".
        m_PlacementNumber = (int)placement_id;

        if (m_Placement[m_PlacementNumber] == null || m_PlacementNumber != (int)placement_id)
            m_Placement[m_PlacementNumber] = TJPlacement.CreatePlacement(_placement_name[m_PlacementNumber]);
        m_ShowPlacement = true;
        _str = "ShowPlacement" + _placement_name[m_PlacementNumber];
        // The request is asynchronous; the content is shown later, in HandleOnContentReady.
        m_Placement[m_PlacementNumber].RequestContent();
    }

    public void ShowOfferWall()
    {
        if (m_Connect == false) return;
        if (m_Connect == false) return;
        Tapjoy.ShowOffers();
    }

    /// <summary>
    /// Each call adds every handler again, so calling Init twice makes each event run its handler
    /// twice, while OnDestroy removes only one subscription of each.
    /// </summary>
    public void Init()
    {
        Tapjoy.SetDebugEnabled(false);

        m_Placement = null;

        m_PlacementNumber = 0;
        m_Connect = false;

        Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;


        Tapjoy.OnVideoStart += HandleOnVideoStart;
        Tapjoy.OnVideoError += HandleOnVideoError;
        Tapjoy.OnVideoComplete += HandleOnVideoComplete;

        Tapjoy.OnViewWillOpen += HandleOnViewWillOpen;
        Tapjoy.OnViewDidOpen += HandleOnViewDidOpen;
        Tapjoy.OnViewWillClose += HandleOnViewWillClose;
        Tapjoy.OnViewDidClose += HandleOnViewDidClose;

        Tapjoy.OnSpendCurrencyResponse += HandleOnSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleOnSpendCurrencyResponseFailure;

        Tapjoy.OnGetCurrencyBalanceResponse += HandleOnGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleOnGetCurrencyBalanceResponseFailure;

        Tapjoy.OnAwardCurrencyResponse += HandleOnAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure += HandleOnAwardCurrencyResponseFailure;

        Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;

        Tapjoy.OnOffersResponse += HandleOnOffersResponse;
        Tapjoy.OnOffersResponseFailure += HandleOnOffersResponseFailure;

        TJPlacement.OnRequestSuccess += HandleOnRequestSuccess;
        TJPlacement.OnRequestFailure += HandleOnRequestFailure;
        TJPlacement.OnContentReady += HandleOnContentReady;
        TJPlacement.OnContentShow += HandleOnContentShow;
        TJPlacement.OnContentDismiss += HandleOnContentDismiss;
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;

        // num is 2, so both arrays get one entry per placement. Each show count starts at 3.
        int num = (int)TJ_PLACEMENT.NUM;
        m_ShowCount = new int[num];
        m_Placement = new TJPlacement[num];
        for (int i = 0; i < num; i++)
        {
            m_ShowCount[i] = _start_show_count[i];
        }

    }

    /// <summary>
    /// Removes the handlers so the SDK's static events no longer point at a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleOnConnectFailure;


        Tapjoy.OnVideoStart -= HandleOnVideoStart;
        Tapjoy.OnVideoError -= HandleOnVideoError;
        Tapjoy.OnVideoComplete -= HandleOnVideoComplete;

        Tapjoy.OnViewWillOpen -= HandleOnViewWillOpen;
        Tapjoy.OnViewDidOpen -= HandleOnViewDidOpen;
        Tapjoy.OnViewWillClose -= HandleOnViewWillClose;
        Tapjoy.OnViewDidClose -= HandleOnViewDidClose;

        Tapjoy.OnSpendCurrencyResponse -= HandleOnSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleOnSpendCurrencyResponseFailure;

        Tapjoy.OnGetCurrencyBalanceResponse -= HandleOnGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleOnGetCurrencyBalanceResponseFailure;

        Tapjoy.OnAwardCurrencyResponse -= HandleOnAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure -= HandleOnAwardCurrencyResponseFailure;

        Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;

        Tapjoy.OnOffersResponse -= HandleOnOffersResponse;
        Tapjoy.OnOffersResponseFailure -= HandleOnOffersResponseFailure;

        TJPlacement.OnRequestSuccess -= HandleOnRequestSuccess;
        TJPlacement.OnRequestFailure -= HandleOnRequestFailure;
        TJPlacement.OnContentReady -= HandleOnContentReady;
        TJPlacement.OnContentShow -= HandleOnContentShow;
        TJPlacement.OnContentDismiss -= HandleOnContentDismiss;
        TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
    }

    /// <summary>
    /// 報酬リクエスト時
    /// </summary>
    private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        string _str = placement.GetName() + "で" + itemId + "をリクエストしました";
    }
    private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
    {
        string _str = placement.GetName() + "で" + request + "をリクエストしました";
    }
    private void HandleOnContentDismiss(TJPlacement placement)
    {
        string _str = placement.GetName() + " OnContentDismiss";
        if (m_Connect == false) return;
        // Clears the tracked slot so the next ShowPlacement for it creates a new placement.
        m_Placement[m_PlacementNumber] = null;
    }

    /// <summary>
    /// ビデオ広告が表示時
    /// </summary>
    private void HandleOnContentShow(TJPlacement placement)
    {
        string _str = placement.GetName() + "  OnContentShow";
    }

    /// <summary>
    /// 使用可能なビデオ広告を取得した際のイベントハンドラ
    /// </summary>
    private void HandleOnContentReady(TJPlacement placement)
    {
        string _str = placement.GetName() + " OnContentReady ";
        if (m_Connect == false) return;
        // Shows whichever placement is currently tracked, even if the ready event came from a
        // different one.
        m_Placement[m_PlacementNumber].ShowContent();
    }


    /// <summary>
    /// 使用可能なビデオ広告が存在しない際のイベントハンドラ
    /// </summary>
    private void HandleOnRequestFailure(TJPlacement placement, string error)
    {
        string _str = placement.GetName() + " OnRequestFailure";
        // Clearing the busy flag allows another request. GameManager is not notified of this
        // failure.
        m_ShowPlacement = false;
    }


    /// <summary>
    /// リクエストの成否通知
    /// </summary>
    private void HandleOnRequestSuccess(TJPlacement placement)
    {
        string _str = placement.GetName() + " OnRequestSuccess";
    }




    /// <summary>
    /// 動画終了イベントハンドラ
    /// </summary>
    private void HandleOnVideoComplete()
    {
        string _str = "ビデオ広告終了";
        // Clears the busy flag and reports a successful view to GameManager.
        m_ShowPlacement = false;
        SingletonBase<GameManager>.instance.CompleteVideoShow(true);
    }

    /// <summary>
    /// 動画エラー発生時イベントハンドラ
    /// </summary>
    private void HandleOnVideoError(string errorMessage)
    {
        string _str = "OnVideoError : " + errorMessage;
        // Clears the busy flag and reports a failed view to GameManager.
        m_ShowPlacement = false;
        SingletonBase<GameManager>.instance.CompleteVideoShow(false);

    }

    /// <summary>
    /// 動画再生開始イベントハンドラ
    /// </summary>
    private void HandleOnVideoStart()
    {
        if (m_Connect == false) return;
        string _str = "OnVideoStart";
        // The loading message is stopped before GameManager switches to its video-playing state.
        SingletonBase<GameManager>.instance.StopLoadingMessage();
        SingletonBase<GameManager>.instance.StartVideoShow();
    }




    /// <summary>
    /// ビュー終了時
    /// </summary>
    /// <param name="viewType"></param>
    private void HandleOnViewDidClose(int viewType)
    {
        string _str = "OnViewDidClose : " + viewType;
        // Clears the busy flag even when a view closes without a video completion event.
        m_ShowPlacement = false;
    }
    /// <summary>
    /// ビュー終了前
    /// </summary>
    /// <param name="viewType"></param>
    private void HandleOnViewWillClose(int viewType)
    {
        string _str = "OnViewWillClose : ビデオタイプ : " + viewType;
    }




    /// <summary>
    /// Views通知のイベントハンドラ
    /// </summary>
    /// <param name="viewType">Type of view.</param>
    private void HandleOnViewDidOpen(int viewType)
    {
        string _str = "OnViewDidOpen : " + viewType;
    }
    /// <summary>
    /// Views通知のイベントハンドラ
    /// </summary>
    /// <param name="viewType">Type of view.</param>
    private void HandleOnViewWillOpen(int viewType)
    {
        string _str = "OnViewWillOpen : " + viewType;
    }




    /// <summary>
    /// 通貨付与失敗イベントハンドラ
    /// </summary>
    private void HandleOnAwardCurrencyResponseFailure(string errorMessage)
    {
        if (m_Connect == false) return;

        string _str = "OnAwardCurrencyResponseFailure : " + errorMessage;
    }
    /// <summary>
    /// 通貨付与成功時イベントハンドラ
    /// </summary>
    /// <param name="balance">Balance.</param>
    /// <param name="currencyName">Currency name.</param>
    private void HandleOnAwardCurrencyResponse(string currencyName, int balance)
    {
        if (m_Connect == false) return;
        string _str = "OnAwardCurrencyResponse : 通貨名" + currencyName + "を" + balance;
    }

    /// <summary>
    /// 通貨消費失敗イベントハンドラ
    /// </summary>
    private void HandleOnSpendCurrencyResponseFailure(string errorMessage)
    {
        if (m_Connect == false) return;
        string _str = "OnSpendCurrencyResponseFailure : " + errorMessage;
    }
    /// <summary>
    /// 通貨消費成功時イベントハンドラ
    /// </summary>
    private void HandleOnSpendCurrencyResponse(string currencyName, int balance)
    {
        if (m_Connect == false) return;
        string _str = "OnSpendCurrencyResponse : 通貨名" + currencyName + "を" + balance;
    }
    /// <summary>
    /// オファーウォール取得失敗イベントハンドラ
    /// </summary>
    private void HandleOnOffersResponseFailure(string errorMessage)
    {
        if (m_Connect == false) return;
        string _str = "HandleOnOffersResponseFailure:" + errorMessage;
    }
    /// <summary>
    /// オファーウォール読み込み完了イベントハンドラ
    /// </summary>
    private void HandleOnOffersResponse()
    {
        if (m_Connect == false) return;
        string _str = "OnOffersResponse ";
    }
    /// <summary>
    /// ポイント付加
    /// </summary>
    private void HandleOnEarnedCurrency(string currencyName, int amount)
    {
        if (m_Connect == false) return;
        string _str = currencyName + "を" + amount + "取得しました";
        // The earned amount is spent straight back on the SDK side, so the points are held only in
        // the game. The spend result comes to HandleOnSpendCurrencyResponse.
        Tapjoy.SpendCurrency(amount);//OnSpendCurrencyResponse
        SingletonBase<GameManager>.instance.OpenWindow(currencyName, amount);
        // GameManager shows a window and adds the same amount as points.
        SingletonBase<GameManager>.instance.AddPoint(amount);
    }
    /// <summary>
    /// 通貨取得失敗イベントハンドラ
    /// </summary>
    private void HandleOnGetCurrencyBalanceResponseFailure(string errorMessage)
    {
        string _str = "HandleOnGetCurrencyBalanceResponseFailure:" + errorMessage;
    }

    /// <summary>
    /// 通貨取得成功時イベントハンドラ
    /// balanceを入手
    /// </summary>
    private void HandleOnGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        if (m_Connect == false) return;
        string _str = currencyName + " OnGetCurrencyBalanceResponse " + balance;
    }
    /// <summary>
    /// 接続失敗時イベントハンドラ
    /// </summary>
    private void HandleOnConnectFailure()
    {
        m_Connect = false;
    }

    /// <summary>
    /// 接続成功時イベントハンドラ
    /// </summary>
    private void HandleOnConnectSuccess()
    {
        m_Connect = true;
        // On connect, the game's version string (common.Text.version) is sent as the app data
        // version.
        Tapjoy.SetAppDataVersion(common.Text.version);
    }


}
