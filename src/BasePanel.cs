/*
 * Base component for UI panels: on Awake it gathers the Button, Text, Image, Toggle, Slider and
 * ScrollRect components on itself and its children into a dictionary keyed by GameObject name, so
 * subclasses can fetch a control by name and type through GetControl; ShowMe and HideMe are empty
 * hooks that UIMgr calls when it shows or hides a panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI面板基类
/// </summary>
public class BasePanel : MonoBehaviour
{
    //存储面板上所有控件的字典
    private Dictionary<string, List<UIBehaviour>> controlsdic = new Dictionary<string, List<UIBehaviour>>();
    protected void Awake()
    {
        //获取到所有控件进行存储
        GetAllControls<Button>();
        GetAllControls<Text>();
        GetAllControls<Image>();
        GetAllControls<Toggle>();
        GetAllControls<Slider>();
        GetAllControls<ScrollRect>();
    }

    private void GetAllControls<T>() where T : UIBehaviour
    {
        //得到自己和子对象上的控件
        T[] controls = GetComponentsInChildren<T>();
        //遍历 添加到字典
        for (int i = 0; i < controls.Length; i++)
        {
            // Several controls can share one object name, e.g. a Button and an Image both on
            // "StartBtn" end up in the same list, and GetControl picks the first one of the asked
            // type.
            if (controlsdic.ContainsKey(controls[i].gameObject.name))
            {
                controlsdic[controls[i].gameObject.name].Add(controls[i]);
            }
            else
            {
                controlsdic.Add(controls[i].gameObject.name, new List<UIBehaviour>() { controls[i] });
            }
        }
    }
    /// <summary>
    /// 获取指定控件声明
    /// </summary>
    protected T GetControl<T>(string name) where T : UIBehaviour
    {
        if (controlsdic.ContainsKey(name))
        {
            for (int i = 0; i < controlsdic[name].Count; i++)
            {
                if (controlsdic[name][i] is T)
                {
                    return controlsdic[name][i] as T;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 显示自己
    /// </summary>
    public virtual void ShowMe()
    {

    }
    /// <summary>
    /// 隐藏自己
    /// </summary>
    public virtual void HideMe()
    {

    }

}
