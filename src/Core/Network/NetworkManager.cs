using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Base;
using System;
using LitJson;

/// <summary>
/// アプリケーション通信関連
/// </summary>
namespace Core.Network
{
    public class NetworkManager : CachedMonoSingleton<NetworkManager>, IErrorPopup
    {
        /// <summary>
        /// コマンド応答のベースJSONデータ構造
        /// </summary>
        public class ResponseData
        {
            public string error;
            public string data;

            public ResponseData()
            {
                this.error = null;
                this.data = null;
            }
        }

        /// <summary>
        /// エラーJSONデータ構造
        /// </summary>
        public class APIError
        {
            public int err_code;
            public string err_msg;

            public APIError()
            {
                this.err_code = -1;
                this.err_msg = null;
            }
        }

        #region NetworkControl

        /// <summary>
        /// WWWステータス
        /// </summary>
        public enum eWWWStat
        {
            OK = 0,

            /// <summary>
            /// 通信失敗
            /// </summary>
            NETWORK_ERROR = 101,

            /// <summary>
            /// HTTPエラー
            /// </summary>
            HTTP_ERROR = 201,

            /// <summary>
            /// ストリーム読み込み失敗
            /// </summary>
            READ_STREAM_ERROR = 301,

            /// <summary>
            /// BASE64変換失敗
            /// </summary>
            FAILED_BASE64_CONVERT = 302,

            /// <summary>
            /// JSON変換失敗
            /// </summary>
            FAILED_JSON_CONVERSION = 303,

            /// <summary>
            /// APIエラー
            /// </summary>
            API_ERROR = 401,

            /// <summary>
            /// サーバメンテナンス中
            /// </summary>
            SERVER_MAINTENANCE = 501,
        }

        /// <summary>
        /// 通信中失敗した場合のリトライ等の関数を定義
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public delegate bool OnErrorHandle(eCtrlState state);

        //! コントロールステータス
        public enum eCtrlState
        {
            Wait = 0,           //! 実行待ち
            Ready,              //! 実行準備
            Working,            //! 通信中
            End,                //! 終了
            Error,              //! エラー中
            Cancel,             //! キャンセル中
            APIError,           //! API層のエラー中
            Redirect,           //! APIなどに引数を渡す必要がある場合はこのステートにしてStateObjectを突っ込んでおきコントロールで取り出して抽出
        }
        #endregion

        //! 現在動作しているNetworkコントロールインスタンス
        NetworkControl NowNetCtrl = null;
        //! 待ちリスト
        Queue<NetworkControl> mQueue = new Queue<NetworkControl>();     // URL queue (local)
        								//! ネットワークコントロールのリストマネージャー
        State<eCtrlState> mState = new State<eCtrlState>();             // Network state controller

        APIDefine.ErrorList mErrorList = new APIDefine.ErrorList();
        public APIDefine.ErrorList errorList
        {
            get { return mErrorList; }
        }

        public NetworkManager()
        {
        }

        /// <summary>
        /// ネットワークコントロールを新規に作成する
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public NetworkControl New(string user_id = null, string uuid = null)
        {
            return this.Add(null, null, null, user_id, uuid);
        }
        /// <summary>
        /// ネットワークコントロールを生成する
        /// </summary>
        /// <param name="start_callback"></param>
        /// <param name="success_callback"></param>
        /// <param name="error_callback"></param>
        /// <param name="user_id"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public NetworkControl Add(
            System.Action start_callback = null,
            System.Action success_callback = null,
            OnErrorHandle error_callback = null,
            string user_id = null, string uuid = null)
        {
            var instance = new NetworkControl(start_callback, success_callback, error_callback, user_id, uuid);
            mQueue.Enqueue(instance);

            return instance;
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // 現在動いているコントロールがあるか
            if (this.NowNetCtrl != null)
            {
                switch (this.NowNetCtrl.State)
                {
                    case eCtrlState.Wait: break;
                    case eCtrlState.Ready: this.NowNetCtrl.ReadyItGo(); break;
                    case eCtrlState.Working: break;
                    case eCtrlState.Error: break;
                    case eCtrlState.APIError: break;
                    case eCtrlState.Redirect: break;
                    case eCtrlState.Cancel:
                        UnityEngine.Debug.Log("Cancel");
                        this.NowNetCtrl = null;
                        break;
                    case eCtrlState.End:
                        this.NowNetCtrl = null;
                        break;
                }
            }

            // もし実行しているコントロールが無い場合は次のコントロールを取得する
            if (this.NowNetCtrl == null)
            {
                // もし待ち状態のコントロールがあったら実行させる
                if (mQueue.Count > 0)
                {
                    this.NowNetCtrl = this.mQueue.Dequeue();
                }
                else
                {
                    // 待ち状態のコントロールが無いので通信スリープへ
                    return;
                }
            }
        }

        public void AllCancel()
        {
            if (this.NowNetCtrl != null)
            {
                switch (this.NowNetCtrl.State)
                {
                    case eCtrlState.Wait:
                    case eCtrlState.Ready:
                    case eCtrlState.Working:
                    case eCtrlState.Redirect:
                        this.NowNetCtrl.Cancel();
                        break;
                    case eCtrlState.End:
                    case eCtrlState.Error:
                    case eCtrlState.Cancel:
                    case eCtrlState.APIError:
                        this.NowNetCtrl = null;
                        break;
                }
            }

            mQueue.Clear();
        }

        public NetworkControl GetNowTask()
        {
            return this.NowNetCtrl;
        }

        //--------------------------------------------------------------------//
    	//
    	// IErrorPopup
    	//
        //--------------------------------------------------------------------//

        /// <summary>
        /// リトライ可能な通信エラー
        /// </summary>
        public void OnAPIRequestRetryError()
        {
            UIPopupWindow.OpenTemplate(
                UIPopupWindow.Type.OK_CANCEL,
                "通信エラー",
                "通信エラーが発生しました。\nリトライしますか？",
                null,
                // リトライ実行
                () => {
                    this.NowNetCtrl.Retry();
                    return true;
                },
                () => {
                    // リトライキャンセル
                    this.AllCancel();
                    // タイトルへ遷移
                    AppManager.instance.ResetApplication();
                    return true;
                });
        }

        /// <summary>
        /// 通信エラー
        /// </summary>
        public void OnAPIRequestErrorReturn( APIDefine.ResultInfo info )
        {
            UIPopupWindow.OpenTemplate(
                UIPopupWindow.Type.OK_CANCEL,
                "通信エラー",
                "通信エラーが発生しました。\nリトライしますか？",
                null,
                // リトライ実行
                () => {
                    this.NowNetCtrl.Retry();
                    return true;
                },
                () => {
                    // リトライキャンセル
                    this.AllCancel();
                    // タイトルへ遷移
                    AppManager.instance.ResetApplication();
                    return true;
                });
                    
        }

        /// <summary>
        /// 通信エラーによるタイトルへ遷移
        /// </summary>
        public void OnAPIRequestErrorGoTitle(APIDefine.ResultInfo info)
        {
            UICommonButton.ButtonAction close = () =>
            {
                this.AllCancel();

                // タイトルへ遷移
                AppManager.instance.ResetApplication();
                return true;
            };

            UIPopupWindow.OpenTemplate(
                UIPopupWindow.Type.TITLE,
                "通信エラー",
                "通信エラーが発生しました。\nタイトルに戻ります。",
                null,
                close,
                null
            );
        }

        /// <summary>
        /// 引き継ぎ完了
        /// </summary>
        public void OnAPIRequestErrorDataClear(APIDefine.ResultInfo info)
        {
            UICommonButton.ButtonAction close = () =>
            {
                this.AllCancel();

                // タイトルへ遷移
                AppManager.instance.ResetApplication();
                Utiles.dataAllClear();
                return true;
            };

            UIPopupWindow.OpenTemplate(
                UIPopupWindow.Type.OK,
                "引き継ぎ完了",
                string.Format( "引き継ぎが正常終了に完了しました。\nこの端末のデータは初期化されます。引き継ぎに覚えがない場合は問い合わせをお願いします。\n{0}", info.apiErrMsg ),
                null,
                close,
                null
            );
        }

		/// <summary>
		/// 通信エラーによるタイトルへ遷移
		/// </summary>
		public void OnAPIRequestErrorNeedProc( APIDefine.ResultInfo info )
		{
			UICommonButton.ButtonAction close = () => {
                this.AllCancel();

				// タイトルへ遷移
				AppManager.instance.ResetApplication();
				return true;
			};

			UIPopupWindow.OpenTemplate(
				UIPopupWindow.Type.OK,
				"通信エラー",
				string.Format( "通信エラーが発生しました。\n{0}", info.apiErrMsg.Replace("<br>", "\n") ),
				null,
				close,
				null
			);
		}

		/// <summary>
		/// プラットフォームのアプリストアへ遷移
		/// </summary>
		public void OnAPIRequestErrorGoPlatformShop( APIDefine.ResultInfo info )
		{
			UICommonButton.ButtonAction close = () => {
                this.AllCancel();

                // タイトルへ遷移
                AppManager.instance.ResetApplication();

				string url = 
#if UNITY_ANDROID
					"market://details?id=example.studio.game";
#else
					"itms-apps://itunes.apple.com/app/id0000000000?mt=8";
#endif
				Application.OpenURL( url );
                return true;
            };

			UIPopupWindow.OpenTemplate(
				UIPopupWindow.Type.UPDATE,
				"新しいバージョンがあります",
				string.Format( "{0}", info.apiErrMsg.Replace("<br>", "\n") ),
				null,
				close,
				null
			);
		}
    }
}
