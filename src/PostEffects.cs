/*
 * Camera post effect that runs material over the frame times times, ping-ponging between two
 * temporary textures, or copies the frame straight through when Check marked the effect unusable.
 */
using UnityEngine;

public class PostEffects : PostEffectsBase
{
    [Range(0, 16)]
    public int times = 1;

    void Start()
    {
        Check();
    }

    void Update()
    {

    }

    void OnRenderImage(RenderTexture src, RenderTexture des)
    {
        if (effect_enable)
        {
            //声明两张RenderTexture
            RenderTexture buff = new RenderTexture(src.width, src.height, src.depth);
            // New textures are made each frame, so they are destroyed below once used.
            RenderTexture buff2 = new RenderTexture(src.width, src.height, src.depth);
            //将目标储存到RenderTexture中
            Graphics.Blit(src, buff);
            //for配合Graphics.Blit的参数2和
            //两张RenderTexture交互使用
            for (int i = 0; i < times; i++)
            {
                // Each pass reads buff, writes the shaded result to buff2 and copies it back, so
                // times = 0 is a plain copy and times = 3 shades three times.
                Graphics.Blit(buff, buff2, material);
                Graphics.Blit(buff2, buff);
            }
            //最后将RenderTexture传入目标
            Graphics.Blit(buff, des);
            //释放内存
            buff.Release();
            buff2.Release();
            Destroy(buff);
            Destroy(buff2);
        }
        else
        {
            Graphics.Blit(src, des);
        }
    }
}
