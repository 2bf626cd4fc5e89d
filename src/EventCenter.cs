/*
 * Named event hub: listeners register a delegate under a string name through AddUpdateListener,
 * EventTrigger invokes every delegate stored under that name, and RemoveUpdateListener takes one
 * back out. Each name holds one IEvent wrapper, either Events<T> for one-argument delegates or
 * Events for parameterless ones, and callers must always use a name with the same form and the
 * same T, because every access casts the stored wrapper to the expected type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 事件中心模块
/// </summary>

//使用观察者模式，现在这里定义通知接口
//使用这个接口可以用来存储发送不同参数类型的通知
public interface IEvent
{

}
public class Events<T> : IEvent
{
    public UnityAction<T> func;

    public Events(UnityAction<T> func)
    {
        this.func += func;
    }
}

public class Events : IEvent
{
    public UnityAction func;

    public Events(UnityAction func)
    {
        this.func += func;
    }
}
//继承非继承于monobehaviour的管理器基类
public class EventCenter : BaseMgr<EventCenter>
{
    //key——字符串用来表名接受通知者关注的事件是什么，方便寻找，就像广播台都用频率来当key
    //value——内部调用的委托函数
    private Dictionary<string, IEvent> eventdic = new Dictionary<string, IEvent>();
    //添加事件的监听
    public void AddUpdateListener<T>(string name, UnityAction<T> func)
    {
        // The first listener for a name creates its wrapper; later ones are chained onto the
        // existing delegate, so adding the same method twice makes it run twice per trigger.
        if (!eventdic.ContainsKey(name))
        {
            eventdic.Add(name, new Events<T>(func));
        }
        else
        {
            (eventdic[name] as Events<T>).func += func;
        }     
    }
    public void AddUpdateListener(string name,UnityAction func)
    {
        if (!eventdic.ContainsKey(name))
        {
            eventdic.Add(name, new Events(func));
        }
        else
        {
            (eventdic[name] as Events).func += func;
        }
    }
    //事件触发
    public void EventTrigger<T>(string name,T obj)
    {
        // Triggering a name nobody registered does nothing.
        if (!eventdic.ContainsKey(name))
        {
            return;
        }
        //利用as把函数找出来,再对他判断,? 这里和 is 方法一样，?：先判断是不是null，再判断是否存在
        (eventdic[name] as Events<T>).func?.Invoke(obj);
    }
    public void EventTrigger(string name)
    {
        if (!eventdic.ContainsKey(name))
        {
            return;
        }
        (eventdic[name] as Events).func?.Invoke();
    }
    //移除事件的监听
    public void RemoveUpdateListener<T>(string name,UnityAction<T> func)
    {
        if (!eventdic.ContainsKey(name))
        {
            return;
        }
        (eventdic[name] as Events<T>).func -= func;
    }
    public void RemoveUpdateListener(string name, UnityAction func)
    {
        if (!eventdic.ContainsKey(name))
        {
            return;
        }
        (eventdic[name] as Events).func -= func;
    }
    //事件中心的清空，一般切换场景的时候调用，因为每个场景的事件都是不一样的
    public void Clear()
    {
        eventdic.Clear();
    }
}
