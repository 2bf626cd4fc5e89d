using UnityEngine;

/// <summary>
/// Scales the authored anchored position once on Awake by the width factor on both axes, so spacing
/// keeps its aspect ratio; for example (100, 50) with a factor of 1.2 becomes (120, 60).
/// </summary>
public class GamePoint : MonoBehaviour
{
    private Vector2 position;
    void Awake()
    {
        position = transform.GetComponent<RectTransform>().anchoredPosition;
        position.x = position.x * AppConfig.ScaleWidth;
        position.y = position.y * AppConfig.ScaleWidth;
        transform.GetComponent<RectTransform>().anchoredPosition = position;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
