/*
 * Loads scenes by build index, either directly with LoadScene or through a coroutine on MonoMgr
 * that broadcasts load progress each frame and runs the callback once loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景管理器
/// </summary>
public class ScenesMgr : BaseMgr<ScenesMgr>
{
    //同步加载场景
    public void LoadScene(int num,UnityAction callback = null)
    {
        SceneManager.LoadScene(num);
        callback?.Invoke();
    }
    //异步加载场景
    //协程只能用在继承于mono的脚本上
    public void LoadSceneAsync(int num ,UnityAction callback = null)
    {
        //还没有过关闭场景,所以要异步过渡
        MonoBaseMgr<MonoMgr>.Instance().StartCoroutine(InsideLoadSceneAsync(num, callback));
    }
    public IEnumerator InsideLoadSceneAsync(int num ,UnityAction callback = null)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(num);
        // Listeners must register "进度条更新" with a float parameter, because EventTrigger<float>
        // casts the stored wrapper to Events<float>.
        while (!ao.isDone)
        {
            //将进度条进度通过事件中心传出去,
            //结束条件 只要场景没有 加载完 必须处于 进度条状态
            //ao.progress 进度0-1
            EventCenter.Instance().EventTrigger<float>("进度条更新", ao.progress);
            yield return 0;
        }
        callback?.Invoke();
    }
}
