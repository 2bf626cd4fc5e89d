/*
 * Panel manager: the constructor instantiates the Canvas and EventSystem prefabs, keeps both
 * across scene loads and records the four layer children. ShowPanel loads a panel prefab
 * asynchronously, parents it under the chosen layer, runs the callback and ShowMe, and records it
 * by name; HidePanel and GetPanel use that same name, and AddCustomEventListener attaches
 * EventTrigger entries to any control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// UI管理器模块
/// </summary>
public class UIMgr : BaseMgr<UIMgr>
{
    //管理着所有面板的容器
    private Dictionary<string, BasePanel> paneldic = new Dictionary<string, BasePanel>();
    //管理四个层级
    public RectTransform canvas;
    private Transform bot;
    private Transform mid;
    private Transform top;
    private Transform system;
    /// <summary>
    /// Runs on the first UIMgr.Instance() call, so the Canvas prefab must contain children named
    /// bot, mid, top and system; Find returns null for any that is absent.
    /// </summary>
    public UIMgr() 
    {
        //先实例化Canvas
        GameObject obj= ResMgr.Instance().Load<GameObject>("UI/Canvas");
        canvas = obj.transform as RectTransform;
        GameObject.DontDestroyOnLoad(obj);
        //记录四个层级
        bot = canvas.Find("bot");
        mid = canvas.Find("mid");
        top = canvas.Find("top");
        system = canvas.Find("system");
        //在实例化EventSystem
        obj = ResMgr.Instance().Load<GameObject>("UI/EventSystem");
        GameObject.DontDestroyOnLoad(obj);
    }
    //显示面板
    //三个参数，1.显示面板的名字
    //2.显示面板的父节点层级
    //3.加载出结果后初始化面板逻辑的委托函数UnityAction<BasePanel>，用泛型约束将参数转为T类型
    public void ShowPanel<T>(string path,E_Layer layer=E_Layer.bot,UnityAction<T> callback=null) where T : BasePanel
    {
        //字符串处理得到最后一个的名字
        string[] s = path.Split('/');
        // The key is the last path segment, e.g. "UI/Login/LoginPanel" gives "LoginPanel", which
        // is the name HidePanel and GetPanel expect.
        string name = s[s.Length - 1];
        //异步加载显示面板,最后根据三个参数来一一处理面板
        //用lambda表达式捎带异步加载函数的返回值GameObject
        ResMgr.Instance().LoadAsync<GameObject>(path, (obj) => {
            //捎带传入四个参数
            //先处理面板是否存在且是否显示
            //如果存在，直接执行callback
            if (paneldic.ContainsKey(name))
            {
                // The panel is already open, so the copy just loaded goes away.
                GameObject.Destroy(obj);
                callback?.Invoke(paneldic[name] as T);
            }
            else
            {
                //不存在，将该面板进行实例化操作
                //根据传入的层数参数来确定这个面板的父节点
                Transform father = bot;
                // Any layer without a case here, including bot, keeps the bot parent.
                switch (layer)
                {
                    case E_Layer.mid:
                        father = mid;
                        break;
                    case E_Layer.top:
                        father = top;
                        break;
                    case E_Layer.system:
                        father = system;
                        break;
                }
                //设置父节点并初始化
                obj.transform.SetParent(father);
                // Zero local position, unit scale and zero offsetMin and offsetMax make the panel
                // sit exactly on its anchors in the new parent. The callback below runs before
                // ShowMe and before the panel is recorded, so GetPanel inside the callback returns
                // null for this name.
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                //还原位置，因为实例化可能会破坏原本的画布设定状态，所以还原
                (obj.transform as RectTransform).offsetMax = Vector2.zero;
                (obj.transform as RectTransform).offsetMin = Vector2.zero;
                //获取脚本
                T panel = obj.transform.GetComponent<T>();
                //调用逻辑的委托
                callback?.Invoke(panel);
                //为了为面板中的控件添加声明周期函数，方便操作,在初始化面板后直接激活显示
                panel.ShowMe();
                //添加完各种层级属性后，监听到面板存在直接不存在的过程中把他记录下来方便下次直接判定显示
                paneldic.Add(name, panel);

            }
        })
        ;
        
    }
    //隐藏面板，传入需要隐藏的面板的名称
    public void HidePanel(string name)
    {
        if (paneldic.ContainsKey(name))
        {
            // HideMe runs before the GameObject is destroyed, so a panel can clean up while still
            // intact; Destroy takes effect at the end of the frame.
            paneldic[name].HideMe();
            GameObject.Destroy(paneldic[name].gameObject);
            paneldic.Remove(name);
        }
    }
    //获取一个面板
    public T GetPanel<T>(string name) where T:BasePanel
    {
        if(paneldic.ContainsKey(name))
            return paneldic[name] as T;
        return null;
    }
    //主要是方便面板上使用自定义的事件注册和自定义的事件触发
    public void AddCustomEventListener(UIBehaviour control, EventTriggerType type, UnityAction<BaseEventData> callback)
    {
        //因为自定义的点击事件的监听我们想通过eventtrigger的组件来实现注册，所以要添加eventtrigger的组件传入
        EventTrigger trigger = control.GetComponent<EventTrigger>();
        //如果原本没有这个EventTrigger的组件，会返回一个null，按数据类型返回的，接下来检测自身是否有这个组件
        if (trigger == null)
        {
            // Each call adds a new Entry, so registering the same callback twice for one event
            // type makes it fire twice.
            trigger = control.gameObject.AddComponent<EventTrigger>();
        }
        //监听这个事件，用类型参数判断监听的是什么事件比如说enter
        //所以最后获得是一个Entry
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        //给这个Entry的回调添加传入的委托函数
        entry.callback.AddListener(callback);
        //最后再把这个事件添加到他的触发列表里
        trigger.triggers.Add(entry);
    }
}
