/*
 * Gives a GameObject a public method that destroys that object.
 */
using UnityEngine;
/// <summary>
/// 自动销毁
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
