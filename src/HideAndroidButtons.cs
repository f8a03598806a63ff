/*
 * Wraps an Android-side Java helper so Unity code can hide or show the navigation bar, pin or
 * unpin the app, and read a build version number. OnInitialize caches the current Unity activity
 * and the helper instance, and every public method does nothing (or returns 0) while either is
 * missing. Hide and Show post their Java calls to the activity's UI thread and record in isUse
 * whether immersive mode was last requested. The pause and focus callbacks use that flag to
 * reapply the mode when the app regains focus while not paused.
 */
using Core.Base;
using UnityEngine;

public class HideAndroidButtons: CachedMonoSingleton<HideAndroidButtons>
{
    AndroidJavaObject unityActivity;
    AndroidJavaObject javaObj;
    AndroidJavaClass javaClass;
    bool paused;
    bool isUse;

    protected override void OnInitialize()
    {
        // Kept across scene loads so the cached Java references and the isUse and paused flags
        // survive scene changes.
        DontDestroyOnLoad(gameObject);
        using (javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            unityActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Without an activity, javaObj stays null and all later helper calls become no-ops.
        if (unityActivity == null)
            return;
        using (javaClass = new AndroidJavaClass("jp.co.visualize.unitypush.HideNavigationBar"))
        {
            if (javaClass == null)
                return;
            // The static "instance" call returns the helper object that every later call is made
            // on.
            javaObj = javaClass.CallStatic<AndroidJavaObject>("instance");
            if (javaObj == null)
                return;
        }
    }

    public void HideNavigationBar()
    {
        lock (this) {
            if (javaObj != null && unityActivity != null) {
                // Android view changes must run on the UI thread. isUse is set inside the
                // runnable, so it only changes once the runnable actually executes.
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    isUse = true;
                    javaObj.Call("EnableImmersiveMode", new object[] { unityActivity });
                }));
            }
        }
    }

    public void ShowNavigationBar()
    {
        lock (this) {
            if (javaObj != null && unityActivity != null) {
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    isUse = false;
                    javaObj.Call("DisableImmersiveMode", new object[] { unityActivity });
                }));
            }
        }
    }

    void OnApplicationPause(bool pausedState)
    {
        // The pause state is tracked only after immersive mode has been requested at least once.
        if (!isUse)
            return;
        paused = pausedState;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!isUse)
            return;
        // The mode is reapplied only when focus comes back and the last pause callback reported
        // not paused.
        if (hasFocus && javaObj != null && !paused) {
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                javaObj.CallStatic("ImmersiveModeFromCache", new object[] { unityActivity });
            }));
        }
    }

    public void PinThisApp()
    {
        if(javaObj != null) {
            javaObj.CallStatic("EnableAppPin", new object[] { unityActivity });
        }
    }

    public void UnPinThisApp()
    {
        if(javaObj != null) {
            javaObj.CallStatic("DisableAppPin", new object[] { unityActivity });
        }
    }

    public int GetBuildVersion()
    {
        if(javaObj != null){
            return javaObj.CallStatic<int>("GetBuildVersion");
        }
        // Returns 0 when the helper could not be obtained.
        return 0;
    }
}
