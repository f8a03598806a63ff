/*
 * Static helpers for the card game: colour conversion, halving, card-number inversion, angle and
 * vector math, sprite loading by table index, 2D rotation, sibling reordering, integer sorts and a
 * seconds-to-clock formatter. None of them keeps state. The sorts and the sibling reorder change
 * their arguments in place.
 */
using UnityEngine;
using static common.Value;
using Core.ResourcesCore;

namespace common{
public static class Mathe{
    public static Color ToRGB(uint val)
    {
        float toFloat = 1 / 255.0f;
        Color color = Color.black;
        // Reads 0xRRGGBB, ignoring higher bits, e.g. 0xFF8000 gives r 1, g about 0.5, b 0, always
        // opaque.
        color.r = toFloat * ((val >> 16) & 0xFF);
        color.g = toFloat * ((val >> 8) & 0xFF);
        color.b = toFloat * ((val) & 0xFF);
        color.a = 1.0f;
        return color;
    }
    //カードマークを返す関数//
    public static MARK GetCardMark(int number)
    {
        return (MARK)number;
    }
	public static int GetHarf(int num){
		// Truncates toward zero, e.g. 7 gives 3 and -7 gives -3.
		return (int)(num * 0.5f);
	}
    /// <summary>
    /// 数値を反転させる(スペードが♦,ハートが♠)
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static int InversNumber(int number)
    {
        // Distance from CardManager's maximum number, e.g. with a maximum of 13, 3 maps to 10.
        return Mathf.Abs(number - SingletonBase<CardManager>.instance.GetMaxNumber());
    }
    //角度を求める//
    public static float GetNearAngle(float begin, float to){      //角度スタート、角度エンド//
       // Signed turn from begin to to; when one is more than 180 past the other it wraps by 360,
       // e.g. begin 350, to 10 gives 20 and begin 10, to 350 gives -20.
       float num = 180.0f + to;
       if (begin > num)
       {
            num = 360.0f + to - begin;
       }
       else if (begin < to - 180.0f)
       {
            num = to - begin - 360.0f;
       }
       else
       {
            num = to - begin;
       }
       return num;
    }
    public static float ChangeValue(float value){
        // e.g. 128 gives about 0.502.
        return value / 255.0f;
    }
	//加算値を求める//
	public static Vector3 GetAddVec3(Vector3 begin, Vector3 end, float frame){
		// Splits end minus begin into frame steps; a frame below 1 is multiplied by 10 first, e.g.
		// offset 10 with frame 0.5 gives 2 per step, and a frame of 0 gives infinite or NaN
		// components.
		Vector3 vec = end - begin;
		float fra = frame;
		if( fra < 1.0f){
			fra *= 10.0f;
		}
		vec.x /= fra;
		vec.y /= fra;
		vec.z /= fra;
		return vec;
	}

    /// <summary>
    /// 画像を取得
    /// </summary>
    public static Sprite Load(int path_num)
    {
        //画像のパスを取得//
        string str = ResourcesTable.GetResourcesPath(path_num);
        //ロードする//
        Sprite obj = Resources.Load<Sprite>(str);
        // Logs and returns null when the table path holds no Sprite, so callers must check the
        // result.
        if( obj == null){
            Debug.Log("取得失敗");
        }
        return obj;
    }
	
	/// <summary>
	/// 回転した位置を取得（内部）
	/// </summary>
	/// <param name="pos">回転させたい位置</param>
	/// <param name="angle">角度</param>
	/// <returns>取得した位置</returns>
	public static Vector2 GetRoatationPosition(Vector2 pos, float angle)
	{
        //回転行列を生成し、点の座標を回転させる//
        Vector2 pos2;
        // Rotates clockwise by angle degrees in y-up coordinates, e.g. (1, 0) at 90 gives (0, -1).
        pos2.x = (pos.x * Mathf.Cos(angle * Mathf.Deg2Rad)) + (pos.y * Mathf.Sin(angle * Mathf.Deg2Rad));
        pos2.y = -(pos.x * Mathf.Sin(angle * Mathf.Deg2Rad)) + (pos.y * Mathf.Cos(angle * Mathf.Deg2Rad));
        return pos2;
    }

	/// <summary>
	/// 配列の中身の順番を逆にしてくれる//
	/// </summary>
	public static void ArrayIndexasInvers(GameObject[] obj_array)
	{
		// Element i gets sibling index count-1-i, so among siblings of one parent the last element
		// comes first and the first last.
		int count = obj_array.Length;
		//配列の数だけループさせる//
		for(int i = count - 1; i >= 0; i--){
			//子をセットする//
			obj_array[i].transform.SetSiblingIndex(count - 1 - i);
		}
	}
	/// <summary>
	/// バブルソートを行う（小さい順）
	/// </summary>
	/// <param name="array"></param>
	public static void BubbleSort(int[] array)
	{
		int num = array.Length;


		int data = 0;
		// Each pass moves the smallest remaining value from the end down to position i.
		for(int i = 0; i < num; i ++){
			for(int j = (num - 1); j > i; j--){
				if(array[j] < array[j - 1]){
					data = array[j];
					array[j] = array[j - 1];
					array[j - 1] = data;
				}
			}
		}
	}
	public static void BubbleSort(int[] array, bool flag)
	{
		int num = array.Length;
		
		
		int data = 0;
		for(int i = 0; i < num; i ++){
			for(int j = (num - 1); j > i; j--){
				// flag false sorts ascending, true descending.
				if (flag == false) {
					if (array [j] < array [j - 1]) {
						data = array [j];
						array [j] = array [j - 1];
						array [j - 1] = data;
					}
				} else {
					if (array [j] > array [j - 1]) {
						data = array [j];
						array [j] = array [j - 1];
						array [j - 1] = data;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// クイックソートを行う（小さい順）
	/// </summary>
	/// <param name="array"></param>
	public static void QuickSort(int[] array)
	{
		int num = array.Length;
		
		
		int data = 0;
		for(int i = 0; i < num; i ++){
			for(int j = (num - 1); j > i; j--){
				if(array[j] < array[j - 1]){
					data = array[j];
					array[j] = array[j - 1];
					array[j - 1] = data;
				}
			}
		}
	}
	/// <summary>
	/// 時間を返す（秒単位で時・分・秒をＵIに表示できるよう整える）
	/// </summary>
	public static string SettingTime(int time){
		//高速ローカル化//
		int s, m, h;
		string str = string.Empty;
		// Zero or negative time gives "00:00:00".
		if (time <= 0) {
			str = "00:00:00";
		} else {
			//30秒//
			s = time % 60;
			//2分//
			m = (time / 60) % 60;
			//0時間//
			h = time / 3600;
			// e.g. 3725 seconds gives h 1, m 2, s 5 and "01:02:05"; minutes and seconds under 10
			// get a leading zero.
			string hour ="0" + h.ToString();
			string min = m.ToString();
			if( m/ 10 <= 0){
				min = "0" + m.ToString();
			}
			string sec = s.ToString();
			if( s /10 <= 0 ){
				sec = "0" + s.ToString();
			}
			str = hour + ":" + min +":" + sec;
		}
		return str;
	}
}

}// end of namespace//
