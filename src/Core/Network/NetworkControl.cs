/*
 * Runs a chain of HTTP requests one after another and reports their combined progress, success or
 * failure to the caller. NetworkControl keeps an ordered list of NetworkChild requests. A
 * coroutine starts the child at the current Index, polls its state every frame, and starts the
 * next child when that one ends; it calls the success callback once the list is done. Each child
 * waits on a per-frame subscription for a start flag, then sends its request. A POST reply is
 * decoded off the main thread and turned into an End, Error or APIError state. Retry either
 * re-arms only the failed child or cancels and re-arms the whole chain. Callers register requests
 * with the Add methods, call Start to mark the control Ready, and then ReadyItGo launches the
 * coroutine.
 */
using UnityEngine;
using System;
using System.Net;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using CielaSpike;
using LitJson;
using UniRx;
using VisEncRyption;
using APIDefine;

namespace Core.Network
{
    /// <summary>
    /// Controller
    /// </summary>
    public class NetworkControl
    {
        #region Variable

        /// <summary>
        /// Optional callbacks. Each one is null-checked before it is invoked, so leaving one unset
        /// only skips it.
        /// </summary>
        private Action mOnSuccessCallback;
        private NetworkManager.OnErrorHandle mOnErrorCallback;
        private Action mOnStartCallBack;
        private string mUserid;
        private string mUuid;

        /// <summary>
        /// Requests in the order they run. ConnectionStart works through the list by Index, and
        /// AllRetry walks all of it to cancel and re-arm each entry.
        /// </summary>
        private List<NetworkChild> api_chain = new List<NetworkControl.NetworkChild>();
        /// <summary>
        /// Holds the position of the next child to start. ConnectionStart reads a child and then
        /// increments this, so while a child runs, Index is one past it; NowIndex and Report both
        /// subtract one.
        /// </summary>
        private int Index = 0;
        /// <summary>
        /// Tells the polling coroutine to stop waiting on the current child. The coroutine clears
        /// it on its way out, and that is the handshake Retry and AllRetry rely on before they
        /// restart anything.
        /// </summary>
        private bool IsAllStop = false;
        /// <summary>
        /// Holds the child the coroutine is waiting on, or null between tasks and after an error or
        /// cancel. Retry waits for this to become null before it rewinds Index.
        /// </summary>
        private NetworkChild NowTask = null;

        private State<NetworkManager.eCtrlState> mState = new State<NetworkManager.eCtrlState>();

        /// <summary>
        /// Picks how Retry restarts after a failure. Fromhere resumes at the failed child; All
        /// cancels and re-runs every child from index 0.
        /// </summary>
        public enum eRetoryType
        {
            Fromhere = 0,
            All = 1,
        }
        /// <summary>
        /// Starts as Fromhere in the constructor. Any AddPost call switches it to All, so a chain
        /// with at least one POST retries from the beginning.
        /// </summary>
        public eRetoryType RetoryType;

        /// <summary>
        /// Receives overall progress from 0 to 1 across the whole chain. It defaults to a no-op so
        /// Report can call it without a null check.
        /// </summary>
        public Action<float> OnProgressHandle = a=> { };

        /// <summary>
        /// Environment id that ConnectionStart copies to each child just before starting it. A
        /// redirect reply can change it before the retry.
        /// </summary>
        public int ServerEnvId = -1;
        /// <summary>
        /// Optional receiver for error-popup messages. While it is null, SendErrorPopupMessage
        /// sends to the NetworkManager instance instead.
        /// </summary>
        private GameObject errorPopup = null;
        #endregion

        /// <summary>
        /// Any of the arguments may be null. A null user id or uuid makes each child fall back to
        /// its built-in debug credentials.
        /// </summary>
        public NetworkControl( Action start_callback=null, Action success_callback = null, NetworkManager.OnErrorHandle error_callback = null, string user_id = null, string uuid = null)
        {
            mOnStartCallBack = start_callback;
            mOnSuccessCallback = success_callback;
            mOnErrorCallback = error_callback;
            mUserid = user_id;
            mUuid = uuid;

            mState.SetState(NetworkManager.eCtrlState.Wait);

            RetoryType = eRetoryType.Fromhere;
        }

        /// <summary>
        /// 通信状態
        /// </summary>
        public NetworkManager.eCtrlState State
        {
            get
            {
                return mState.NowState;
            }
        }

        /// <summary>
        /// 登録された通信数
        /// </summary>
        public int ChainNum
        {
            get
            {
                return api_chain.Count;
            }
        }

        /// <summary>
        /// 現在の通信番号
        /// </summary>
        public int NowIndex
        {
            get
            {
                // Index has already moved past the running child, so this returns that child's
                // position. Before the first start it returns -1.
                return Index - 1;
            }
        }

        #region コールバック処理
        /// <summary>
        /// 通信時の処理
        /// </summary>
        /// <param name="callback"></param>
        public void OnStartCallBack(Action callback)
        {
            mOnStartCallBack = callback;
        }

        /// <summary>
        /// 成功時の処理
        /// </summary>
        /// <param name="callback"></param>
        public void OnSuccessCallback(Action callback)
        {
            mOnSuccessCallback = callback;
        }

        /// <summary>
        /// エラー時の処理
        /// </summary>
        /// <param name="callback"></param>
        public void OnErrorCallback(NetworkManager.OnErrorHandle callback)
        {
            mOnErrorCallback = callback;
        }
        #endregion

        #region 通信登録
        /// <summary>
        /// Post通信登録
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sendData">送信JSON</param>
        /// <param name="SuccessCallBack"></param>
        /// <param name="ErrorCallBack"></param>
        /// <returns></returns>
        public NetworkControl AddPost(APIList.eApiList url, string sendData, Action<object> SuccessCallBack = null, Action ErrorCallBack = null)
        {
            return AddPost<object>(url, sendData, SuccessCallBack, ErrorCallBack);
        }

        /// <summary>
        /// Post通信登録
        /// </summary>
        /// <param name="api"></param>
        /// <param name="sendData">送信JSON</param>
        /// <param name="SuccessCallBack"></param>
        /// <param name="ErrorCallBack"></param>
        /// <returns></returns>
        public NetworkControl AddPost<T>(APIList.eApiList api, string sendData, Action<T> SuccessCallBack = null, Action ErrorCallBack = null)
        {
            // Registering any POST makes Retry restart the whole chain, not just the failed
            // request.
            RetoryType = eRetoryType.All;

            var child = new NetworkChild(api, mUserid, mUuid);
            // The child is armed immediately: Post starts its per-frame wait for the start flag,
            // but nothing is sent until NetworkChild.Start is called from ConnectionStart.
            child.Post<T>(sendData, SuccessCallBack, ErrorCallBack);
            // Child progress in [0,1] is fed into Report, which scales it by the child's slot in
            // the chain.
            child.OnProgressHandle += Report;
            api_chain.Add(child);
            return this;
        }

        /// <summary>
        /// Get通信登録
        /// </summary>
        /// <param name="url"></param>
        /// <param name="SuccessCallBack"></param>
        /// <param name="ErrorCallBack"></param>
        /// <returns></returns>
        public NetworkControl AddGet(string url, Action<byte[]> SuccessCallBack = null, Action ErrorCallBack = null)
        {
            // GET children leave RetoryType as it is. A chain that holds only GETs therefore
            // retries from the failed request.
            var child = new NetworkChild(url, mUserid, mUuid);
            child.Get(SuccessCallBack, ErrorCallBack);
            child.OnProgressHandle += Report;
            api_chain.Add(child);
            return this;
        }

        /// <summary>
        /// 通信登録
        /// </summary>
        /// <param name="api"></param>
        /// <param name="SuccessCallBack"></param>
        /// <param name="ErrorCallBack"></param>
        /// <returns></returns>
        public NetworkControl Add(INetApi api, Action<object> SuccessCallBack = null, Action ErrorCallBack = null)
        {
            // Appending empty delegates makes both callbacks non-null even when the caller passed
            // null.
            SuccessCallBack += a => { };
            ErrorCallBack += () => { };
            // The api object registers itself on this control through its own Add method, so it
            // decides which AddPost or AddGet calls are made.
            api.Add(this, SuccessCallBack, ErrorCallBack);
            return this;
        }
        #endregion

        /// <summary>
        /// 開始準備
        /// </summary>
        public void Start()
        {
            // Only marks the control Ready. The coroutine is launched later by ReadyItGo, which
            // does nothing unless the state is Ready.
            mState.SetState(NetworkManager.eCtrlState.Ready);
        }

        /// <summary>
        /// 全部リトライ
        /// </summary>
        private void AllRetry() 
        {
            // Guards against a second full retry while one is already waiting to restart.
            if (IsAllStop) return;
            IsAllStop = true;
            Cancel();
            // Waiting to restart: NetworkManager drops a control left in Cancel before the restart below runs.
            mState.SetState(NetworkManager.eCtrlState.Wait);

            // リトライ処理
            Observable
                .EveryUpdate()
                .Where(_ => 
            {
                // Waits until every child reports Cancel, so no child is still finishing a
                // callback when the chain is re-armed.
                foreach (var api in api_chain)
                {
                    if (api.State != NetworkManager.eCtrlState.Cancel)
                        return false;
                }
                return true;
            })
                .Take(1)
                .Subscribe(__ => {

                    // Clears the stop flag before re-arming, so the next ConnectionStart does not
                    // abort at once.
                    IsAllStop = false;
                    foreach (var api in api_chain)
                    {
                        // Retory sets each child back to Ready and re-creates its wait-for-start
                        // subscription.
                        api.Retory();
                    }
                    // Rewinds to the first child. For example, a chain of three that failed on the
                    // second restarts at index 0 and runs all three again.
                    Index = 0;

                    Start();
                });
        }

        /// <summary>
        /// 再リトライ
        /// </summary>
        public void Retry()
        {
            // Chains that contain a POST always take the full-restart path.
            if ( RetoryType == eRetoryType.All) 
            {
                AllRetry();
                return;
            }

            // Blocks repeated Retry calls until the pending restart below has run.
            if (IsAllStop) return;
            IsAllStop = true;

            // リトライ処理
            Observable
                .EveryUpdate()
                .Where(_ => 
            {
                // NowTask becomes null once the failed child's coroutine has cleaned up, through
                // OnErrorOrCancel or the stop branch of ConnectionStart. Waiting for it keeps the
                // restart from racing the old coroutine.
                if (NowTask == null)
                    return true;
                return false;
            })
                .Take(1)
                .Subscribe(__ =>
            {
                IsAllStop = false;
                // Index is one past the failed child, so decrementing it points back at that
                // child. For example, failure on the 2nd child leaves Index 2; the rewind gives 1,
                // and that child runs again.
                --Index;
                api_chain[Index].Retory();
                Start();
            });
        }

        /// <summary>
        /// ネットワークエラー発生
        /// </summary>
        /// <param name="message"></param>
        public void SetError(string message = null)
        {
            // Reports the error and clears NowTask. The flag set next makes a still-running
            // coroutine stop polling; the coroutine then clears the flag, and a later Retry can
            // proceed.
            OnErrorOrCancel(NetworkManager.eCtrlState.Error);
            IsAllStop = true;
            Debug.LogError(message);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Cancel()
        {
            // Cancels every child, including ones that have not started, so each child's wait
            // subscription is disposed.
            foreach (NetworkChild api in api_chain)
            {
                api.Cancel();
            }
            mState.SetState(NetworkManager.eCtrlState.Cancel);
        }

        /// <summary>
        /// 開始
        /// </summary>
        public void ReadyItGo()
        {
            // Ignores calls unless Start has put the control in Ready. This keeps the chain
            // coroutine from being launched twice.
            if (mState.NowState != NetworkManager.eCtrlState.Ready)
            {
                return;
            }
            if (mOnStartCallBack != null)
            {
                mOnStartCallBack();
            }
            mState.SetState(NetworkManager.eCtrlState.Working);
            // The coroutine is hosted on the NetworkManager instance because this class is not a
            // MonoBehaviour.
            NetworkManager.instance.StartCoroutine(ConnectionStart());
        }

        /// <summary>
        /// 通信処理
        /// </summary>
        /// <returns></returns>
        IEnumerator ConnectionStart()
        {
            // Past the last child, the chain is complete. Progress is forced to 1 and the success
            // callback runs before the state becomes End.
            if (Index >= api_chain.Count)
            {
                NowTask = null;
                Report(1.0f);
                if (mOnSuccessCallback != null)
                {
                    mOnSuccessCallback();
                }
                mState.SetState(NetworkManager.eCtrlState.End);
                yield break;
            }

            // Reads the child and advances Index first, so Report and NowIndex see this child as
            // Index - 1 while it runs.
            NowTask = api_chain[Index];
            ++Index;
            // The environment id is applied before Start, because the child builds its URL only
            // when the send actually happens.
            NowTask.SetEnvId(ServerEnvId);
            // Start only raises the child's start flag. The request is sent on a later frame by
            // the child's own per-frame subscription.
            NowTask.Start();

            while (true)
            {
                // Polls once per frame until the child reaches a final state, or until a stop or
                // error clears the wait.
                if (IsAllStop || NowTask == null )
                    break;

                if (NowTask.State == NetworkManager.eCtrlState.Error ||
                    NowTask.State == NetworkManager.eCtrlState.End ||
                    NowTask.State == NetworkManager.eCtrlState.Cancel ||
                    NowTask.State == NetworkManager.eCtrlState.APIError)
                    break;

                yield return 0;
            }

            // Either a stop or an error interrupted the wait. The flag is reset here so Retry's
            // restart can run; the callbacks have already been handled elsewhere.
            if (IsAllStop || NowTask == null )
            {
                IsAllStop = false;
                NowTask = null;
                yield break;
            }

            if (NowTask.State == NetworkManager.eCtrlState.End)
            {
                Report(1.0f);
                NowTask = null;
                // Chains to the next child by starting a new coroutine and waiting on it. The
                // chain advances only after the current child ends successfully.
                yield return NetworkManager.instance.StartCoroutine(ConnectionStart());
                yield break;
            }

            if (NowTask.State == NetworkManager.eCtrlState.APIError)
            {
                // クライアント側のエラー処理
                NowTask.result.errActType = NetworkManager.instance.errorList.GetActTypeByCode(NowTask.result.apiErrCode);
                // The error code the child recorded in result is mapped to a client action, and
                // codes 40002 and 40003 are then forced to GO_SHOP whatever the mapping said.
                Debug.Log("ErrorType:" + NowTask.result.errActType);

                // ClientからGO_SHOP処理は使わない。サーバーサイドで処理を行うため
                if (NowTask.result.apiErrCode >= 40002 &&
                    NowTask.result.apiErrCode <= 40003)
                {
                    NowTask.result.errActType = eErrActType.GO_SHOP;
                }

                // エラーテキスト表示のタイプ
                switch ( NowTask.result.errActType )
                {
                    case eErrActType.TITLE:
                        // タイトルへ戻る
                        SendErrorPopupMessage("OnAPIRequestErrorGoTitle", NowTask.result);
                        break;

                    case eErrActType.DATA_CLEAR:
                        // データを消してリトライ
                        SendErrorPopupMessage("OnAPIRequestErrorDataClear", NowTask.result);
                        break;

                    case eErrActType.GO_SHOP:
                        // プラットフォームのショップ起動
                        SendErrorPopupMessage("OnAPIRequestErrorGoPlatformShop", NowTask.result);
                        break;

                    case eErrActType.RETURN:
                        // エラーを出して元に戻す
                        SendErrorPopupMessage("OnAPIRequestErrorReturn", NowTask.result);
                        break;

                    case eErrActType.NEED_PROC:
                        // 呼び出し側に任せる
                        SendErrorPopupMessage("OnAPIRequestErrorNeedProc", NowTask.result);
                        break;
                }

                // For APIError, OnErrorOrCancel calls the error callback, ignores what it returns
                // and sends no retry popup, because the action message above replaces it.
                OnErrorOrCancel(NowTask.State);

                mState.SetState(NetworkManager.eCtrlState.APIError);
                yield break;
            }

            // Network, HTTP, decode and cancel failures go through the common handler, which
            // decides whether the retry popup appears.
            if (NowTask.State == NetworkManager.eCtrlState.Error ||
                NowTask.State == NetworkManager.eCtrlState.Cancel)
            {
                OnErrorOrCancel(NowTask.State);
                yield break;
            }
            yield return 0;
        }

        /// <summary>
        /// Sends later error messages to the given object instead of the NetworkManager instance.
        /// </summary>
        public void RegistorErrorPopup(GameObject error_popup_object)
        {
            errorPopup = error_popup_object;
        }
        /// <summary>
        /// Uses Unity SendMessage with DontRequireReceiver, so a receiver without the named method
        /// is skipped silently.
        /// </summary>
        public void SendErrorPopupMessage(string method_name,object args = null)
        {
            if (errorPopup == null)
            {
                NetworkManager.instance.SendMessage(method_name,args,SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                errorPopup.SendMessage(method_name,args,SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// エラーとキャンセル処理
        /// </summary>
        private void OnErrorOrCancel(NetworkManager.eCtrlState state)
        {
            // Defaults to showing the retry popup. Only the branches below turn it off.
            bool message_view = true;
            // For a plain Error, the caller's callback returns whether the retry popup should
            // still appear. With no callback, the popup is shown.
            if (mOnErrorCallback != null && state == NetworkManager.eCtrlState.Error)
            {
                message_view = mOnErrorCallback(state);
            }

            // キャンセル時は固定
            if (state == NetworkManager.eCtrlState.Cancel)
            {
                // Cancellation never shows the retry popup, whatever happened above.
                message_view = false;
            }

            // APIステータスエラー
            if (state == NetworkManager.eCtrlState.APIError)
            {
                // The callback is notified of API errors too, but its return value is discarded
                // because ConnectionStart has already sent the action-specific message.
                if (mOnErrorCallback != null)
                {
                    mOnErrorCallback(state);
                }
                message_view = false;
            }

            // The control takes the child's failure state, so a poller of State sees Error, Cancel
            // or APIError.
            mState.SetState(state);

            // エラーだったからタスクをクリア
            NowTask = null;

            // Sent with no argument. The receiver is expected to offer a retry, which leads back
            // to Retry.
            if (message_view )
            {
                // メッセージを任せる
                SendErrorPopupMessage("OnAPIRequestRetryError");
            }
        }

        public void SetEnvId(int envID)
        {
            ServerEnvId = envID;
        }

        /// <summary>
        /// Turns a child's own progress into overall progress. Each child owns an equal slice of 1.
        /// </summary>
        private void Report(float value)
        {
            // 全体の進捗からPostのみ計算
            // 進捗表示
            var one_size = (1.0f / api_chain.Count);
            var now_num = Index - 1;
            // Example with four children, the third running (Index 3) at 0.5: slice 0.25, done
            // slices 2, giving 2 × 0.25 + 0.25 × 0.5 = 0.625.
            var sum = now_num * one_size + one_size * value;

            OnProgressHandle(sum);
        }


        #region NetworkChild

        /// <summary>
        /// Controllerに属する個々のクラス Post,StreamDLLのみ対応
        /// </summary>
        public class NetworkChild
        {
            #region Variable
            /// <summary> ゲストIDパスワード(debug用) 暗号化前　</summary>
            private const string k_SYS_USER_ID = "100000000001";
            /// <summary>ゲストIDパスワード(debug用) 暗号化前　</summary>
            private const string k_SYS_PUB_KEY = "SYS_PUB_KEY_PLACEHOLDER";

            /// <summary>
            /// Raw reply text for a POST. It is decrypted into m_EncryptString, which is then
            /// Base64-decoded.
            /// </summary>
            private string m_BodyData = "";                                            // レスポンス本文
            private string m_EncryptString = ""; // 通信成功時は暗号文(Base64)、失敗時はエラーコードが入る。

            private APIList.eApiList m_ToApi = APIList.eApiList.None; // 送信先API
            private string m_ToUrl = string.Empty;
            private int m_TimeoutSec = 12;   // 通信最大待ち秒数

            private NetworkManager.ResponseData m_ResponseData;         // レスポンスの構造

            /// <summary> ユーザーID</summary>
            private string m_UID;
            /// <summary> ユーザーパスワード</summary>
            private string m_UUID;

            private string serverVersion;               // サーバーバージョン
            private string apiStatusCode;               // APIステータスコード ↓　＋APIError
                                                        // 0   ... 正常に終了。エラーなし。
                                                        // 1   ... データペイロードが大きすぎる。(サーバからのエラー番号)
                                                        // 2   ... HTTPステータスコードが200以外。
                                                        // 3   ... HTTP通信に成功したが、データストリームの読み込みに失敗した。
                                                        // 4   ... Base64の変換に失敗した。
                                                        // 5   ... JSON Objectのデコードに失敗した。
                                                        // 999 ... サーバメンテナンス中。

            // サーバの時間軸
            private string timeStamp;
            // API情報関連
            private NetworkManager.APIError apiError;       // APIエラー（レスポンスボディに含まれる）
            private HttpStatusCode httpStatus;              // HTTPステータスコード

            // レスポンスボディの最奥のデータ。ゲーム処理が欲しいのはここ。
            private string dataJson;                        // ローカル変数用
            private byte[] dataBin = null;                  // ローカル変数用

            // レスポンスのContent-Type
            private string contentType;

            // バイナリの場合使える情報
            private string fileName;                        // ファイル名
            private int fileLength;                         // ファイルサイズ

            /// <summary>
            /// Set by Start and read by the per-frame wait subscription. The wait fires once when
            /// it becomes true, and the re-arm delegate clears it.
            /// </summary>
            private bool StartFlag = false;
            /// <summary>
            /// Filled by GetResultInfo just before PostResult changes the state. NetworkControl
            /// reads apiErrCode from it to pick the error action.
            /// </summary>
            public APIDefine.ResultInfo result;
            private State<NetworkManager.eCtrlState> mState = new State<NetworkManager.eCtrlState>();

            /// <summary>
            /// The pending wait-for-start subscription. Cancel disposes it so a cancelled child
            /// cannot start on a later frame.
            /// </summary>
            private IDisposable waitData = null;
            /// <summary>
            /// The in-flight request subscription. Disposing it in Cancel or SetError drops the
            /// reply, and its presence marks a request as already sent.
            /// </summary>
            private IDisposable netWork = null;

            /// <summary>
            /// Defaults to a no-op so Report can call it even if nothing is attached.
            /// </summary>
            public Action<float> OnProgressHandle = a => { };

            /// <summary>
            /// Holds the re-arm delegate added by Post or Get. Retory and SetError call it again to
            /// put the child back into waiting for Start.
            /// </summary>
            private Action OnReady = () => { };
            /// <summary>
            /// 通信状態
            /// </summary>
            public NetworkManager.eCtrlState State { get { return mState.NowState; } private set { mState.SetState(value); } }

            /// <summary>
            /// Set by SetEnvId just before Start, and used only when the URL is built at send time.
            /// </summary>
            int ServerEnvId = -1;

            #endregion

            #region Method

            /// <summary>
            /// reset runs first and clears the target, so the API id is assigned last. Empty or
            /// null ids keep the built-in debug credentials.
            /// </summary>
            public NetworkChild(APIList.eApiList url, string user_id = null, string uuid = null)
            {
                reset();
                m_UID = k_SYS_USER_ID;
                m_UUID = k_SYS_PUB_KEY;

                if (!string.IsNullOrEmpty(user_id))
                    m_UID = user_id;

                if (!string.IsNullOrEmpty(uuid))
                    m_UUID = uuid;

                m_ToApi = url;
            }

            /// <summary>
            /// Same as the API constructor, but the target is a path appended to the image host by
            /// StartGet.
            /// </summary>
            public NetworkChild(string url, string user_id = null, string uuid = null)
            {
                reset();
                m_UID = k_SYS_USER_ID;
                m_UUID = k_SYS_PUB_KEY;

                if (!string.IsNullOrEmpty(user_id))
                    m_UID = user_id;

                if (!string.IsNullOrEmpty(uuid))
                    m_UUID = uuid;

                m_ToUrl = url;
            }

            // 初期化する。
            public void reset()
            {
                // A new child starts in Ready, which is what Start and StartPost require.
                mState.SetState(NetworkManager.eCtrlState.Ready);
                m_BodyData = string.Empty;
                m_ToApi = APIList.eApiList.None;
                m_ToUrl = string.Empty;
                dataJson = null;
                dataBin = null;

                // Credentials go back to the built-in debug values, so callers must pass real ids
                // after reset to override them.
                m_UID = k_SYS_USER_ID;
                m_UUID = k_SYS_PUB_KEY;
            }

            #region 通信処理
            /// <summary>
            /// Post通信
            /// </summary>
            /// <param name="sendData">送信データ(Json文字列)</param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            public void Post(string sendData, Action<object> OnSuccessCallBack = null, Action OnErrorCallBack = null)
            {
                 // Forwards with T = object, which hands the parsed data JSON to the callback as
                 // an untyped object.
                 Post<object>(sendData, OnSuccessCallBack, OnErrorCallBack);
            }

            /// <summary>
            /// Post通信
            /// </summary>
            /// <param name="sendData">送信データ(Json文字列)</param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            public void Post<T>(string sendData, Action<T> OnSuccessCallBack = null, Action OnErrorCallBack = null)
            {
                // The captured send data and callbacks let the same request be re-armed any number
                // of times. Each Post call appends another such delegate.
                OnReady += delegate
                {
                    StartFlag = false;
                    WaitPost(sendData, OnSuccessCallBack, OnErrorCallBack);
                };
                // Arms the child at once, so a newly added child is waiting for Start as soon as
                // AddPost returns.
                OnReady();
            }

            /// <summary>
            /// レディ状態にされてから通信
            /// </summary>
            /// <param name="sendData">送信データ(Json文字列)</param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            private void WaitPost<T>(string sendData, Action<T> OnSuccessCallBack, Action OnErrorCallBack)
            {
                // Skips re-arming while a start is already pending. The re-arm delegate clears the
                // flag first, so this only blocks direct re-entry.
                if (StartFlag) return;
                // Ready is required by both Start and StartPost. The wait below fires once, on the
                // first frame that sees the start flag.
                State = NetworkManager.eCtrlState.Ready;
                // リトライ処理
                waitData = Observable
                    .EveryUpdate()
                    .Where(__ => StartFlag)
                    .Take(1)
                    .Subscribe(__ =>
                {
                    StartPost(sendData, OnSuccessCallBack, OnErrorCallBack);
                });
            }

            /// <summary>
            /// POST実データ送信
            /// </summary>
            /// <param name="sendData">送信データ(Json文字列)</param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            private void StartPost<T>(string sendData, Action<T> OnSuccessCallBack, Action OnErrorCallBack)
            {
                // A child cancelled or failed between Start and this frame is not sent.
                if (State != NetworkManager.eCtrlState.Ready)
                    return;

                State = NetworkManager.eCtrlState.Working;

                // Download progress is forwarded through Report to OnProgressHandle, which
                // NetworkControl scales into chain progress.
                ScheduledNotifier<float> progress = new ScheduledNotifier<float>();
                progress.Subscribe(x =>
                {
                    Report(x);
                });

                //バイナリデータをbase64に変換
                byte[] JSONData = Encoding.UTF8.GetBytes(sendData);

                // The JSON is UTF-8 encoded, then Base64, then AES-encrypted with the built-in
                // constants rather than the per-user ids.
                string data = System.Convert.ToBase64String(JSONData);

                //データをAES暗号化を行ってsend_jsonに突っ込む
                string sendJson = AESEncryption.AES_encrypt(k_SYS_USER_ID, k_SYS_PUB_KEY, data);

                //転送先URLのFapiを差し替える
                string url = Utiles.getHostUrl(ServerEnvId) + Utiles.GetApiTerget() + APIList.GetList(m_ToApi);

                if (Utiles.debug)
                {
                    Debug.Log("url = " + url);
                    Debug.Log("sendData = " + sendData);
                }

                // Identification headers. The signature comes from the per-user id and uuid, not
                // from the constants used for the body encryption.
                Hashtable Headers = new Hashtable();
                Headers["user_id"] = m_UID;
                Headers["signature"] = makeSignature(m_UID, m_UUID);
                Headers["app_version"] = Utiles.getAppVer();
                Headers["device_type"] = Utiles.getOSType().ToString();
                Headers["device_id"] = Utiles.getDeviceID();

                //送信データの境界線識別文字列
                string boundary_key = "----------------------------" + DateTime.Now.Ticks.ToString("x");
                // The boundary changes each call because it is made from the current tick count in
                // hex.
                Headers["Content-Type"] = "multipart/form-data; boundary=" + boundary_key;

                // A single form field named JSON carries the encrypted text, preceded by a newline
                // and the boundary line.
                string body =

                Environment.NewLine + "--" + boundary_key + Environment.NewLine +
                "Content-Disposition: form-data; name=\"JSON\";" + Environment.NewLine +
                Environment.NewLine + sendJson;

                //送信データをbyte配列に初期化
                byte[] postData = Encoding.UTF8.GetBytes(body);

                // The request starts when the observable is subscribed below, and that
                // subscription is what Cancel disposes.
                var response = UniRx.ObservableWWW.PostWWW(url, postData, Headers, progress);
                DebugCommon.ASSERT(response != null, "Error.");
                if (response == null)
                    return;

                netWork = response
                .Subscribe(returnData =>
                {
                    // Headers are parsed on the main thread; status, content type and the other
                    // headers are then read from this wrapper.
                    var w = new WebResponse(returnData.responseHeaders);

                    //postされたデータを整形してレスポンス返答処理を開始する
                    var ienum = POSTAnalysisWebdata<T>(
                           w,
                           returnData.bytes,
                           returnData.text,
                           OnSuccessCallBack,
                           OnErrorCallBack);
                    // ThreadNinjaExtentionsクラスのStartCoroutineAsyncを使うのがポイント 
                    NetworkManager.instance.StartCoroutineAsync(ienum);
                },
              ex =>
              {
                  //ネットワーク通信中のエラー発生時または、サーバーエラーが起きた場合
                  if (Utiles.debug)
                  {
                      Debug.Log("NetWork Or Server Error!");
                      Debug.LogError(ex);
                  }
                  // Transport failures and non-success responses raised by the request observable
                  // become NETWORK_ERROR, and the child's state moves to Error.
                  PostResult(NetworkManager.eWWWStat.NETWORK_ERROR, default(T), OnSuccessCallBack, OnErrorCallBack);
              }
              );
            }

            /// <summary>
            /// Response解析
            /// </summary>
            /// <param name="m_Response"></param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            private IEnumerator POSTAnalysisWebdata<T>(WebResponse m_Response, byte[] bytes, string text, Action<T> OnSuccessCallBack, Action OnErrorCallBack)
            {
                yield return 0;
                // 値格納のために一時格納用変数と入れ替え
                httpStatus = m_Response.StatusCode;
                contentType = m_Response.ContentType;

                // コンテントタイプでバイナリか文字列かを判定
                var isStream = (httpStatus == HttpStatusCode.OK && contentType.IndexOf("application/octet-stream") >= 0);
                var isHtml = (contentType.IndexOf("text/html") >= 0);

                // レスポンスコードが「200」以外、
                // もしくは想定外のコンテントタイプであれば、異常終了として通信続行を断念する
                if (!isStream && !isHtml)
                {
                    if (Utiles.debug)
                    {
                        Debug.Log("HTTP通信エラー");
                        Debug.Log("HTTP Status Code = " + httpStatus);
                    }
                    yield return Ninja.JumpToUnity;
                    PostResult(NetworkManager.eWWWStat.HTTP_ERROR, default(T), OnSuccessCallBack, OnErrorCallBack);
                    yield return Ninja.JumpBack;
                    yield break;
                }

                bool isError = false;
                if (isStream)
                {
                    // ストリームの場合はここで処理を終わらせる
                    try
                    {
                        // ファイル名の取り出し
                        // ファイル名は「Content-Disposition」ヘッダより取り出し
                        var Content_Disposition = m_Response.GetResponseHeader("CONTENT-DISPOSITION");
                        // Takes the text after the first '='; for example, "attachment;
                        // filename=a.bin" gives "a.bin". A header with no '=' throws, which
                        // becomes READ_STREAM_ERROR.
                        fileName = Content_Disposition.Split('=')[1];

                        // ファイルサイズの取り出し
                        fileLength = bytes.Length;

                        // バイナリ受信
                        if (Utiles.debug)
                        {
                            Debug.Log("fileName = " + fileName);
                            Debug.Log("file_Length = " + fileLength);
                        }
                        dataBin = bytes;
                    }
                    catch (Exception)
                    {
                        // Any failure while reading the file name is reported as a stream read
                        // error, not as a separate status.
                        isError = true;
                    }
                    if (isError)
                    {
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.READ_STREAM_ERROR, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }
                }
                else if (isHtml)
                {
                    // 文字列の場合は、レスポンスヘッダより取得したHTTPステータスに応じて処理を行う
                    try
                    {
                        // HTTPレスポンスヘッダの取り出し
                        serverVersion = m_Response.GetResponseHeader("server_ver");    // サーバーバージョン
                        // Status, version and timestamp headers come back as empty strings when
                        // missing, because GetResponseHeader returns empty for unknown keys.
                        apiStatusCode = m_Response.GetResponseHeader("status_code");   // ステータスコード
                        timeStamp = m_Response.GetResponseHeader("time_stamp");

                        // HTTPレスポンスボディの取得
                        m_BodyData = text;
                        if (Utiles.debug)
                        {
                            Debug.Log("body:" + m_BodyData);
                        }
                        // botyからAES暗号化前のデータを取得
                        m_EncryptString = AESEncryption.AES_decrypt(k_SYS_USER_ID, k_SYS_PUB_KEY, m_BodyData);
                    }
                    catch (Exception)
                    {
                        isError = true;
                    }
                    if (isError)
                    {
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.READ_STREAM_ERROR, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    // APIコールはせずメンテ画面へ
                    if (apiStatusCode == "999")
                    {
                        // Status "999" ends the request as SERVER_MAINTENANCE without decoding the
                        // body.
                        if (Utiles.debug)
                        {
                            Debug.Log("Server maintenence");
                        }
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.SERVER_MAINTENANCE, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    // トップページ以外へリダイレクトさせる
                    if (apiStatusCode == "2")
                    {
                        // Status "2" means the reply names another host. The request is retried
                        // there instead of being reported.
                        if (Utiles.debug)
                        {
                            Debug.Log("Server Redirect");
                        }
                        yield return Ninja.JumpToUnity;
                        var target_url = m_Response.GetResponseHeader("TO-URL");
                        // The TO-URL header is converted to an environment id, and that id is set
                        // on the task NetworkManager reports as current before it is retried.
                        var target_env_id = Utiles.Url2EnvId(target_url);
                        NetworkManager.instance.GetNowTask()
                            .SetEnvId(target_env_id);
                        // No PostResult is made on this path; the retry re-arms the child through
                        // Retory, and any result from the abandoned request is ignored by
                        // PostResult once the state is no longer Working.
                        NetworkManager.instance.GetNowTask().Retry();
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    // 通信成功したので、データ処理
                    byte[] decodedBytes = null;

                    // A decrypted string that is not valid Base64 fails here and is reported as
                    // FAILED_BASE64_CONVERT.
                    try
                    {
                        // Base64でデコード
                        decodedBytes = System.Convert.FromBase64String(m_EncryptString);
                    }
                    catch (Exception)
                    {
                        isError = true;
                    }
                    if (isError)
                    {
                        yield return Ninja.JumpToUnity;
                        if (Utiles.debug)
                        {
                            Debug.Log("m_BodyData = " + m_BodyData);
                        }
                        PostResult(NetworkManager.eWWWStat.FAILED_BASE64_CONVERT, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }
                    if (decodedBytes == null)
                    {
                        if (Utiles.debug)
                        {
                            Debug.Log("decodedBytes = null");
                        }
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.FAILED_BASE64_CONVERT, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    // Decoded bytes are read as UTF-8 and parsed into the response envelope, which
                    // holds separate error and data strings.
                    string decodedBody = Encoding.UTF8.GetString(decodedBytes);
                    if (Utiles.debug)
                    {
                        Debug.Log("decodedBody = " + decodedBody);
                    }
                    // An invalid envelope becomes FAILED_JSON_CONVERSION.
                    try
                    {
                        // JSON形式にデコード
                        m_ResponseData = JsonMapper.ToObject<NetworkManager.ResponseData>(decodedBody);
                    }
                    catch (Exception)
                    {
                        isError = true;
                    }
                    if (isError)
                    {
                        yield return Ninja.JumpToUnity;
                        if (Utiles.debug)
                        {
                            Debug.Log("decodedBody = " + decodedBody);
                        }
                        PostResult(NetworkManager.eWWWStat.FAILED_JSON_CONVERSION, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }
                    // The envelope's error string is itself JSON. If it cannot be parsed, the
                    // result is FAILED_JSON_CONVERSION, not an API error.
                    try
                    {
                        // APIのエラーデータを取得
                        apiError = JsonMapper.ToObject<NetworkManager.APIError>(m_ResponseData.error);
                    }
                    catch (Exception)
                    {
                        isError = true;
                    }
                    if (isError)
                    {
                        yield return Ninja.JumpToUnity;
                        if (Utiles.debug)
                        {
                            Debug.Log("m_ResponseData.error = " + m_ResponseData.error);
                        }
                        PostResult(NetworkManager.eWWWStat.FAILED_JSON_CONVERSION, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }
                    // Debug用のdataデータ
                    dataJson = m_ResponseData.data;
                    if (Utiles.debug)
                    {
                        Debug.Log("dataJson = " + dataJson);
                    }
                    // eror無ければOK
                    if (apiError.err_code != 0)
                    {
                        // A non-zero err_code makes the request API_ERROR. The code and message go
                        // into result, and NetworkControl maps them to an action.
                        if (Utiles.debug)
                        {
                            Debug.Log("API Error Code = " + apiError.err_code);
                            Debug.Log("API Error Msg = " + apiError.err_msg);
                        }
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.API_ERROR, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    if (Utiles.debug)
                    {
                        Debug.Log("通信OK!!!");
                    }

                    // 結果受け取り処理
                    T obj = default(T);
                    // The data string is parsed into the caller's type. A parse failure is
                    // reported as FAILED_JSON_CONVERSION.
                    try
                    {
                        obj = JsonMapper.ToObject<T>(dataJson);
                    }
                    catch (Exception)
                    {
                        isError = true;
                    }
                    if (isError)
                    {
                        // If the child was cancelled or failed while parsing ran on the worker
                        // thread, nothing is reported.
                        if (State == NetworkManager.eCtrlState.Cancel ||
                            State == NetworkManager.eCtrlState.Error)
                        {
                            yield break;
                        }
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.FAILED_JSON_CONVERSION, obj, OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                        yield break;
                    }

                    // Checked again after a successful parse, so a child cancelled during parsing
                    // never reaches the success callback.
                    if (State == NetworkManager.eCtrlState.Cancel ||
                            State == NetworkManager.eCtrlState.Error)
                    {
                        yield break;
                    }

                    // A null result, such as a data string of "null", is treated as a conversion
                    // failure.
                    if (obj != null)
                    {
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.OK, obj, OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                    }
                    else
                    {
                        yield return Ninja.JumpToUnity;
                        PostResult(NetworkManager.eWWWStat.FAILED_JSON_CONVERSION, default(T), OnSuccessCallBack, OnErrorCallBack);
                        yield return Ninja.JumpBack;
                    }
                }
                yield return 0;
            }

            /// <summary>
            /// 結果
            /// </summary>
            /// <param name="state"></param>
            /// <param name="data"></param>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            private void PostResult<T>(NetworkManager.eWWWStat state, T data, Action<T> OnSuccessCallBack, Action OnErrorCallBack)
            {
                // キャンセル・リトライ後に届いた古い結果は捨てる
                if (State != NetworkManager.eCtrlState.Working)
                    return;
                // result is filled before the state changes, so NetworkControl sees the error
                // details as soon as it sees the new state.
                GetResultInfo(state);
                switch (state)
                {
                    case NetworkManager.eWWWStat.OK:
                        {
                            // The state becomes End before the callback runs, so the callback
                            // already sees the child as finished.
                            mState.SetState(NetworkManager.eCtrlState.End);
                            if (OnSuccessCallBack != null)
                            {
                                OnSuccessCallBack(data);
                            }
                            break;
                        }
                    case NetworkManager.eWWWStat.READ_STREAM_ERROR:
                    case NetworkManager.eWWWStat.FAILED_BASE64_CONVERT:
                    case NetworkManager.eWWWStat.FAILED_JSON_CONVERSION:
                    case NetworkManager.eWWWStat.NETWORK_ERROR:
                    case NetworkManager.eWWWStat.HTTP_ERROR:
                        {
                            // These failures all end in Error. NetworkControl then offers the
                            // generic retry popup unless its error callback declines.
                            mState.SetState(NetworkManager.eCtrlState.Error);
                            if (OnErrorCallBack != null)
                            {
                                OnErrorCallBack();
                            }
                            Debug.Log(JsonMapper.ToJson(result));
                            break;
                        }
                    case NetworkManager.eWWWStat.API_ERROR:
                        {
                            // APIError sends NetworkControl to its error-action path, not to the
                            // generic retry popup.
                            mState.SetState(NetworkManager.eCtrlState.APIError);
                            if (OnErrorCallBack != null)
                            {
                                OnErrorCallBack();
                            }
                            Debug.Log(JsonMapper.ToJson(result));
                            break;
                        }
                    default:
                        {
                            // Statuses with no case here, such as SERVER_MAINTENANCE, only trigger
                            // the assertion and leave the state unchanged.
                            DebugCommon.ASSERT(false, state.ToString());
                            break;
                        }
                }
            }

            /// <summary>
            /// エラー情報を保持しておく
            /// </summary>
            /// <param name="comm_err_code"></param>
            private void GetResultInfo(NetworkManager.eWWWStat comm_err_code)
            {
                // A new ResultInfo is built on every report, so fields from an earlier attempt do
                // not carry over.
                result = new APIDefine.ResultInfo();
                result.serverVersion = serverVersion;
                result.serverTime = timeStamp;
                result.apiStatusCode = comm_err_code;

                // Only API_ERROR and HTTP_ERROR add extra detail. The other statuses keep just the
                // version, time and status set above.
                switch (comm_err_code)
                {
                    case NetworkManager.eWWWStat.OK:
                        break;
                    // API側からのエラー
                    case NetworkManager.eWWWStat.API_ERROR:
                        result.apiErrCode = this.apiError.err_code;
                        result.apiErrMsg = this.apiError.err_msg;
                        break;
                    // HTTPステータスコードのエラー
                    case NetworkManager.eWWWStat.HTTP_ERROR:
                        result.httpStatus = this.httpStatus;
                        break;
                    case NetworkManager.eWWWStat.READ_STREAM_ERROR:
                    case NetworkManager.eWWWStat.FAILED_BASE64_CONVERT:
                    case NetworkManager.eWWWStat.FAILED_JSON_CONVERSION:
                    case NetworkManager.eWWWStat.NETWORK_ERROR:
                        break;
                }
            }



            /// <summary>
            /// Get通知
            /// </summary>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            public void Get(Action<byte[]> OnSuccessCallBack = null, Action OnErrorCallBack = null)
            {
                // Same re-arm pattern as Post, so Retory and SetError can restart a GET with the
                // same callbacks.
                OnReady += delegate
                {
                    StartFlag = false;
                    WaitGet(OnSuccessCallBack, OnErrorCallBack);
                };
                OnReady();
            }

            private void WaitGet(Action<byte[]> OnSuccessCallBack, Action OnErrorCallBack)
            {
                // Same guard and one-shot wait as WaitPost, but it leads to StartGet.
                if (StartFlag) return;
                State = NetworkManager.eCtrlState.Ready;
                // リトライ処理
                waitData = Observable
                    .EveryUpdate()
                    .Where(__ => StartFlag)
                    .Take(1)
                    .Subscribe(__ =>
                {
                    StartGet(OnSuccessCallBack, OnErrorCallBack);
                });
            }


            /// <summary>
            /// Get実通知
            /// </summary>
            /// <param name="OnSuccessCallBack"></param>
            /// <param name="OnErrorCallBack"></param>
            private void StartGet(Action<byte[]> OnSuccessCallBack, Action OnErrorCallBack)
            {
                // Like StartPost, this only sends from Ready. The URL is the image host for the
                // environment plus the stored path, with no headers or encryption.
                if (State != NetworkManager.eCtrlState.Ready)
                    return;

                State = NetworkManager.eCtrlState.Working;

                ScheduledNotifier<float> progress = new ScheduledNotifier<float>();
                progress.Subscribe(x =>
                {
                    Report(x);
                });

                //転送先URLのFapiを差し替える
                string url = Utiles.getImageHostUrl(ServerEnvId) + m_ToUrl;

                if (Utiles.debug)
                {
                    Debug.Log("url = " + url);
                }
                IObservable<byte[]> response;
                // Returns the raw body bytes. The reply is not checked, decoded or decrypted.
                response = ObservableWWW.GetAndGetBytes(url, progress: progress);
                DebugCommon.ASSERT(response != null, "Error.");
                if (response == null)
                    return;

                netWork = response
                .Subscribe(returnData =>
                {
                    // The callback runs before the state becomes End, so it still sees the child
                    // as Working.
                    if (OnSuccessCallBack != null)
                    {
                        OnSuccessCallBack(returnData);
                    }
                    State = NetworkManager.eCtrlState.End;
                },
              ex =>
              {
                  //ネットワーク中のエラー発生時またはサーバーエラーが起きた場合
                  if (Utiles.debug)
                  {
                      Debug.Log("NetWork Or Server Error!");
                      Debug.LogError(ex);
                  }
                  // The state becomes Error before the callback runs, which is the reverse of the
                  // success order above.
                  State = NetworkManager.eCtrlState.Error;
                  if (OnErrorCallBack != null)
                  {
                      OnErrorCallBack();
                  }
              });
            }

            public void SetEnvId(int envID)
            {
                ServerEnvId = envID;
            }

            /// <summary>
            /// Passes raw progress in [0,1] to whoever subscribed, normally NetworkControl.Report.
            /// </summary>
            private void Report(float value)
            {
                OnProgressHandle(value);
            }
            /// <summary>
            /// エラー強引設置
            /// </summary>
            public void SetError()
            {
                // 設定中なら強引にキャンセル
                if (netWork != null)
                {
                    // Disposing the request stops its callbacks. The child is then re-armed and
                    // marked Error, so a later Retory can send it again.
                    netWork.Dispose();
                    netWork = null;
                    // Re-arming sets the state to Ready, so Error must be assigned after this call
                    // to take effect.
                    OnReady();
                    State = NetworkManager.eCtrlState.Error;
                }
                else
                {
                    // Re-arms only if no wait subscription exists, then forces Error whatever the
                    // previous state was.
                    if (waitData == null)
                        OnReady();
                    State = NetworkManager.eCtrlState.Error;
                }
            }

            /// <summary>
            /// 通信キャンセル
            /// </summary>
            public void Cancel()
            {
                // 設定中なら強引にキャンセル
                if (netWork != null)
                {
                    // Stops both the in-flight request and the wait subscription, then marks
                    // Cancel. AllRetry waits for this state on every child.
                    netWork.Dispose();
                    netWork = null;
                    waitData.Dispose();
                    State = NetworkManager.eCtrlState.Cancel;
                }
                else
                {
                    // Before a request is sent, only the wait subscription exists, so only that is
                    // disposed.
                    if (waitData != null)
                        waitData.Dispose();
                    State = NetworkManager.eCtrlState.Cancel;
                }
            }

            /// <summary>
            /// 通信準備
            /// </summary>
            public void Start()
            {
                // Ignored unless the child is Ready and armed. A cancelled child without Retory,
                // or one never armed by Post or Get, stays idle.
                if (State != NetworkManager.eCtrlState.Ready)
                    return;
                if (waitData == null)
                    return;
                // The per-frame wait subscription sees this flag on a later frame and calls
                // StartPost or StartGet once.
                StartFlag = true;
            }

            /// <summary>
            /// タスクリトライ
            /// </summary>
            public void Retory()
            {
                // Ready is set first so that the re-arm and the later Start both pass their state
                // checks.
                State = NetworkManager.eCtrlState.Ready;
                OnReady();
            }

            #endregion

            /// <summary>
            /// ユーザーIDとユーザーパスワードをMD5で念の暗号化する
            /// </summary>
            /// <param name="user_id"></param>
            /// <param name="uuid"></param>
            /// <returns></returns>
            private string makeSignature(string user_id, string uuid)
            {
                // Concatenates id and uuid with no separator, hashes the UTF-8 bytes with MD5, and
                // returns 32 lowercase hex characters.
                string str = user_id + uuid;
                byte[] data = System.Text.Encoding.UTF8.GetBytes(str);

                var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hash = md5.ComputeHash(data);

                // BitConverter gives "AB-01-..."; removing the dashes and lowering the case gives
                // "ab01...".
                return BitConverter.ToString(hash).Replace("-", String.Empty).ToLower();
            }

            /// <summary>
            /// Returns None for a GET child, because reset clears the API id and only the API
            /// constructor sets it.
            /// </summary>
            public APIList.eApiList GetApi()
            {
                return m_ToApi;
            }

            #endregion
        }

        /// <summary>
        /// Wraps the header dictionary from the request library and derives content type, server,
        /// status code and protocol version from it.
        /// </summary>
        public class WebResponse
        {
            private Dictionary<string, string> Headers;

            public WebResponse(Dictionary<string, string> responseHeaders)
            {
                Headers = responseHeaders;

                string headerinfo = String.Empty;
                // Writes every header to the log as "key value" lines on every reply.
                foreach (KeyValuePair<string, string> pair in Headers)
                {
                    headerinfo += String.Format("{0} {1}\n", pair.Key, pair.Value);
                }

                Debug.Log("----Headers----\n" + headerinfo);

                Server = GetResponseHeader("SERVER");
                ContentType = GetResponseHeader("CONTENT-TYPE");
                // The status code is the first three-digit code after "HTTP/1." found in any
                // header value; for example, "HTTP/1.1 404 Not Found" gives 404. The bars in the
                // class are literal characters, so the class matches '0', '1', '|' or 'x'.
                var re = new System.Text.RegularExpressions.Regex(@"HTTP/1.[0|1|x] ([0-9]{3})");
                var result = String.Empty;
                foreach (KeyValuePair<string, string> pair in responseHeaders)
                {
                    result = re.Match(pair.Value).Groups[1].Value;
                    if (!String.IsNullOrEmpty(result)) break;
                }

                if (!String.IsNullOrEmpty(result))
                {
                    // The digits are cast to HttpStatusCode, so codes without a named enum member
                    // still keep their number.
                    StatusCode = (HttpStatusCode)Convert.ToUInt32(result);
                }
                else
                {
                    // With no status line found, the code falls back to HttpVersionNotSupported.
                    // That is not OK, so a binary reply cannot be accepted.
                    StatusCode = HttpStatusCode.HttpVersionNotSupported;
                }

                // Reads the version from a header keyed STATUS; for example, "HTTP/1.1 200 OK"
                // gives 1.1. If that header is missing, ProtocolVersion stays null.
                var rex = new System.Text.RegularExpressions.Regex(@"HTTP/([0-9].[0-9]) [0-9]{3}");
                var prot = rex.Match(GetResponseHeader("STATUS")).Groups[1].Value;
                if (!String.IsNullOrEmpty(prot))
                {
                    ProtocolVersion = new Version(prot);
                }
            }


            public string ContentType
            {
                get; private set;
            }
            public Version ProtocolVersion
            {
                get; private set;
            }
            public string Server
            {
                get; private set;
            }
            public HttpStatusCode StatusCode
            {
                get; private set;
            }

            public string GetResponseHeader(string key)
            {
                return GetResponce(key, Headers);
            }

            private string GetResponce(string key, Dictionary<string, string> responseHeaders)
            {
                // Each lookup copies the headers into a case-insensitive dictionary, so
                // "CONTENT-TYPE" matches "Content-Type". A missing key returns an empty string,
                // not null.
                Dictionary<string, string> data = new Dictionary<string, string>(responseHeaders, StringComparer.OrdinalIgnoreCase);
                if (data == null) return string.Empty;

                if (data.ContainsKey(key))
                {
                    return data[key];
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
