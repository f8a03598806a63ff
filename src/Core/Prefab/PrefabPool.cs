/*
 * Keeps reusable instances of one prefab under this GameObject. Every instance is listed in
 * m_CacheObjectList, and the idle ones wait in m_InactiveCacheObjectList. GetObject dequeues an
 * idle instance, growing the pool by one when none is idle, and ReturnObject deactivates a listed
 * instance and queues it again. Recache grows or shrinks the list to a target count: growth
 * instantiates children, shrinking destroys only idle ones, and then every name is renumbered by
 * list position. Awake must run before any call, since it creates both collections, and
 * ObjectPrefab must be set before the first growth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Base;

namespace Core.Prefab{

public class PrefabPool : CachedMonoBehaviour
{
    GameObject m_GameObject;    // 객체
    List<GameObject> m_CacheObjectList;     // 인스턴스의 전체 목록
    Queue<GameObject> m_InactiveCacheObjectList;        // 비활성 인스턴스의 목록

    public GameObject ObjectPrefab
    {
        get
        {
            return m_GameObject;
        }

        set
        {
            m_GameObject = value;
            // Renames the pool root to the prefab's name plus " - Pool", so a prefab named Hit
            // gives "Hit - Pool".
            gameObject.name = m_GameObject.name + " - Pool";
        }
    }

    public int CachedCount
    {
        get
        {
            return m_CacheObjectList.Count;
        }
    }

    public int InactiveCount
    {
        get
        {
            return m_InactiveCacheObjectList.Count;
        }
    }


    //껍데기
    void Awake()
    {
        m_CacheObjectList = new List<GameObject>();
        m_InactiveCacheObjectList = new Queue<GameObject>();
    }

    //내부에서 사용하는 객체 하나를 요청한다
    public GameObject GetObject( bool SetActive = true){
        //사용가능한 객체가 없으면 새로만든다.
        if (InactiveCount == 0)
        {
            // Example: with 5 cached and 0 idle, this calls Recache(6), which instantiates one
            // more and queues it, so the Dequeue below never runs on an empty queue.
            Recache(CachedCount + 1);
        }

        GameObject returnObj = m_InactiveCacheObjectList.Dequeue();

        // A particle system is stopped before activation and played again through a callback
        // passed to YieldFunction.WaitYieldFunction with 0.1, started as a coroutine on this pool.
        if(returnObj.particleSystem != null){
            returnObj.particleSystem.Stop();
            returnObj.SetActive( SetActive );
            StartCoroutine(YieldFunction.WaitYieldFunction(0.1f,() =>{
                returnObj.particleSystem.Play();
            }));
        }else{ 
            returnObj.SetActive( SetActive );
        }

        return returnObj;
    }

    //내부에서 사용하던 객체를 돌려받을때
    public void ReturnObject(GameObject poolObject){
        if (m_CacheObjectList.Contains(poolObject)){ //내꺼임
            // An instance that is already queued is ignored, so a double return cannot put it in
            // the queue twice.
            if (!m_InactiveCacheObjectList.Contains(poolObject)){
                m_InactiveCacheObjectList.Enqueue(poolObject);
                poolObject.SetActive(false);
            }else{
                //ERROR
            }
        }else{
            Debug.LogWarning("Not Registed GameObject:" + poolObject.name);
            return;
        }
    }

    //개체의 크기를 조정
    public void Recache(int poolSize)
    {
        int currentSize = CachedCount;
        int difference = ( poolSize - currentSize );
        bool needsToAdd =  ( difference > 0 );

        // Example: with 5 cached and 2 idle, Recache(1) gives a difference of -4, so
        // PoolRemoveObjects(4) destroys min(4, 2) = 2 and 3 remain. A target equal to the current
        // count removes nothing.
        difference = Mathf.Abs(difference) ;

        if(needsToAdd)
        {   //Pool 객체가 부족할 경우(새로 만들어야함
            PoolCreatObjects( difference );
        }
        else
        {   
            //Pool 객체가 남을 경우 (제거해야함)
            PoolRemoveObjects( difference );
        }

        //변경된 모든 객체 이름을 새로 바꿀것
        AllRenameObjects();
    }

    private void AllRenameObjects(){
        for( int i = 0 ; i < m_CacheObjectList.Count ; ++i)
        {
            Transform objTransform = m_CacheObjectList[i].transform;
            RenameObject( objTransform.gameObject , i);
        }
    }

    private void PoolCreatObjects(int addCount)
    {
        for(int i = 0 ; i < addCount ; ++i)
        {
            GameObject obj = (GameObject)Instantiate( m_GameObject );
            obj.SetActive(false);
            obj.transform.parent =  cachedTransform;
            RenameObject( obj , m_CacheObjectList.Count); //이름을 붙여준다

            // Add must come before ReturnObject, which only queues instances already in
            // m_CacheObjectList.
            m_CacheObjectList.Add(obj);
            ReturnObject(obj);  //Pool에 객체 추가
        }
    }

    private void PoolRemoveObjects(int RemCount) //폴 객체 제거
    {
        int InactiveNum = InactiveCount ;

        // Only idle instances are destroyed, so active ones survive any shrink.
        for(int i = 0 , LoopNum = Mathf.Min(RemCount,InactiveNum) ; i < LoopNum ; i++)
        {
            GameObject obj = m_InactiveCacheObjectList.Dequeue();
            m_CacheObjectList.Remove(obj);
            Destroy(obj);
        }
    }

    //객체들에 이름 붙여주는 함수
    private void RenameObject(GameObject renObj , int Index){
        // Text before the first '.' is kept when that dot is past index 0, so "Hit(Clone).4"
        // becomes "Hit(Clone).2" for index 2; other names just get ".2" appended.
        int dotIndex = renObj.name.IndexOf('.');
        if(dotIndex > 0){
            string BaseName = renObj.name.Substring( 0 , dotIndex );
            renObj.name = BaseName + "." + Index;
        }else{
            renObj.name = renObj.name + "." + Index;
        }

    }
}

}
