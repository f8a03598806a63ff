/*
 * Gives each MonoBehaviour type T one live instance held in a static slot. The first copy to wake
 * claims the slot and runs Initialize, in Awake or, with StartFlag set, in Start, while later
 * copies destroy their GameObject. instance falls back to a scene search, and with DestroyFlag
 * clear the survivor persists across scene loads.
 */
using UnityEngine;

public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour {
	public bool DestroyFlag = false;
	public bool StartFlag = false;

    protected static T m_Instance;
	public static T instance{

		get{
			// 生成されていなかったら、探し出す
			if(m_Instance == null){
				m_Instance = (T)FindObjectOfType(typeof(T));
				// それでもみつからなかったら警告
				if (m_Instance == null){       
					Debug.LogWarning( typeof(T) + "が生成されていません );" );
				}
            }
			return m_Instance;
		}
	}

	void Awake () {
        if (!CheckInstance())
        {
            return;
        }
		if (!StartFlag) {
			Initialize ();
		}
		if (!DestroyFlag) {
			DontDestroyOnLoad (this);
		}
	}

	void Start(){
		if (StartFlag) {
			Initialize ();
		}
	}

	protected virtual void Initialize(){
		
	}

	void Update () {
		SceneUpdate ();
	}

	virtual protected void SceneUpdate(){
		
	}

    // 外部からの読み込みを可能にするための関数//
    protected bool CheckInstance(){
        if (m_Instance == null)
        {
            m_Instance = this as T;
            return true;
        }
        else if (m_Instance == this)
        {
            return true;
        }
        // A duplicate takes its whole GameObject, other components included, with it.
        Destroy(this.gameObject);
        return false;
    }

    protected virtual void OnDestroy(){
		ClassDestroy ();
	}
	public void Destroy(){
		Destroy (this.gameObject);

	}
	// アプリ終了時に呼び出される関数
	virtual protected void ClassDestroy(){
		
	}
}
