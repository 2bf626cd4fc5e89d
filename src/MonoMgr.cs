/*
 * Gives non-MonoBehaviour code a per-frame hook: delegates added here run in registration order
 * from this component's Update, until removed.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonoMgr : MonoBaseMgr<MonoMgr>
{
    //把mono的所有声明周期函数提供给外部使用
    public UnityAction func;
    //自动帮助外部调用
    private void Update()
    {
        func?.Invoke();
    }
    public void AddUpdateListener(UnityAction func)
    {
        this.func += func;
    }
    public void RemoveUpdateListener(UnityAction func)
    {
        this.func -= func;
    }
}
