/*
 * Moves a UI star along a quadratic Bezier curve to a target over a set duration, then hides
 * itself and flashes a separate light image at the target. Show sets up the path, and Update
 * advances it in unscaled time, so the move runs even when Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class StarMove : MonoBehaviour
{
    private float duringTime;
    private float cacheTime;
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector3 centerPos;
    private bool isMoving;
    private Image lightStar;
    public void Show(Vector2 _endPos, float _duringTime, Sprite sprite, float scales)
    {
        // The light image is made once and then reused, so its sprite, size and scale come from
        // the first Show call.
        if (lightStar == null)
        {
            var obj = new GameObject("light");
            obj.SetActive(false);
            lightStar = obj.AddComponent<Image>();

            lightStar.sprite = sprite;
            lightStar.SetNativeSize();
            lightStar.gameObject.AddComponent<LightStarShow>();
            lightStar.transform.SetParent(transform.parent);
            lightStar.transform.localScale = Vector3.one * scales;
            lightStar.material = transform.GetComponent<Image>().material;
        }

        startPos = transform.position;
        endPos = _endPos;
        duringTime = _duringTime;
        var value = Vector2.Distance(startPos, endPos);
        // Control point offset sideways by a quarter of the distance and upward by the whole
        // distance; a start of (0, 0) and an end of (0, 100) give (25, 100).
        centerPos = startPos + new Vector2(value / 4, value);
        isMoving = true;
    }
    private void Update()
    {
        if (!isMoving)
        {
            return;
        }
        // Finishing hides this object, places the light at the target and enables it;
        // LightStarShow then hides the light again.
        if (cacheTime >= duringTime)
        {
            cacheTime = duringTime;
            isMoving = false;
            transform.gameObject.SetActive(false);
            cacheTime = 0f;
            lightStar.transform.position = endPos;
            lightStar.gameObject.SetActive(true);
        }
        cacheTime += Time.unscaledDeltaTime;
        var value = cacheTime / duringTime > 1 ? 1 : cacheTime / duringTime;
        transform.position = Bezier(startPos, centerPos, endPos, value);
    }

    /// <summary>
    /// Blends two linear interpolations, which equals (1-t)²·start + 2t(1-t)·p + t²·end.
    /// </summary>
    public static Vector3 Bezier(Vector3 startPos, Vector3 p, Vector3 endPos, float t)
    {

        Vector3 m = (1 - t) * startPos + t * p;
        Vector3 n = (1 - t) * p + t * endPos;
        return (1 - t) * m + n * t;
    }
}
