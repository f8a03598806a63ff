/*
 * Stores SystemData as JSON through LitJson in System.dat using the base class's file helpers, and
 * maps the graphics quality setting to a size value. Load replaces systemData only when the file
 * could be read; GetGraphicQuality resets an out-of-range quality to High and saves it before
 * indexing.
 */
using UnityEngine;
using LitJson;

public class SystemSaveDataCtrl : CDataCtrl {

	public SystemSaveDataCtrl() : base( "System" )
	{
		this.versionCheckType = CheckType.BOOT_CHECK;
	}

	public SystemData systemData = new SystemData();   //システムデータ

	/// <summary>
	/// Indexed by eGraphicQuality: Medium 1024, High 2048, VeryHigh 4096; there must be one entry
	/// per member, in the same order.
	/// </summary>
	float[] GraphicQualityData = new float[]
	{
		1024,
		2048,
		4096
	};

	/// <summary>
	/// クリアメソッド
	/// </summary>
	public override void Clear()
	{
		//システムデータをクリアする
		systemData	    = new SystemData();
	}

	
	public override bool Save(){
		// Stringセーブ
		return SaveString( JsonMapper.ToJson( this.systemData) );
	}

	public override bool Load()
	{
		string str = LoadString();
		if( str != null ){
			// Clear runs before parsing, so if ToObject throws, systemData is left at its
			// defaults.
			Clear();
			this.systemData = JsonMapper.ToObject<SystemData>(str);
		}else{
			return false;
		}
        return true;
	}

	public float GetGraphicQuality()
	{
		// 設定値が不正な値が含まれていた場合
		if( ( (int)systemData.GraphicQuality < 0 ) || ( Core.Extension.EnumExtension.GetEnumNum< SystemData.eGraphicQuality >() <= (int)systemData.GraphicQuality ) ){
			systemData.GraphicQuality = SystemData.eGraphicQuality.High;
			this.Save();
		}
		return GraphicQualityData[ (int)systemData.GraphicQuality ];
	}
}

public sealed class SystemData
{

	public enum eGraphicQuality
	{
		Medium,
		High,
		VeryHigh,
	};
	
	public bool		HideNavigation = false;        // ナビゲーションバーの表示
	public eGraphicQuality GraphicQuality = eGraphicQuality.High;   // グラフィック品質

	public string	BgmVolume       = "1";         // BGMの音量
	public string	SeVolume        = "1";         // SEの音量
	public string	VoiceVolume     = "1";         // VOICEの音量
}
