using System;

namespace Core.Utility
{
    /// <summary>
    /// All flags live in one 64-bit value. TEnum values are used as bit masks converted to ulong.
    /// </summary>
    public sealed class Flag<TEnum> where TEnum : struct
    {
        private ulong setFlags;

        public Flag()
        {
            this.Clear();
        }

        /// <summary>
        /// 消去処理
        /// </summary>
        public void Clear()
        {
            this.setFlags = 0;
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="f">フラグ</param>
        public void Add(TEnum f)
        {
            this.setFlags |= Convert.ToUInt64(f);
        }

        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="f">フラグ</param>
        public void Set(TEnum f)
        {
            // Set replaces every flag, while Add ORs the mask in.
            this.setFlags = Convert.ToUInt64(f);
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="f">フラグ</param>
        public void Delete(TEnum f)
        {
            this.setFlags &= ~Convert.ToUInt64(f);
        }

        /// <summary>
        /// 変更
        /// </summary>
        /// <param name="f">フラグ</param>
        public void Change(TEnum f)
        {
            this.setFlags ^= Convert.ToUInt64(f);
        }

        /// <summary>
        /// フラグ状態をチェック
        /// </summary>
        /// <param name="f">フラグ</param>
        /// <returns>true-フラグが有効 / false-フラグが無効</returns>
        public bool Check(TEnum f)
        {
            var fv = Convert.ToUInt64(f);

            // A zero mask always reports false.
            if (fv == 0)
            {
                return false;
            }

            // A multi-bit mask is true only when all its bits are set. For example, with 0b0101
            // set, 0b0101 gives true and 0b0111 gives false.
            return (this.setFlags & fv) == fv;
        }
    
        /// <summary>
        /// 値を返す
        /// </summary>
        public ulong GetValue()
        {
            return this.setFlags;
        }

    }
}
