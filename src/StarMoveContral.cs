/*
 * Launches the child StarMove objects as a staggered burst from one start point to one end point.
 * Show brings the group to the front, places it at the start and starts one coroutine per child.
 * Each child waits 0.1 s times its index, jumps to an offset of the start, and flies with its own
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 磁盘移动控制器
/// </summary>
public class StarMoveContral : MonoBehaviour
{
    /// <summary>
    /// Start offsets for the children, taken by index modulo 7.
    /// </summary>
    Vector2[] relativePos = new Vector2[] { Vector2.zero, 0.3f * Vector2.right, -0.3f * Vector2.right, Vector2.zero, Vector2.zero, 0.2f * Vector2.right, -0.2f * Vector2.right };
    /// <summary>
    /// Counted on the first Show only, so children added later are never launched.
    /// </summary>
    private int childrenCount = -1;
    private Vector2 startPos;
    private Vector2 endPos;
    public Sprite lightStar;
    public float duringTime;
    [HideInInspector] public Transform startTrans;
    [HideInInspector] public Transform endTrans;
    public void Show(Vector2 _startPos, Vector2 _endPos, float _duringTime)
    {
        transform.SetAsLastSibling();
        if (childrenCount == -1)
        {
            childrenCount = transform.childCount;
        }
        transform.position = _startPos;
        endPos = _endPos;
        duringTime = _duringTime;

        for (int i = 0; i < childrenCount; i++)
        {
            StartCoroutine(WaitTime(i));
        }
    }

    private void Update()
    {

    }
    private IEnumerator WaitTime(int cacheIndex)
    {
        // The trail is turned off before the wait and back on only after the child has been moved
        // and launched.
        transform.GetChild(cacheIndex).GetComponent<TrailRenderer>().enabled = false;
        yield return new WaitForSeconds(cacheIndex * 0.1f);
        transform.GetChild(cacheIndex).transform.position = transform.position + (Vector3)relativePos[cacheIndex % relativePos.Length];
        transform.GetChild(cacheIndex).gameObject.SetActive(true);
        // Scale grows with index from 0.3 toward 0.9; with 7 children, child 6 gets 6/7 · 0.6 +
        // 0.3 ≈ 0.81.
        var value = (float)cacheIndex / childrenCount * 0.6f + 0.3f;
        transform.GetChild(cacheIndex).GetComponent<StarMove>().Show(endPos, duringTime, lightStar, value);
        transform.GetChild(cacheIndex).GetComponent<TrailRenderer>().enabled = true;
    }
}
