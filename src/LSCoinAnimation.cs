/*
 * Plays a flying-coin effect: a caller asks for a flight between two points, and a coroutine
 * spawns coins in waves near the source, moves and spins each coin toward the target every frame,
 * and destroys it on arrival. The static Play goes through the single registered instance, so this
 * component's Start must already have run. Until then, or after it is destroyed, nothing plays and
 * 0 is returned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LSCoinAnimation : MonoBehaviour {
    /// <summary>
    /// Prefabs indexed by the type argument of Play; PlayAnimation uses type 0.
    /// </summary>
    public GameObject[] mCoinPrefab;
    public AnimationCurve mMoveSpeedCurve;
    /// <summary>
    /// Seconds between spawn waves.
    /// </summary>
    public float mRate = 0.03f;
    /// <summary>
    /// World units per second, used only to derive the total flight time from the distance.
    /// </summary>
    public float mMoveSpeed = 10f;
    /// <summary>
    /// Number of spawn waves, not coins, that PlayAnimation asks for.
    /// </summary>
    public int moneyCount = 10;
    public float mRotateSpeed = 3f;
    /// <summary>
    /// Half-width of the random box around the source in which each coin starts.
    /// </summary>
    public float startRangeOffect = 1f;

    public static LSCoinAnimation Ins;

    private void Start() {
        Ins = this;
    }

    private void OnDestroy() {
        Ins = null;
    }

    public void PlayAnimation()
    {
        GameRoot.Instance.PlayUIAudio(GameRoot.Instance.conf.flyRedClip);
        // Flies type 0 coins from the world origin to the red point of the fight window.
        Play(0, new Vector3(0f, 0f, 0f), HandleFightWindow.Ins.redPoint.position,moneyCount);
    }

    private IEnumerator OnAnimation(float flyTime, int type, Vector3 startIn, Vector3 targetIn, int count)
    {
        Camera sceneCamera = Camera.main;
        Camera uiCamera = null;
        Vector3 start;
        if (null != uiCamera) {
            start = startIn;
            startIn = sceneCamera.ViewportToWorldPoint(uiCamera.WorldToViewportPoint(startIn));
        }
        else {
            start = startIn;
        }
        List<Coin> coins = new List<Coin>();
        var generateTime = 0f;
        var generateCount = 0f;
        // Progress per second: the whole flight takes flyTime.
        var moveSpeed = 1f / flyTime;
        while (true) {
            // 生成
            if (generateCount < count) {
                if (generateTime <= 0) {
                    // Wave sizes rise then fall, one more coin than mCount each time: with count
                    // 10 the half is 5, so waves 0 to 9 spawn 1,2,3,4,5,6,5,4,3,2 coins, 35 in
                    // total.
                    var mAverageCount = (int) (count / 2f);
                    var mCount = (int) (generateCount >= mAverageCount
                        ? mAverageCount - (generateCount - mAverageCount)
                        : generateCount);
                    for (int i = 0; i <= mCount; ++i) {
                        var c = new Coin();
                        c.mRotateSpeed = new Vector3(Mathf.Lerp(0f, 360f, Random.Range(0f, 1f)),
                            Mathf.Lerp(0f, 360f, Random.Range(0f, 1f)),
                            Mathf.Lerp(0f, 360f, Random.Range(0f, 1f))) * mRotateSpeed;

                        var go = Instantiate(mCoinPrefab[type], start, Random.rotationUniform);
                        go.SetActive(true);
                        go.transform.SetParent(transform);
                        go.transform.localScale = Vector3.one;
                        c.mTransform = go.transform;
                        // 计算开始位置
                        c.startIn = new Vector3(Random.Range(startIn.x - startRangeOffect, startIn.x + startRangeOffect),
                            Random.Range(startIn.y - startRangeOffect, startIn.y + startRangeOffect),
                            Random.Range(startIn.z - startRangeOffect, startIn.z + startRangeOffect));
                        c.targetIn = targetIn;
                        coins.Add(c);
                    }

                    // The next wave waits mRate seconds, counted down by the else branch.
                    generateTime = mRate;
                    generateCount++;
                }
                else {
                    generateTime -= Time.deltaTime;
                }
            }

            // 移动
            if (null != uiCamera) {
                start = uiCamera.ViewportToWorldPoint(sceneCamera.WorldToViewportPoint(startIn));
            }

            // Walks backward so RemoveAt does not shift coins still to be visited.
            for (int i = coins.Count - 1; i >= 0; --i) {
                var c = coins[i];
                c.mTransform.position = Vector3.Lerp(c.startIn, c.targetIn, coins[i].mMoveProgress);
                c.mTransform.Rotate(c.mRotateSpeed.x * Time.deltaTime, c.mRotateSpeed.y * Time.deltaTime,
                    c.mRotateSpeed.z * Time.deltaTime);
                // Progress grows by the curve's value at the current progress times 1/flyTime per
                // second; the 0.1 floor keeps coins moving where the curve drops to zero or below.
                c.mMoveProgress += Mathf.Max(mMoveSpeedCurve.Evaluate(c.mMoveProgress), 0.1f) * moveSpeed * Time.deltaTime;
                if (c.mMoveProgress >= 1f) {
                    coins.RemoveAt(i);
                    Destroy(c.mTransform.gameObject);
                }
            }

            // Ends only after every wave has spawned and every coin has arrived; otherwise waits
            // one frame.
            if (generateCount >= count && coins.Count == 0)
                break;
            yield return null;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public float BeginAnimation(int type, Vector3 source, Vector3 target,int count)
    {
        // Example: a distance of 20 at mMoveSpeed 10 gives a 2 second flight, which is also
        // returned to the caller.
        var mTime = (target - source).magnitude / mMoveSpeed;
        // The wave count is clamped to 1..20.
        StartCoroutine(OnAnimation(mTime, type, source, target, Mathf.Clamp(count, 1, 20)));

        return mTime;
    }

    public static float Play(int type, Vector3 source, Vector3 target,int count)
    {
        if (null != Ins) {
            return Ins.BeginAnimation(type, source, target,count);
        }

        return 0f;
    }

    private class Coin
    {
        // 移动的进度
        public float mMoveProgress;
        // GameObject 引用
        public Transform mTransform;
        /// <summary>
        /// Degrees per second on each axis, each drawn from 0 to 360 and scaled by mRotateSpeed.
        /// </summary>
        public Vector3 mRotateSpeed;
        // 开始位置,移动目标
        public Vector3 startIn, targetIn;
    }
}
