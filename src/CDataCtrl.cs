/*
 * Jsonを利用した汎用データセーブシステム
 * 参照するには、 CDataCtrl を継承してください
 * 
 * 保存先は UnityDir.dataPath 以下の「クラス名.dat」になります
 * 
 * 必要なデータクラスを読み込むようには、Load() と　Save() を用意して、
 * データの設定と取得は、GetJson()とSetJson(string jsontext)を定義して下さい。
 * 
 */

using UnityEngine;
using LitJson;
using System.IO;

/// <summary>
/// Four parameterless operations; CDataCtrl has its own Save, Load and Clear but does not declare
/// this interface.
/// </summary>
public interface IDataBackup
{
	void Save();
	void Load();
	void Clear();
	void OldDataCheck();
}

//セーブ管理クラス
public abstract class CDataCtrl
{
	/// <summary>
	/// Held in versionCheckType; a subclass picks it in its constructor, as SystemSaveDataCtrl
	/// picks BOOT_CHECK.
	/// </summary>
	public enum CheckType
	{
		NON_DOWNLOAD,	//ダウンロードしない
		NON_CHECK,		//毎回強制更新
		BOOT_CHECK,		// 起動時のダウンロードサーバー確認
		DAILY_CHECK,	//日付変更時の更新確認
		REFER_CHECK,	//参照した時の更新確認
	};

	/// <summary>
	/// Names the file as UnityDir.dataPath + className + ".dat", so "System" gives System.dat;
	/// nothing is inserted between the parts, so dataPath must already end with a separator.
	/// </summary>
	public string	className;
	public int	version;
	public CheckType versionCheckType;

	public CDataCtrl( string _name ) 
	{
		className = _name;
	}
	
	public void SetVersion( int _version )
	{
		version = _version;
	}

	//Jsonの設定
	public virtual bool SetJson(string jsontext) {
        // The base returns false; only a subclass that overrides this accepts JSON text.
        return false;
	}

	//任意のクラス名のセーブ
	public virtual bool Save() {
        // Fails with false until overridden; SystemSaveDataCtrl serializes its data and hands the
        // text to SaveString.
        return false;
	}

	// Stringをファイルに書き込む処理
	public bool SaveString( string str, string key1 = null, string key2 = null )
	{
		//String Save
		
		if( key1 == null )key1 = "KEY1_PLACEHOLDER";
		if( key2 == null )key2 = "KEY2_PLACEHOLDER";
		
		// The whole file is created or overwritten; any I/O exception, such as a missing
		// directory, is swallowed and surfaces only as false.
		try
		{
			using StreamWriter sw = new StreamWriter(UnityDir.dataPath + className + ".dat");	
			sw.Write( str );
			sw.Close();
		}
		catch( System.Exception e )
		{
			e.ToString();
			return false;
		}
		
		return true;
	}
	
	
	//Jsonの構築させる
	public virtual bool Load() 
	{
        return false;
	}

	// Stringデータをファイルから読み込み、返す処理
	public string LoadString( string key1 = null, string key2 = null )
	{
		// Both an absent file and a failed read return null, so callers cannot tell the two apart.
		bool check = File.Exists(UnityDir.dataPath + className + ".dat");
		
		if( key1 == null )key1 = "KEY1_PLACEHOLDER";
		if( key2 == null )key2 = "KEY2_PLACEHOLDER";

		string buf  = null;

		if (check == true) {
			try
			{
				using StreamReader sr = new StreamReader( UnityDir.dataPath + className + ".dat");
				buf = sr.ReadToEnd();
				sr.Close();
			}
			catch (System.Exception e)
			{
				e.ToString();
				return null;
			}
		} else {
			// データが存在しない
			return null;
		}
		
		return buf;
	}
	
	//生成されているか
	public bool Exists()
	{
        if (File.Exists(UnityDir.dataPath + className + ".dat"))
        {
            return true;
        }
		return false;
	}

	//Jsonの取得
	public virtual string GetJson()
	{
        return null;
	}
	
	//クリアメソッド
	public virtual void Clear()
	{
	}
	
	//--------------------
	public void Delete()
	{
		// File.Delete does nothing when the file is absent, so repeated calls are harmless.
		File.Delete(UnityDir.dataPath + className + ".dat");
	}
	
//-----------------------


	public static void dataAllClear(){

		// Removes every .dat file in dataPath except CMResourceCtrl.dat; the skip is an exact
		// string match against the path GetFiles returns, so it relies on dataPath being spelled
		// the same way.
		string[] files = Directory.GetFiles(UnityDir.dataPath, "*.dat");
		foreach (var f in files) {
			// 除外条件に入ったら処理を飛ばす
			if(f == UnityDir.dataPath + "CMResourceCtrl.dat" ){
				continue;
			}
			File.Delete(f);
		}
	}

	public static void dataMstClear(){

		// Only files named CM…Ctrl.dat match here, again sparing CMResourceCtrl.dat.
		string[] files = Directory.GetFiles(UnityDir.dataPath, "CM*Ctrl.dat");
		foreach (var f in files) {
			// 除外条件に入ったら処理を飛ばす
			if(f == UnityDir.dataPath + "CMResourceCtrl.dat" ){
				continue;
			}

			File.Delete(f);
		}
		// CStoneCtrl.dat does not match the CM*Ctrl pattern, so it is removed separately.
		File.Delete(UnityDir.dataPath + "CStoneCtrl.dat");
	}
}
