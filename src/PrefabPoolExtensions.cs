/*
 * Lets a pooled instance hand itself back to the PrefabPool above it.
 */
using UnityEngine;
using Core.Base;

public static class PrefabPoolExtensions  
{
    public static void ReturnToPool( this GameObject pxGameObject )
    {
        pxGameObject.SendMessageUpwards("ReturnObject", pxGameObject );
    }
}
