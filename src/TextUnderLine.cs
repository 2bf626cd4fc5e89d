/*
 * Underlines a Text by cloning it as a stretched child and filling the clone with underscores
 * about as wide as the original text. It runs once in Start, so later text changes are not
 * followed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class UnderlineProperty
{
    public Color _color;
    public Vector3 _position;
    public float _width;
    public float _height;
    public Vector2 _privot;
}

public class TextUnderLine : MonoBehaviour
{
    public Text targetText;

    // Start is called before the first frame update
    void Start()
    {
        CreatUnderLine();
    }

    private void CreatUnderLine()
    {
        if (targetText == null)
        {
            return;
        }
        // The clone copies the target's font and style, and the zeroed anchors and offsets make it
        // cover the target exactly.
        Text newText = Instantiate<Text>(targetText);
        newText.transform.SetParent(targetText.transform);
        RectTransform rect = newText.rectTransform;
        rect.anchoredPosition3D = Vector3.zero;
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.transform.localScale = Vector3.one;
        newText.text = "_";
        float oneWidth = newText.preferredWidth; //一个下划线的长度；
        // With text 120 wide and an underscore 10 wide, this adds 12 more underscores, 13 in all
        // counting the first.
        int num = Mathf.RoundToInt(targetText.preferredWidth / oneWidth);  //下划线的个数；
        for (int i = 0; i < num; i++)
        {
            newText.text += "_";
        }
    }

}
