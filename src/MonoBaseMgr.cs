/*
 * Singleton base for MonoBehaviour managers: the first Instance call builds a GameObject named
 * after the type plus "ST", e.g. "MonoMgrST", adds T to it and keeps it across scene loads.
 */
using UnityEngine;

/// <summary> 
/// 继承于monobehaviour的管理器基类模块
/// </summary>
//继承自Mono的管理器
//通用单例模式
public class MonoBaseMgr<T> : MonoBehaviour where T:MonoBehaviour
{
    //同单例模式
    private static T instance;
    public static T Instance()
    {
        if (instance == null)
        {   //动态的构造一个游戏物体
            GameObject obj = new GameObject(typeof(T).ToString() + "ST");
            //让他动态挂载一个组件
            instance = obj.AddComponent<T>();
            //切换场景时不会移除
            DontDestroyOnLoad(obj);
        }
        return instance;
    }
}
