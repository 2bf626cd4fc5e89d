/*
 * Object pool keyed by name: GetObj reuses a stored object when that name's bucket has one and
 * otherwise instantiates the prefab at Resources path "Prefabs/" plus the name, and PushObj parks
 * objects in per-name buckets under a shared "Pool" root, creating both on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 对象池管理器
/// </summary>
public class PoolMgr : BaseMgr<PoolMgr>
{
    //声明了一个字典给对象池数据类使用
    private Dictionary<string, PoolData> Pooldic = new Dictionary<string, PoolData>();
    //记录抽屉的父物体，方便隐藏
    private GameObject Poolobj;
    //根据名字取抽屉
    public GameObject GetObj(string name)
    {
        //外部创建的物体
        GameObject obj = null;
        //把对象移除
        if (Pooldic.ContainsKey(name) && Pooldic[name].DataList.Count>0)
        {
            obj = Pooldic[name].GetObj(name);
        }
        else
        {
            obj = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + name));
        }
        //让对象显示
        obj.SetActive(true);
        //解决名字问题
        obj.transform.parent = null;
        // Resetting the name drops the "(Clone)" suffix that Instantiate adds, e.g.
        // "Bullet(Clone)" becomes "Bullet".
        obj.name = name;
        return obj;
    }
    //存储数据,要区分UI和FX也就是gameobject和monobehaviour
    //放进对象池
    public void PushObj(string name,GameObject obj)
    {
        //如果是第一次将对象脱离父子节点存入缓存池，先创建一个根对象
        if (Poolobj == null)
        {
            Poolobj = new GameObject("Pool");
        }
        //可以创建二级抽屉
        if (!Pooldic.ContainsKey(name))
        {
            //创建抽屉
            Pooldic.Add(name, new PoolData(name, obj, Poolobj));
        }
        //如果有这个池子，将对象放进去
        Pooldic[name].PushObj(obj);
    }
    //对象池的清空，切换场景一般会使用，清空对象池，其他需求自己加清空数据
    public void Clear()
    {
        Pooldic.Clear();
        Poolobj = null;
    }

}
