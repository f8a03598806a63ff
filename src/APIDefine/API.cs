/*
 * Defines the request wrappers sent through Core.Network.NetworkControl, the mapping from request
 * ids to server paths, and the data and error types exchanged with the server. Each nested class
 * of API registers one POST through AddPost. It passes an eApiList id, an empty string argument
 * and a typed handler that forwards the parsed result as object. APIList.GetList turns an id into
 * its path by array index, so the enum and the path array must stay in the same order. ErrorList
 * is a fixed table from server error codes to a message and an eErrActType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using APIDefine;
using LitJson;

/// <summary>
/// Each Add hands one request to net. The success callback runs inside the typed handler given to
/// AddPost, so it receives the parsed result boxed as object, and callers must cast it back to the
/// type named in AddPost.
/// </summary>
public class API{
	public class CheckSVRVersion : INetApi{
		public void Add(Core.Network.NetworkControl net , System.Action<object> SuccessCallBack , System.Action ErrorCallBack){
			// The handler logs server_version, then forwards the same VersionInfo instance.
			net.AddPost<VersionInfo> (APIList.eApiList.CheckSVRVersion , string.Empty, (VersionInfo ret) => {
				Debug.Log ("server_version:" + ret.server_version);
				SuccessCallBack(ret);
			});
		}
	}
	public class GetMstResource : INetApi{
		public void Add(Core.Network.NetworkControl net , System.Action<object> SuccessCallBack , System.Action ErrorCallBack){
			// Callers cast the forwarded object back to MstResource to read its mst_resource list.
			net.AddPost<MstResource> (APIList.eApiList.GetMstResource , string.Empty, (MstResource ret) => {
				SuccessCallBack(ret);
			});
		}
	}

	public class StartHandShake : INetApi{
		public void Add(Core.Network.NetworkControl net , System.Action<object> SuccessCallBack, System.Action ErrorCallBack){
			net.AddPost<VersionInfo> (APIList.eApiList.StartHandShake , string.Empty , (VersionInfo ret) => {
				// SetEnvId(0) runs before SuccessCallBack, so anything the callback does with net
				// happens after that call.
				net.SetEnvId(0);
				SuccessCallBack(ret);
			});
		}
	}

	public class EndHandShake : INetApi{
		public void Add(Core.Network.NetworkControl net , System.Action<object> SuccessCallBack ,System.Action ErrorCallBack){
			net.AddPost<VersionInfo> (APIList.eApiList.EndHandShake , string.Empty, (VersionInfo ret) => {
				SuccessCallBack(ret);
			});
		}
	}

}

public class APIList{

	/// <summary>
	/// Values double as UrlList indexes: StartHandShake 0, EndHandShake 1, CheckSVRVersion 2,
	/// GetMstResource 3. None (-1) has no entry, so GetList(None) indexes -1 and throws
	/// IndexOutOfRangeException.
	/// </summary>
	public enum eApiList{
		None = -1,
		StartHandShake = 0,
		EndHandShake,
		CheckSVRVersion,
		GetMstResource,
	}

	/// <summary>
	/// Position i holds the path for eApiList value i. A new enum member needs its path inserted at
	/// the same position, or every later id resolves to the wrong path.
	/// </summary>
	private static string[] UrlList = new string[] {
		"/Common/CheckSVRVersion",
		"/Common/CheckSVRVersion",
		"/Common/CheckSVRVersion",
		"/Master/GetResource"
	};

	/// <summary>
	/// Casts the id to int and indexes UrlList with no bounds check; for example, GetMstResource
	/// (3) yields the fourth entry, /Master/GetResource.
	/// </summary>
	public static string GetList(APIList.eApiList list){
		return UrlList [(int)list];
	}
}
	
namespace APIDefine {
	/// <summary>
	/// Status of one server call: server version and time, the client-side status, the HTTP status,
	/// the API error code and message, and the eErrActType for it.
	/// </summary>
	public class ResultInfo {
		public string serverVersion;
		public string serverTime;
		public Core.Network.NetworkManager.eWWWStat apiStatusCode;
		public System.Net.HttpStatusCode httpStatus;
		public int apiErrCode;
		public string apiErrMsg;
		public eErrActType errActType;
	}
	/// <summary>
	/// All four request wrappers above except GetMstResource parse their result into this type.
	/// </summary>
	public class VersionInfo{
		public string server_version;
	}
	/// <summary>
	/// The Android request carries a receipt signature in addition to the receipt data and
	/// signature that the iOS request also has.
	/// </summary>
	public class PurchaseRequestForAndroid {
		public string receipt_data;
		public string receipt_signature;
		public string signature;
	}
	public class PurchaseRequestForiOS {
		public string receipt_data;
		public string signature;
	}
	public class MstResourceInfo {
		public int resource_id;
		public string name;
		public string type;
		public string date;
		public int tutorial;
	}
	/// <summary>
	/// The constructor gives mst_resource an empty list, so a freshly constructed instance never
	/// has it null.
	/// </summary>
	public class MstResource {
		public List<MstResourceInfo> mst_resource;
		public MstResource() {
			mst_resource = new List<MstResourceInfo>();
		}
	}
	/// <summary>
	/// Same five fields as MstResourceInfo, plus updateFlg.
	/// </summary>
	public class CMResourceData {
		public int resource_id;
		public string name;
		public string type;
		public string date;
		public int tutorial;
		public int updateFlg;
	}
	/// <summary>
	/// One ErrorList row: a server error code, its message text and the eErrActType tied to that
	/// code.
	/// </summary>
	public class Error {
		public int code;
		public string message;
		public eErrActType actType;
		public Error( int _code , string _message, eErrActType _actType ) {
			code = _code;
			message = _message;
			actType = _actType;
		}
	}
	
	/// <summary>
	/// Every constructor call builds a fresh table of 97 rows, grouped in numeric blocks and with
	/// each code appearing once. Both lookups use List.Find, which returns the first match, so a
	/// duplicate code added later would never be found.
	/// </summary>
	public class ErrorList {

		public List<Error> data;
		
		public ErrorList() {
			
			// Rows go into a local list, and data is assigned only once all rows are added.
			List<Error> tmpData = new List<Error>();
			tmpData.Add( new Error(10001 , "リクエストにsignatureが含まれていません" , eErrActType.TITLE) );
			tmpData.Add( new Error(10002 , "ユーザ認証に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(10003 , "リクエストにUserIDがありません" , eErrActType.TITLE) );
			tmpData.Add( new Error(10004 , "存在しないUserIDです" , eErrActType.TITLE) );
			tmpData.Add( new Error(10005 , "DeviceModelが存在しません" , eErrActType.TITLE) );
			tmpData.Add( new Error(10006 , "端末OSが存在しません" , eErrActType.TITLE) );
			tmpData.Add( new Error(10007 , "端末バージョンが古いため起動できません" , eErrActType.TITLE) );
			tmpData.Add( new Error(10008 , "不正パラメータのため通信が完了しませんでした" , eErrActType.TITLE) );
			tmpData.Add( new Error(10009 , "未発行のUUIDです" , eErrActType.TITLE) );
			tmpData.Add( new Error(10010 , "存在しないファイルです" , eErrActType.TITLE) );
			tmpData.Add( new Error(10011 , "不正ICON名です" , eErrActType.TITLE) );
			// 10012 is the only code mapped to DATA_CLEAR.
			tmpData.Add( new Error(10012 , "既に引き継ぎされたユーザーです。" , eErrActType.DATA_CLEAR) );
			tmpData.Add( new Error(11001 , "既に登録したユーザです" , eErrActType.TITLE) );
			tmpData.Add( new Error(12001 , "存在しないガチャ種別です" , eErrActType.TITLE) );
			tmpData.Add( new Error(12002 , "ガチャ回数が不正です" , eErrActType.TITLE) );
			tmpData.Add( new Error(12003 , "存在しないガチャIDです" , eErrActType.TITLE) );
			tmpData.Add( new Error(15001 , "存在しないクエストIDです" , eErrActType.TITLE) );
			// NEED_PROC is used by 15002, 35001, 38001 and every code from 39001 to 39008.
			tmpData.Add( new Error(15002 , "既に進行中のクエストデータが存在します。" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(20001 , "Table更新に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(20002 , "Table検索に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(20003 , "Tableへのデータ追加に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(20004 , "Tableからのデータ削除に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(30001 , "招待コードが無効です" , eErrActType.RETURN) );
			tmpData.Add( new Error(30002 , "無効なシリアルコードです" , eErrActType.RETURN) );
			tmpData.Add( new Error(30003 , "既に使用済みシリアルコードです" , eErrActType.RETURN) );
			tmpData.Add( new Error(30004 , "使用制限回数を超えました" , eErrActType.RETURN) );
			tmpData.Add( new Error(30005 , "キャンペーン期間対象外です" , eErrActType.RETURN) );
			tmpData.Add( new Error(30006 , "無効な引き継ぎコードです" , eErrActType.RETURN) );
			tmpData.Add( new Error(30007 , "引き継ぎコードの有効期限が切れました" , eErrActType.RETURN) );
			tmpData.Add( new Error(30008 , "既に完了したチュートリアルです" , eErrActType.TITLE) );
			tmpData.Add( new Error(30009 , "NGワードが含まれています" , eErrActType.RETURN) );
			tmpData.Add( new Error(31001 , "友達ポイントが足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(31002 , "賢者ノ石が足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(31003 , "勝利ポイントが足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(31004 , "モンスター枠が足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(31005 , "終了したガチャキャンペーンです" , eErrActType.RETURN) );
			tmpData.Add( new Error(32001 , "パーティ編成になっているモンスターが含まれています" , eErrActType.TITLE) );
			tmpData.Add( new Error(32002 , "モルが足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(33001 , "アイテムBOXを拡張してください" , eErrActType.TITLE) );
			tmpData.Add( new Error(33002 , "存在しないアイテム合成レシピです" , eErrActType.TITLE) );
			tmpData.Add( new Error(33003 , "開放してしないアイテム合成レシピです" , eErrActType.TITLE) );
			tmpData.Add( new Error(34001 , "存在しない装備レシピです" , eErrActType.TITLE) );
			tmpData.Add( new Error(34002 , "既に存在している装備です" , eErrActType.TITLE) );
			tmpData.Add( new Error(34003 , "必要なアイテムがない" , eErrActType.TITLE) );
			tmpData.Add( new Error(34004 , "必要なアイテムが足りない" , eErrActType.TITLE) );
			tmpData.Add( new Error(34005 , "必要なモルが足りない" , eErrActType.TITLE) );
			tmpData.Add( new Error(34006 , "対象装備が存在しない" , eErrActType.TITLE) );
			tmpData.Add( new Error(35001 , "発行してないQUEST_IDです" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(35002 , "発行してない検証コードです" , eErrActType.TITLE) );
			tmpData.Add( new Error(35003 , "存在しない友達IDです" , eErrActType.RETURN) );
			tmpData.Add( new Error(35004 , "存在しないアイテムIDです" , eErrActType.TITLE) );
			tmpData.Add( new Error(35005 , "アイテム個数が足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(35006 , "体力が足りません" , eErrActType.RETURN) );
			tmpData.Add( new Error(35007 , "賢者ノ石が足りません" , eErrActType.TITLE) );
			tmpData.Add( new Error(36001 , "存在しないパーティ番号です" , eErrActType.TITLE) );
			tmpData.Add( new Error(36002 , "存在しないモンスター番号です" , eErrActType.TITLE) );
			tmpData.Add( new Error(36003 , "リーダーモンスターが複数います" , eErrActType.TITLE) );
			tmpData.Add( new Error(37001 , "存在しないユーザーです" , eErrActType.RETURN) );
			tmpData.Add( new Error(37002 , "申請したユーザーが存在しませんでした" , eErrActType.TITLE) );
			tmpData.Add( new Error(37003 , "フレンド申請をしてないユーザです" , eErrActType.RETURN) );
			tmpData.Add( new Error(37004 , "既にフレンドになっています" , eErrActType.RETURN) );
			tmpData.Add( new Error(37005 , "既に申請済みです" , eErrActType.RETURN) );
			tmpData.Add( new Error(37006 , "招待コードは既に発行済みです" , eErrActType.TITLE) );
			tmpData.Add( new Error(37007 , "招待コードが発行されていません" , eErrActType.TITLE) );
			tmpData.Add( new Error(37008 , "このオリジナル招待コードは既に設定されています" , eErrActType.RETURN) );
			tmpData.Add( new Error(37009 , "ユーザフレンド制限の上限になりました" , eErrActType.RETURN) );
			tmpData.Add( new Error(37010 , "相手はフレンド制限の上限になりました" , eErrActType.RETURN) );
			tmpData.Add( new Error(37011 , "オリジナルコード制限の上限を超えます" , eErrActType.RETURN) );
			tmpData.Add( new Error(37012 , "まだチュートリアルをクリアーしてないユーザです" , eErrActType.TITLE) );
			tmpData.Add( new Error(37801 , "メール送信に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(37802 , "メール本文の文字数制限を超過しました" , eErrActType.RETURN) );
			tmpData.Add( new Error(37803 , "メール送信はフレンドのみ可能です" , eErrActType.RETURN) );
			tmpData.Add( new Error(37804 , "存在しないメールです" , eErrActType.TITLE) );
			tmpData.Add( new Error(37805 , "保護登録されていないメールです" , eErrActType.TITLE) );
			tmpData.Add( new Error(37806 , "未読メールは保護登録できません" , eErrActType.TITLE) );
			tmpData.Add( new Error(37807 , "既に保護登録済みです" , eErrActType.RETURN) );
			tmpData.Add( new Error(37808 , "保護登録出来るメールは50件までです。" , eErrActType.RETURN) );
			tmpData.Add( new Error(38001 , "終了してない闘技場データがあります" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(38002 , "闘技場ユーザマッチングに失敗しました" , eErrActType.RETURN) );
			tmpData.Add( new Error(38003 , "存在しないバトルです" , eErrActType.TITLE) );
			tmpData.Add( new Error(38004 , "既に終了したバトルです" , eErrActType.TITLE) );
			tmpData.Add( new Error(38005 , "運営メール送信に失敗しました" , eErrActType.TITLE) );
			tmpData.Add( new Error(38006 , "行動力が足りません" , eErrActType.RETURN) );
			tmpData.Add( new Error(39001 , "ユーザ署名が無効です" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39002 , "レシート署名が無効です" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39003 , "共有キー作成に失敗しました" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39004 , "注文が重複しています" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39005 , "無効課金です" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39006 , "レシートの検証に失敗しました" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39007 , "無効なプロダクトIDです" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39008 , "APP STOREのレシート検証通信エラーが発生しました" , eErrActType.NEED_PROC) );
			tmpData.Add( new Error(39009 , "賢者ノ石が足りません" , eErrActType.RETURN) );
			tmpData.Add( new Error(39010 , "体力が最大値を超えています" , eErrActType.RETURN) );
			tmpData.Add( new Error(39011 , "行動力が最大値を超えています" , eErrActType.RETURN) );
			tmpData.Add( new Error(39012 , "拡張枠が最大値を超えています" , eErrActType.RETURN) );
			tmpData.Add( new Error(39014 , "一度名前を変えると、２週間は変更できません" , eErrActType.RETURN) );
			tmpData.Add( new Error(39015 , "空の名前は使用できません" , eErrActType.RETURN) );

			data = tmpData;
		}

		/// <summary>
		/// Linear search by code; an unknown code falls back to TITLE. For example, 30001 gives
		/// RETURN, while 99999 gives TITLE. Because of this fallback, an unlisted code cannot be
		/// told apart from a listed TITLE code by this result alone.
		/// </summary>
		public eErrActType GetActTypeByCode(int code) {
			var _data = data.Find(x => x.code == code);
			return _data != null ? _data.actType : eErrActType.TITLE;
		}
		/// <summary>
		/// Same search; an unknown code yields string.Empty rather than null, so the result needs
		/// no null check.
		/// </summary>
		public string GetMessageByCode(int code) {
			var _data = data.Find(x => x.code == code);
			return _data != null ? _data.message : string.Empty;
		}
	}

}
