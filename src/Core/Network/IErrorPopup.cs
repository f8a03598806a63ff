/*
 * Contract for showing network error popups: one callback for a retryable failure, plus one per
 * error action that receives the API result info.
 */
namespace Core.Network
{
    public interface IErrorPopup
    {
        void OnAPIRequestRetryError();                                  //リトライエラー
        void OnAPIRequestErrorReturn(APIDefine.ResultInfo info);        //戻るエラー
        void OnAPIRequestErrorGoTitle(APIDefine.ResultInfo info);       //タイトルへ
        void OnAPIRequestErrorDataClear(APIDefine.ResultInfo info);     //データをクリアする
        void OnAPIRequestErrorNeedProc(APIDefine.ResultInfo info);      //必要な処理
        void OnAPIRequestErrorGoPlatformShop(APIDefine.ResultInfo info);//プラットフォームのストアに飛ぶ
    }
}
