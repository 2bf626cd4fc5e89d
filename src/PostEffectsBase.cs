/*
 * Base for camera image effects: Check sets effect_enable only when the platform supports image
 * effects and material uses exactly the assigned shader, and subclasses read that flag when
 * rendering.
 */
using UnityEngine;

//这个特性是编辑器模式下也会生效
[ExecuteInEditMode]
//当脚本被挂到哪个上面时，默认把哪个挂上去
[RequireComponent(typeof(Camera))]
public class PostEffectsBase : MonoBehaviour
{
    //定义shader
    public Shader shader;
    //使用shader生成material
    public Material material;
    /// <summary>
    /// False until Check runs in Start.
    /// </summary>
    protected bool effect_enable;

    //检查是否支持shader
    protected void Check()
    {
        //不支持屏幕特效
        if (SystemInfo.supportsImageEffects == false)
        {
            effect_enable = false;
            return;
        }
        //检查我们的代码是否与Shader匹配
        //我们有Shader并且Shader支持，我们有material而且不与此脚本匹配
        if (!(shader && shader.isSupported && material && material.shader == shader))
        {
            effect_enable = false;
            return;
        }
        effect_enable = true;

    }
    void Start()
    {
        Check();
    }

    void Update()
    {

    }
}
