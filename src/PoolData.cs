/*
 * One pool bucket: a named GameObject under the pool root acts as the parent for stored objects,
 * PushObj deactivates an object and appends it, and GetObj hands back the oldest stored one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 对象池数据模块
/// </summary>
public class PoolData
{
    //缓存池父级游戏物体
    public GameObject fatherObj;
    //缓存池中对象的容器
    public List<GameObject> DataList = new List<GameObject>();

    public PoolData(string name,GameObject obj,GameObject poolobj)
    {
        //保存生成的父对象

        fatherObj = new GameObject(name);
        //设置对象的父对象
        fatherObj.transform.SetParent(poolobj.transform);
        //第一个object由PushObj放进去
        DataList = new List<GameObject>();
    }

    //从缓存池中取出对象
    public GameObject GetObj(string name)
    {
        // Throws on an empty list; PoolMgr checks the count before calling.
        GameObject tempobj = DataList[0];
        DataList.RemoveAt(0);
        return tempobj;
    }
    //把对象放进缓存池中
    public void PushObj(GameObject obj)
    {
        //放进对象后失活对象
        obj.transform.SetParent(fatherObj.transform);//无论是否取消激活都要完成隐藏动作
        obj.SetActive(false);
        DataList.Add(obj);
    }
}
