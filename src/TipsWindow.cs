using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's toast: ShowTips shows the text for two seconds.
/// Children: "Text" (Text, inactive until a tip shows).
/// </summary>
public class TipsWindow : MonoBehaviour
{
    private Text tipsTxt;

    private void Awake()
    {
        tipsTxt = transform.Find("Text").GetComponent<Text>();
        tipsTxt.gameObject.SetActive(false);
    }

    public void ShowTips(string text)
    {
        Debug.Log("ShowTips = " + text);
        // A new tip replaces the one showing and gets its own two seconds.
        StopAllCoroutines();
        tipsTxt.text = text;
        tipsTxt.gameObject.SetActive(true);
        StartCoroutine(HideTips());
    }

    IEnumerator HideTips()
    {
        yield return new WaitForSeconds(2f);
        tipsTxt.gameObject.SetActive(false);
    }
}
