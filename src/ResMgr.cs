/*
 * Resources loader: Load and LoadAsync fetch an asset by Resources path and, when the asset is a
 * GameObject, return a new instance of it instead of the prefab; other assets come back as loaded.
 * The async form runs InsideLoadresAsync as a coroutine on MonoMgr and hands the result to the
 * callback once the request finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 资源同步异步加载管理器
/// </summary>
public class ResMgr : BaseMgr<ResMgr>
{
    //同步加载，委托函数中使用泛型就能直接实例化了
    public T Load<T>(string respath) where T:Object
    {
        T res = Resources.Load<T>(respath);
        if (res is GameObject)
            return Object.Instantiate(res);//直接动态创建不需要再塞进池子
        //非GameObject资源不实例化 
        else
        {
            return res;
        }
    }
    //异步加载
    public void LoadAsync<T>(string respath, UnityAction<T> callback=null) where T : Object
    {
        //协程要想使用必须使用继承与MonoBehaviour的类
        MonoBaseMgr<MonoMgr>.Instance().StartCoroutine(InsideLoadresAsync<T>(respath, callback));
    }
    //协同异步加载资源
    public IEnumerator InsideLoadresAsync<T>(string respath, UnityAction<T> callback=null) where T : Object
    {
        ResourceRequest rq = Resources.LoadAsync<T>(respath);
        yield return rq;
        //当生成玩资源后，资源会被包裹到requst.asset
        //判断是否需要实例化
        if (rq.asset is GameObject) 
            callback?.Invoke(Object.Instantiate(rq.asset) as T);
        else
            callback?.Invoke(rq.asset as T);
    }
}
