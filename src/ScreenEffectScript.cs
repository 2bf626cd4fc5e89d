/*
 * Single-pass camera effect: each rendered frame goes through material once when Check enabled the
 * effect, and is otherwise copied to the destination unchanged.
 */
using UnityEngine;
public class ScreenEffectScript : PostEffectsBase
{
    void Start()
    {
        Check();
    }
    void Update()
    {
        
    }
    /// <summary>
    /// 屏幕后处理函数
    /// src画面的一帧，des源画面需要渲染的地方，屏幕
    /// 所有游戏物体渲染完毕后的一帧的含义
    /// OnRenderImage只有在单个脚本上才可以用
    /// </summary>
    void OnRenderImage(RenderTexture src ,RenderTexture des)
    {
        if (effect_enable)
        {
            Graphics.Blit(src, des, material);
        }
        else
        {
            Graphics.Blit(src, des);
        }
    }
   
}
