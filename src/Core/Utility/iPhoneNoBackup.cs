/*
 * Component that removes itself from its GameObject in Start; the static add method has an empty
 * body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Utility
{
    public class iPhoneNoBackup : MonoBehaviour
    {
        protected static Queue<string> list = new Queue<string>();

        void Start()
        {
            Destroy(gameObject.GetComponent<iPhoneNoBackup>());
        }

        public static void add(string path)
        {
        }
    }
}
