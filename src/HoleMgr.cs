using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the guide's mask (Prefabs/Other/HoleMask: Image with the hole material, Button). Each
/// hole image's rectangle, in the mask's local space, goes to the mask's material as "_Holes"
/// (xMin, yMin, xMax, yMax), and "_HoleCount" says how many are used.
/// </summary>
public class HoleMgr : MonoBehaviour
{
    // Size of the shader's _Holes array.
    private const int MaxHoles = 4;
    private List<Image> holeImages = new List<Image>();

    public void SetHoles(List<Image> imgs)
    {
        holeImages = imgs;
    }

    public void RefreshHole()
    {
        Vector4[] holes = new Vector4[MaxHoles];
        Vector3[] corners = new Vector3[4];
        int count = 0;
        foreach (var img in holeImages)
        {
            if (count >= MaxHoles)
            {
                break;
            }
            // corners: 0 bottom left, 1 top left, 2 top right, 3 bottom right
            img.GetComponent<RectTransform>().GetWorldCorners(corners);
            Vector3 min = transform.InverseTransformPoint(corners[0]);
            Vector3 max = transform.InverseTransformPoint(corners[2]);
            holes[count] = new Vector4(min.x, min.y, max.x, max.y);
            count++;
        }
        Material mat = GetComponent<Image>().material;
        mat.SetVectorArray("_Holes", holes);
        mat.SetInt("_HoleCount", count);
        Debug.Log("RefreshHole count = " + count);
    }
}
