/*
 * Holds static app settings: version strings, the selected environment, and tables mapping
 * environments to API and image host URLs. findEnv resolves an id, or env_id by default, to an
 * EnvInfo. The name, host and release checks all build on findEnv, and image hosts are picked by
 * the environment's type, not its index. The class also builds asset bundle names and deletes
 * saved .dat files.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Utiles
{
	public static bool debug = true;
	public static bool testMode = false;
	public static string AppVer = "1.0.9";
	public static string AppVerBrunch = "a";
	public static string ServerVer = "1.0.9";
	private static string ResVer = "1.2.12";
	private static string AndroidPublicKey = string.Empty;
	public static string deviceUniqueIdentifier = "YOUR_ANDROID_PUBLIC_KEY";
	/// <summary>
	/// Default environment index used whenever a method receives -1; it selects the LOCAL entry.
	/// </summary>
	public static int env_id = 6;

	/// <summary>
	/// index values must stay unique, because findEnv returns the first entry with a matching
	/// index.
	/// </summary>
	public static List<EnvInfo> env_info = new List<EnvInfo>() {
		new EnvInfo(){ index = 0, name = "本番",              type = EnvType.PRODUCTION, url = "http://game-api.example" },
		new EnvInfo(){ index = 1, name = "ステージング",      type = EnvType.STAGING,    url = "http://game-api.example" },
		new EnvInfo(){ index = 2, name = "iOS申請確認用",     type = EnvType.APPLY,      url = "http://game-api.example" },
		new EnvInfo(){ index = 3, name = "Android申請確認用", type = EnvType.APPLY,      url = "http://game-api.example" },
		new EnvInfo(){ index = 4, name = "トランク",          type = EnvType.DEVELOP,    url = "http://game-api.example" },
		new EnvInfo(){ index = 5, name = "開発1",             type = EnvType.DEVELOP,    url = "http://game-api.example" },
		new EnvInfo(){ index = 6, name = "ローカル",          type = EnvType.LOCAL,      url = "http://192.168.2.20" },
	};

	/// <summary>
	/// Looked up by type only, so several API entries share one image entry. For example, indexes 2
	/// and 3 (both APPLY) share one, as do 4 and 5 (both DEVELOP).
	/// </summary>
	public static List<EnvInfo> env_img_info = new List<EnvInfo>() {
		new EnvInfo(){ name = "本番・Production用", type = EnvType.PRODUCTION, url = "http://game-api.example/resource" },
		new EnvInfo(){ name = "Staging用",          type = EnvType.STAGING,    url = "http://game-api.example/resource" },
		new EnvInfo(){ name = "申請用",             type = EnvType.APPLY,      url = "http://game-api.example/resource" },
		new EnvInfo(){ name = "開発用",             type = EnvType.DEVELOP,    url = "http://game-api.example/resource" },
		new EnvInfo(){ name = "ローカル",           type = EnvType.LOCAL,      url = "http://192.168.2.20" },
		new EnvInfo(){ name = "エラー",             type = EnvType.ERROR,      url = string.Empty },
	};

	public static EnvInfo error_env = new EnvInfo(){ name = "設定ミス", type = EnvType.ERROR, url = string.Empty };

	/// <summary>
	/// An unknown id logs an error and returns error_env instead of null, so callers can read name
	/// or url directly. Its ERROR type then leads getImageHostUrl to the ERROR image entry.
	/// </summary>
	public static EnvInfo findEnv(int _env_id = -1) {
		if (_env_id == -1) {
			_env_id = env_id;
		}
		EnvInfo env = env_info.Find(x => x.index == _env_id);
		if (env == null) {
			Debug.LogError("env setting error");
			env = error_env;
		}
		return env;
	}

	/// <summary>
	/// Returns the first entry of that type, or null if none exists.
	/// </summary>
	public static EnvInfo findEnvByType(EnvType type) {
		return env_info.Find(x => x.type == type);
	}

	public static EnvInfo findImgEnv(EnvType type) {
		return env_img_info.Find(x => x.type == type);
	}

	public static string getEnvName(int _env_id = -1) {
		return findEnv(_env_id).name;
	}

	/// <summary>
	/// True only when debug is false and the environment type is PRODUCTION or APPLY; while debug
	/// is true, it returns false for every environment.
	/// </summary>
	public static bool isReleaseVersion(int _env_id = -1) {
		return !debug && findEnv(_env_id).isReleaseVersion();
	}

	public static string getHostUrl(int _env_id = -1) {
		return findEnv(_env_id).url;
	}

	public static string getProductionHostUrl() {
		return findEnvByType(EnvType.PRODUCTION).url;
	}

	public static string getImageHostUrl(int _env_id = -1) {
		return findImgEnv(findEnv(_env_id).type).url;
	}

	public static string getProductionImgUrl() {
		return findImgEnv(EnvType.PRODUCTION).url;
	}

	/// <summary>
	/// Returns the index of the first entry, in list order, whose url occurs inside the given
	/// string, or -1 if none does.
	/// </summary>
	public static int Url2EnvId(string url) {
		EnvInfo env = env_info.Find(x => url.IndexOf(x.url) != -1);
		if (env != null) {
			return env.index;
		}
		return -1;
	}

	public static string getUUID() {
		return "00000000-0000-0000-0000-000000000000";
	}

	public static string getUserID() {
		return "000000000000";
	}

	public static string getUserName() {
		return string.Empty;
	}

	public static string getInvitationID() {
		return string.Empty;
	}

	public static string getDeviceModel() {
		return SystemInfo.deviceModel;
	}

	public static int getOSType() {
		int osType = 0;
		osType = 1;
		return osType;
	}

	public static string getOSVersion() {
		string version = string.Empty;
		version = SystemInfo.operatingSystem;
		return version;
	}

	public static string getAppVer() {
		return AppVer;
	}

	public static string getAppVerBrunch() {
		return AppVerBrunch;
	}

	public static string getResVer() {
		return ResVer;
	}

	public static string getDeviceID() {
		return deviceUniqueIdentifier;
	}

	public static string getAndroidPublicKey() {
		string key = AndroidPublicKey;
		return key;
	}

	public static string getPublicKey() {
		string key = string.Empty;
		key = getAndroidPublicKey();
		return key;
	}

	/// <summary>
	/// Deletes every .dat file in UnityDir.dataPath except CMResourceCtrl.dat. The skip compares
	/// full paths, so it matches only when dataPath ends with a separator, since GetFiles joins the
	/// directory and the file name.
	/// </summary>
	public static void dataAllClear() {
		string[] files = Directory.GetFiles(UnityDir.dataPath, "*.dat");
		foreach (string file in files) {
			if (file == UnityDir.dataPath + "CMResourceCtrl.dat") {
				continue;
			}
			File.Delete(file);
		}
	}

	public static void dataMstClear() {
		// The CM*Ctrl.dat pattern also matches CMResourceCtrl.dat, which is skipped below.
		string[] files = Directory.GetFiles(UnityDir.dataPath, "CM*Ctrl.dat");
		foreach (string file in files) {
			if (file == UnityDir.dataPath + "CMResourceCtrl.dat") {
				continue;
			}
			File.Delete(file);
		}
		// CStoneCtrl.dat does not match the pattern, so it is deleted separately; File.Delete does
		// not throw if the file is absent.
		File.Delete(UnityDir.dataPath + "CStoneCtrl.dat");
	}

	/// <summary>
	/// Prefix by OS type: 1 gives android, 2 iphone, 3 pc, and anything else an empty prefix. For
	/// example, name "title" with type 1 gives android_title.unity3d.
	/// </summary>
	public static string ConvertToAssetBundleName(string name) {
		string platform = string.Empty;
		if (getOSType() == 3) {
			platform = "pc";
		} else if (getOSType() == 1) {
			platform = "android";
		} else if (getOSType() == 2) {
			platform = "iphone";
		}
		return string.Format("{0}_{1}.unity3d", platform, name);
	}

	public static string GetApiTerget() {
		return testMode ? "/test" : "/api";
	}

	public class EnvInfo {
		public int index;
		public string name;
		public EnvType type;
		public string url;

		public bool isReleaseVersion() {
			return type == EnvType.PRODUCTION || type == EnvType.APPLY;
		}
	}

	public enum EnvType {
		PRODUCTION = 0,
		STAGING,
		APPLY,
		DEVELOP,
		LOCAL,
		ERROR,
	}
}
