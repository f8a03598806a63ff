/*
 * Owns one PrefabPool per prefab name, each on its own child GameObject, and hands out pooled
 * instances placed at a given position and rotation. Pools are found or made by name: a resource
 * path keys on the text after its last '/', and a GameObject keys on its name without any
 * "(Clone)" suffix. Both kinds share m_Pools, so "FX/Hit" and a prefab named Hit reach the same
 * pool. Init builds the dictionary once and creates the PreloadPrefab pools; it runs from
 * OnInitialize, and every lookup needs m_Pools to exist first.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Base;

namespace Core.Prefab{
public class PrefabPoolManager : CachedMonoSingleton<PrefabPoolManager>
{    
    [System.Serializable]
    public class PreloadPrefabClass{
        public GameObject prefab;
        public int size;
    }
	public PreloadPrefabClass[] PreloadPrefab;

    //인스턴스간의 재정렬및 원래 객체 레퍼런스 유지에 사용하는 오브젝트
    Dictionary<string , PrefabPool> m_Pools;
    protected override void OnInitialize()
    {
        Init();
        base.OnInitialize();
    }

    /// <summary>
    /// Guards Init, so a second call, direct or from OnInitialize, leaves existing pools untouched.
    /// </summary>
    bool mInit = false;
    public void Init(){
        if(mInit){ return; }
        mInit = true;
        m_Pools = new Dictionary<string, PrefabPool>();

		if (PreloadPrefab == null) {
			return;
		}

        
		foreach ( PreloadPrefabClass PreFabData in PreloadPrefab ){
			PrefabPool pool = CreatPoolObj(PreFabData.prefab);
			// NewPool already filled the pool to 5, so size sets the final count: 2 destroys three
			// idle instances, and 8 adds three. A prefab listed twice reuses its pool, and the
			// later size wins.
			pool.Recache( PreFabData.size );
		}
    }

    public PrefabPool CreatPoolObj(string resourcePath)    {
        // Example: "Effects/Hit" has its last '/' at index 7, so the key starts at 8 and is "Hit";
        // a path without '/' keys on the whole path.
        int NameNum = resourcePath.LastIndexOf("/");
        if(NameNum == -1)
            NameNum = 0;
        else
            NameNum++;

        string BaseName = resourcePath.Substring( NameNum );

        if(m_Pools.ContainsKey( BaseName )){ //등록된 값이면 스킵
            return m_Pools[ BaseName ];
        }

        GameObject prefabObject = Resources.Load<GameObject>(resourcePath);

        PrefabPool prefabPool = NewPool(prefabObject);
        m_Pools.Add( BaseName , prefabPool);
        return prefabPool; 
    }

    public PrefabPool CreatPoolObj( GameObject prefab )    {
        PrefabPool pool = GetPool(prefab);

        if (pool == null)
        {
            //객체가 존재하지 않음, 새로생성
            pool = NewPool(prefab);
            m_Pools.Add( GetPrefabName(prefab) , pool);
        }
        return pool;
    }

    public PrefabPool[] GetAllPools()    {
        int count = m_Pools.Count;
        PrefabPool[] pools = new PrefabPool[count];
        // Returns a copy, so later changes to m_Pools do not alter the array.
        m_Pools.Values.CopyTo(pools, 0);

        return pools;
    }

    public PrefabPool GetPool(GameObject prefab)    {
        string PrefabName = GetPrefabName(prefab);
        // 객체 체크
        if (m_Pools.ContainsKey(PrefabName))
            return m_Pools[PrefabName];
        else
            return null;
    }

    public bool RemovePrefabPool(GameObject prefab)    {
        string PrefabName = GetPrefabName(prefab);
        if (!m_Pools.ContainsKey(PrefabName))
            return false;

        GameObject poolRoot = m_Pools[PrefabName].gameObject;
        m_Pools.Remove(PrefabName);
        // Destroying the root also destroys the pooled instances still parented under it.
        Destroy(poolRoot);
        return true;
    }

    public GameObject GetPrefab(GameObject prefabObject)
    {
        return GetPrefab(prefabObject , Vector3.zero , Quaternion.identity);
    }

    public GameObject GetPrefab(GameObject prefabObject , Vector3 pos)
    {
        return GetPrefab(prefabObject , pos , Quaternion.identity);
    }    
    
    public GameObject GetPrefab(GameObject prefabObject , Vector3 pos , Quaternion rotation )
    {
        // Passing an instance handed out by a pool also works, because a name like "Hit(Clone).3"
        // keys to "Hit".
        PrefabPool pool = CreatPoolObj(prefabObject);
        GameObject PushObj = pool.GetObject(true);
        PushObj.gameObject.transform.position = pos;
        PushObj.gameObject.transform.rotation = rotation;
        return PushObj;
    }

    public GameObject GetPrefab(string resourcePath )
    {
        return GetPrefab(resourcePath , Vector3.zero , Quaternion.identity);
    }

    public GameObject GetPrefab(string resourcePath , Vector3 pos)
    {
        return GetPrefab(resourcePath , pos , Quaternion.identity);
    }    
    
    public GameObject GetPrefab(string resourcePath , Vector3 pos , Quaternion rotation )
    {
        PrefabPool pool = CreatPoolObj(resourcePath);
        GameObject PushObj = pool.GetObject(true);
        PushObj.gameObject.transform.position = pos;
        PushObj.gameObject.transform.rotation = rotation;
        return PushObj;
    }

    //캐쉬용 객체를 추가하고 리턴한다
    PrefabPool NewPool(GameObject prefab)    {
        // 풀을 담당할 객체 만들기
        GameObject poolRootObject = new GameObject();
        poolRootObject.transform.parent = cachedTransform;

        // The new GameObject is active, so AddComponent runs PrefabPool.Awake at once and its
        // lists exist before ObjectPrefab and Recache use them.
        PrefabPool pool = poolRootObject.AddComponent<PrefabPool>();
        pool.ObjectPrefab = prefab;
        pool.Recache(5);

        return pool;
    }

    //현재 _prefab 오브젝트에 포함하는 이름을 리턴, 풀링 이름으로 사용
    string GetPrefabName(GameObject p_prefab){
        if(p_prefab == null) { return null; }

        // Text from the last "(Clone)" on is cut, so "Hit(Clone)" keys to "Hit". A null prefab yields a
        // null key, which the dictionary lookups reject.
        int cloneIndex = p_prefab.name.LastIndexOf("(Clone)");
        if(cloneIndex < 0){
            return p_prefab.name;
        }else{
            return p_prefab.name.Substring( 0 , cloneIndex );
        }
    }
}
}
