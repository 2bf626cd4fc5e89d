/*
 * Keyboard input manager: named actions map to keys in inputdic, and each key maps to a multicast
 * action in inputdic2. Once StartListen hooks CheckAllButton into MonoMgr's per-frame update,
 * every held key fires its action each frame, and ChangeKeyCode rebinds a name while carrying its
 * listeners over to the new key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 输入管理器宏
/// 添加了两个字典，一个用于与策划配置规定字符串和按键，一个添加自定义的按键
/// </summary>
public class InputMgr : BaseMgr<InputMgr>
{
    //存储策划定义的字符串和按键的字典
    private Dictionary<string, KeyCode> inputdic = new Dictionary<string, KeyCode>();
    //存储按键和事件的动态字典
    private Dictionary<KeyCode, UnityAction> inputdic2 = new Dictionary<KeyCode, UnityAction>();

    //构造函数，里头初始化构造了不可变的键鼠按键存储入字典
    public InputMgr()
    {
        inputdic.Add("向左走", KeyCode.A);
        inputdic.Add("向右走", KeyCode.D);
        inputdic.Add("向前走", KeyCode.W);
        inputdic.Add("向后走", KeyCode.S);

        // Seeding each key with a null action lets the += in AddUpdateListener work, since null
        // plus a delegate gives that delegate; keys not seeded here are ignored by
        // AddUpdateListener.
        foreach (var item in inputdic)
        {
            inputdic2.Add(item.Value, null);
        }
    }
    //对单独按键绑定相应逻辑
    public void AddUpdateListener(KeyCode key, UnityAction func)
    {
        if (inputdic2.ContainsKey(key))
        {
            inputdic2[key] += func;
        }
    }
    //通过字符串对应按键（kongzhi)
    public void AddUpdateListener(string name, UnityAction func)
    {
        if (inputdic.ContainsKey(name))
        {
            inputdic2[inputdic[name]] += func;
        }
    }
    public void ChangeKeyCode(string name,KeyCode key)
    {
        // A key already used by any name is refused, e.g. moving "向前走" to KeyCode.A does nothing
        // while "向左走" holds A.
        if (inputdic.ContainsKey(name) && !(inputdic.ContainsValue(key)))
        {
            KeyCode oldkey = inputdic[name];
            inputdic[name] = key;
            //不直接修改是因为修改外部待检查的字典不安全
            //将新的键位修改绑定到动态字典上
            UnityAction temp = inputdic2[oldkey];
            inputdic2.Remove(oldkey);
            inputdic2.Add(key, temp);
        }
    }
    public void RemoveUpdateListener(KeyCode key,UnityAction func)
    {
        if (inputdic2.ContainsKey(key))
        {
            inputdic2[key] -= func;
        }
    }
    //开启输入检测,当mono管理器update时执行
    public void StartListen()
    {
        MonoBaseMgr<MonoMgr>.Instance().AddUpdateListener(CheckAllButton);
    }
    //检测所有按键
    void CheckAllButton()
    {
        foreach (var item in inputdic2)
        {
            if (Input.GetKey(item.Key))
            {
                item.Value?.Invoke();
            }
        }
    }
    public void StopListen()
    {
        MonoBaseMgr<MonoMgr>.Instance().RemoveUpdateListener(CheckAllButton);
    }
}
