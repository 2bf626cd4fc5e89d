using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One board tile (GameConf.CubeItem prefab: Image, Button, Animator on the root). iconIndex 0-3
/// are the dishes of the current set (GameManager.caipinIdx), 5 the bomb, 6 the lightning.
/// </summary>
public class CubeItem : MonoBehaviour
{
    [HideInInspector]
    public int xIndex;
    [HideInInspector]
    public int yIndex;
    [HideInInspector]
    public int iconIndex;

    public void SetIconData(int icon)
    {
        iconIndex = icon;
        string spriteName;
        if (icon == 5)
        {
            spriteName = "cube_bomb";
        }
        else if (icon == 6)
        {
            spriteName = "cube_lighting";
        }
        else
        {
            // Same sprite as the customer's order in RubyScript.
            spriteName = "cube_" + (icon + MonoBaseMgr<GameManager>.Instance().caipinIdx).ToString();
        }
        GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cubes/" + spriteName);
    }

    public bool IsSameType(CubeItem other)
    {
        return iconIndex == other.iconIndex;
    }

    /// <summary>
    /// Moves the tile's localPosition from one board cell to another in time seconds.
    /// </summary>
    public void MovePosInTime(float time, Vector3 from, Vector3 to)
    {
        transform.localPosition = from;
        transform.DOLocalMove(to, time);
    }
}
