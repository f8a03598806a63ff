/// <summary>
/// Enum-indexed path lookup whose enum and path array are both empty, so any index falls outside
/// the array.
/// </summary>
public static class UIPartsList {
	public enum eUIParts{
	}

	public static string[] UIPartsPaths = {
	};

	public static string GetUIPartsPath(eUIParts name)
	{
		return UIPartsPaths[(int)name];
	}
}
