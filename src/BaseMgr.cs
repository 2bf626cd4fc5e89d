using UnityEngine;

/// <summary>
/// 非继承于monobehaviour的管理器基类
/// </summary>
public class BaseMgr<T>where T:new()//泛型类型约束
{
    #region 单例模式
    //使用泛型继承，将单例提取为通用模块
    private static T instance;
    //仅限于传入引用类型，对于值类型来说无用，因为值类型不能为null
    //当约束类型为值类型时，where 改为 T:struct
    //解决类型必须包含一个限定的构造函数的方法：where T:new()
    public static T Instance()
    {
        // The instance is created lazily on first call and is not guarded by a lock, so first
        // access should happen on one thread.
        if (instance == null)
            instance = new T();
        return instance;
    }
    #endregion
}
