/*
 * Generic helpers over System.Enum that count members, list their names, and convert a string or
 * an int into an enum value; the struct constraint admits any value type, so passing a non-enum
 * type fails only at run time.
 */
using System;

namespace Core.Extension
{
	public class EnumExtension
	{
		/// <summary>
		/// enumの数を取得
		/// </summary>
		public static int GetEnumNum< TEnum >() where TEnum : struct {
			return Enum.GetValues( typeof( TEnum ) ).Length;
		}
		
		/// <summary>
		/// enumの値を文字列配列で取得
		/// </summary>
		public static string[] GetEnumNames< TEnum >() where TEnum : struct {
			return Enum.GetNames( typeof( TEnum ) );
		}
		
		/// <summary>
		/// 文字列をenumに変換
		/// </summary>
		public static TEnum StringToEnum< TEnum >( string name ) where TEnum : struct {
			// Enum.Parse throws on a name that isn't a member.
			return (TEnum)Enum.Parse( typeof( TEnum ), name );
		}
		
		/// <summary>
		/// 数値をenumに変換
		/// </summary>
		public static TEnum IndexToEnum< TEnum >( int index ) where TEnum : struct {
			// No range check: 5 on a three-member enum yields the undefined value 5, not an error.
			return (TEnum)Enum.ToObject( typeof( TEnum ), index );
		}
	}
}
