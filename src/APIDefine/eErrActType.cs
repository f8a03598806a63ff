/*
 * Lists the kinds of action an API error result can call for.
 */
using UnityEngine;


namespace APIDefine {
        public enum eErrActType
        {
                TITLE,
                RETURN,
                NEED_PROC,
                DATA_CLEAR,
                GO_SHOP,
        }
}
