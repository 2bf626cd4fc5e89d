using UnityEngine;

public class ScreenRot : MonoBehaviour
{
    public Material mtl;
    /// <summary>
    /// 给定一个渲染图片
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dest"></param>
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, mtl);
    }
}
