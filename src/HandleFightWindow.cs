/*
 * Runs a 6×6 tap-to-clear tile board. It fetches level config from the server, builds a board that
 * contains at least one matching pair, and on each tap finds the connected same-type group (or a
 * bomb or lightning area), destroys it, drops the remaining tiles and spawns new ones from above.
 * itemArr[x, y] is the shared grid, with y = 0 at the bottom, kept in step with each CubeItem's
 * xIndex and yIndex, and destroyList carries the current group from FindDestroyItems to the drop
 * and refill steps. The isProcess flag blocks taps until the fall tweens end, or until a reshuffle
 * wave finishes when no pair is left.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class HandleFightWindow : BasePanel
{
    /// <summary>
    /// Distance in local UI units between neighbouring columns (xSpace) and rows (ySpace); tile (x,
    /// y) rests at (x * xSpace, y * ySpace).
    /// </summary>
    private float xSpace = 115;
    private float ySpace = 109;
    /// <summary>
    /// Board size. Several methods use the literal bounds 0..5 and the row 5, so these counts stay
    /// in step with them.
    /// </summary>
    private int xCount = 6;
    private int yCount = 6;
    /// <summary>
    /// Percent chances (0 to 100, tested by IsRateSuc) that a generated tile copies its left
    /// neighbour on the bottom row (bottomRate) or the tile below it elsewhere (otherRate);
    /// WaimaiConfig overwrites both from the matching dishesRule.
    /// </summary>
    private int bottomRate = 50;
    private int otherRate = 50;
    /// <summary>
    /// Overwritten from the server config by WaimaiConfig.
    /// </summary>
    public int surpriseRed = 12; // 神秘礼物
    /// <summary>
    /// Number of clearing taps between red-packet toasts; OnItemClicked compares currentClearRed
    /// with it, and WaimaiConfig overwrites it from the config.
    /// </summary>
    public int clearRed = 6;  // 消除红包
    /// <summary>
    /// Smallest group that counts as a clear: FindDestroyItems needs this many tiles and
    /// IsValidData looks for clearCount - 1 equal neighbours, so with 2 a single matching pair is
    /// enough.
    /// </summary>
    private int clearCount = 2;
    /// <summary>
    /// Duration of every fall tween; CallAniDoneAction releases the tap lock after the same time,
    /// and PlayWaveAni waits moveTime + 0.1 s so the falls end first.
    /// </summary>
    public float moveTime = 0.2f;
    /// <summary>
    /// Delay between columns in the reshuffle wave, so the columns flip one after another from left
    /// to right.
    /// </summary>
    public float waveSpace = 0.05f;
    /// <summary>
    /// One generator shared by board generation, refill icons, percent rolls and skill placement.
    /// </summary>
    private System.Random rd;
    private Transform cubeRootTrans;
    private Transform effectRootTrans;
    private Transform flyRootTrans;
    private PersonScript Person;
    /// <summary>
    /// Picked by WaimaiConfig for the current gameNum and handed to Person.Init when the board is
    /// built.
    /// </summary>
    private CustomerRule customerRule;
#pragma warning disable CS0414 // 字段“HandleFightWindow.currentSurpriseRed”已被赋值，但从未使用过它的值
    public int currentSurpriseRed;
#pragma warning restore CS0414 // 字段“HandleFightWindow.currentSurpriseRed”已被赋值，但从未使用过它的值
    /// <summary>
    /// Clearing taps since the last toast; reset to 0 on each new board and each time it reaches
    /// clearRed.
    /// </summary>
    public int currentClearRed;
    /// <summary>
    /// Tap lock: true while a clear's tweens or a reshuffle wave are running, so OnItemClicked
    /// ignores further taps.
    /// </summary>
    private bool isProcess = false;
    /// <summary>
    /// Tiles chosen by the last tap. FindDestroyItems fills it and also uses it as its visited set,
    /// and the later clear steps read it.
    /// </summary>
    private List<CubeItem> destroyList = new List<CubeItem>();
    /// <summary>
    /// Grid indexed [x, y] with y = 0 the bottom row; slots go null during a clear and are all
    /// refilled before OnItemClicked reads the whole grid again.
    /// </summary>
    private CubeItem[,] itemArr;
    /// <summary>
    /// Cycled through by clearClipIdx to choose which "s_" clear sound plays. It wraps after 9
    /// entries.
    /// </summary>
    private int[] clearClipArr = new int[9] { 0, 1, 2, 0, 1, 3, 0, 1, 4 };
    /// <summary>
    /// Set to the most recently started window.
    /// </summary>
    public static HandleFightWindow Ins;
    public Transform redPoint;
    /// <summary>
    /// Registers three handlers: a game report clears the board, a red-packet message opens a
    /// toast, and a level-pass reload fetches config and builds a fresh board.
    /// </summary>
    private void Start()
    {
        Ins = this;
        Init();
        Messenger.AddListener(MessageEventDef.GameReport.ToString(), GameReportAction);
        Messenger<int>.AddListener(MessageEventDef.RedPacketToast.ToString(), RedToastAction);
        Messenger.AddListener(MessageEventDef.PassLevelReload.ToString(), WaimaiConfig);
    }
    private void GameReportAction()
    {
        // Destroys every tile object before any new board is requested.
        NextLevel();
        // Pure mode opens no LevelRedToast, whose close loads the next level.
        if (MonoBaseMgr<GameManager>.Instance().isPure == true)
        {
            WaimaiConfig();
        }
    }

    /// <summary>
    /// 0:神秘礼物   1: 清消  2：清消正常
    /// </summary>
    /// <param name="idx"></param>
    private void RedToastAction(int idx)
    {
        // Toasts are never shown in pure mode.
        if (MonoBaseMgr<GameManager>.Instance().isPure == true)
        {
            return;
        }
        Debug.Log("RedToastAction = " + idx);
        // Any exception from the view lookups or the coroutine start is swallowed, so a failed
        // toast leaves the game running.
        try
        {
            // Each branch skips the toast while a LevelRedToast is open and sets GameRoot.redType
            // before the delayed ShowUI: 1 for idx 0, 2 for idx 1, 0 for idx 2.
            if (idx == 0)
            {
                if (!GameRoot.Instance.FindView(transform.parent, "LevelRedToast"))
                {
                    GameRoot.Instance.redType = 1;
                    StartCoroutine(ShowToast("RedToast"));
                }
            }
            else if (idx == 1)
            {
                // A LevelRedToast replaces any RedToast that is open.
                GameRoot.Instance.RemoveView(transform.parent, "RedToast");
                if (!GameRoot.Instance.FindView(transform.parent, "LevelRedToast"))
                {
                    GameRoot.Instance.redType = 2;
                    StartCoroutine(ShowToast("LevelRedToast"));
                }
            }
            else if (idx == 2)
            {
                if (!GameRoot.Instance.FindView(transform.parent, "LevelRedToast"))
                {
                    GameRoot.Instance.redType = 0;
                    StartCoroutine(ShowToast("RedToast"));
                }
            }
        }
        catch (System.Exception)
        {
        }

    }
    /// <summary>
    /// Opens the named view one second later.
    /// </summary>
    private IEnumerator ShowToast(string str)
    {
        yield return new WaitForSeconds(1);
        GameRoot.Instance.ShowUI(str);
    }


    public void NextLevel()
    {
        // Unity defers Destroy to the end of the frame, so childCount stays the same while this
        // loop walks the children by index.
        for (int i = 0; i < cubeRootTrans.childCount; i++)
        {
            Destroy(cubeRootTrans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Caches the scene parts, allocates the empty grid and the generator, then requests config;
    /// the board appears only after that request succeeds.
    /// </summary>
    public void Init()
    {
        GameRoot.Instance.PlayFightBG();
        cubeRootTrans = gameObject.transform.Find("ItemRoot/CubeRoot");
        effectRootTrans = gameObject.transform.Find("ItemRoot/EffectRoot");
        flyRootTrans = gameObject.transform.Find("FlyRoot");
        Person = gameObject.transform.Find("Person").GetComponent<PersonScript>();
        itemArr = new CubeItem[xCount, yCount];
        rd = new System.Random();
        WaimaiConfig();
    }

    /// <summary>
    /// Plays the level-start sound and fetches config with no parameters. On success it stores the
    /// model in GameManager, copies the toast counts, picks the rules for the current gameNum and
    /// builds the board; on failure it only shows the network error, so no board is built.
    /// </summary>
    private void WaimaiConfig()
    {
        GameRoot.Instance.PlayVoiceAudio(GameRoot.Instance.conf.levelBeginClip);
        Dictionary<string, object> dictData = new Dictionary<string, object>();
        MonoBaseMgr<NetworkTool>.Instance().GET<GameConfigModel>(HttpManager.URL_WAIMAI_CONFIG, dictData, (res, model) =>
        {
            surpriseRed = model.waimaiConfig.surpriseRed;
            clearRed = model.waimaiConfig.clearRed;

            MonoBaseMgr<GameManager>.Instance().SetGameConfigModel(model);
            // Takes the first dishesRule with num ≥ gameNum; if none matches, the previous rates
            // stay.
            foreach (var item in model.waimaiConfig.dishesRule)
            {
                if (model.gameNum <= item.num)
                {
                    bottomRate = item.bottom;
                    otherRate = item.other;
                    break;
                }
            }
            // Takes the first customerRule with num ≥ gameNum, and the else branch makes the last
            // rule the fallback. Example: rules with num 3 and 10 give the second rule for gameNum
            // 5 and also for gameNum 12.
            foreach (var item in model.waimaiConfig.customerRule)
            {
                if (model.gameNum <= item.num)
                {
                    customerRule = item;
                    break;
                }
                else
                {
                    customerRule = item;
                }
            }
            InitCubeData();
        }, error =>
        {
            Debug.Log("error = " + error);
            GameRoot.Instance.ShowNetWorkError(error);
        });
    }


    private void InitCubeData()
    {
        // Regenerates until IsValidData finds at least one matching neighbour pair, so the first
        // tap always has a move.
        int[,] indexArr = null;
        do
        {
            indexArr = GetRandomArr(xCount, yCount);
        } while (IsValidData(indexArr) != true);
        currentSurpriseRed = 0;
        currentClearRed = 0;
        // Person gets the chosen rule before two customers enter.
        Person.Init(customerRule);
        Person.EnterCustomer();
        Person.EnterCustomer();
        // The board background stays hidden until SetupFrame has started every row's drop.
        transform.Find("ItemRoot").GetComponent<Image>().enabled = false;
        for (int i = 0; i < xCount; i++)
        {
            for (int j = 0; j < yCount; j++)
            {
                GameObject blockItem = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.CubeItem);
                CubeItem cubeItem = blockItem.GetComponent<CubeItem>();
                cubeItem.xIndex = i;
                cubeItem.yIndex = j;
                cubeItem.SetIconData(indexArr[i, j]);
                cubeItem.name = "item_" + i + "_" + j;
                var rectTransform = cubeItem.GetComponent<RectTransform>();
                rectTransform.SetParent(cubeRootTrans);
                // Each tile starts in its own column but at Screen.height, above the board, and
                // SetupFrame tweens it down.
                rectTransform.localPosition = new Vector2(i * xSpace, Screen.height);
                // The closure captures this cubeItem, so each button reports its own tile.
                cubeItem.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnItemClicked(cubeItem);
                });
                itemArr[i, j] = cubeItem;
            }
        }
        StartCoroutine(SetupFrame());
    }
    /// <summary>
    /// After one second, drops the board one row at a time: pass i moves every tile with yIndex i
    /// (itemArr[j, i]) to height i * ySpace over 0.2 s, with 0.1 s between passes, so the rows
    /// settle from the bottom up.
    /// </summary>
    private IEnumerator SetupFrame()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < xCount; i++)
        {
            // 方块从左到右下落
            yield return new WaitForSeconds(0.1f);
            for (int j = 0; j < yCount; j++)
            {
                if (itemArr.Length > 0)
                {
                    itemArr[j, i].GetComponent<RectTransform>().DOLocalMoveY(i * ySpace, 0.2f);
                    // 开始掉落
                }
            }
        }
        // Runs once the last pass has started its tween, not when that tween ends.
        transform.Find("ItemRoot").GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Handles a tap. It locks input and finds the group, releasing the lock at once if the group
    /// is too small. Otherwise it counts the clear toward the toast, reports the group size to
    /// Person, removes the tiles, drops the rest, spawns refills, may turn a tile into a skill, and
    /// reshuffles when no pair is left.
    /// </summary>
    public void OnItemClicked(CubeItem clickItem)
    {
        if (isProcess == true) return;  // 动画执行中禁止交互
        isProcess = true;
        if (FindDestroyItems(clickItem) == true)
        {
            currentClearRed++;
            // Example with clearRed 6: the sixth clearing tap queues a toast and the counter
            // restarts at 0, whether or not a RedToast was already open.
            if (currentClearRed >= clearRed)
            {
                var isExist = false;
                // 不能让动画重叠
                for (int i = 0; i < transform.parent.childCount; i++)
                {
                    if (transform.parent.GetChild(i).name == "RedToast")
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    // The toast opens after 0.5 s, through ShowToast() and RedToastAction(2).
                    GameRoot.Instance.redType = 0;
                    StartCoroutine(ShowToast());
                }
                currentClearRed = 0;
            }
            // 有消除发生 方块开始移动
            // 告诉角色掉落了多少金币
            Person.AddDishMethod(clickItem, destroyList.Count);
            // 这列缺失几个方块
            int[] needCreateArr = new int[yCount];
            // 首先，置未null
            for (int i = 0; i < destroyList.Count; i++)
            {
                // Empties the grid slot and counts one missing tile for the column. Destroy takes
                // effect at the end of the frame, so the destroyList entries and clickItem stay
                // readable below.
                var item = destroyList[i];
                itemArr[item.xIndex, item.yIndex] = null;
                needCreateArr[item.xIndex]++;
                Destroy(item.gameObject);
            }
            // 其次是消除后的方块移动
            MoveRestCubeItem();
            // 再次是消除后新生成的方块移动，新方块随机大概率生成已存在的方块image
            CreateNewCubeItem(needCreateArr);
            // 随机生成特殊方块
            if (destroyList.Count >= 5)
            {
                // A group of five or more normal tiles (icons below 5) turns a random tile into a
                // skill, unless more than two skill tiles are already on the board.
                if (clickItem.iconIndex < 5)
                {
                    int specCount = 0;
                    foreach (var item in itemArr)
                    {
                        if (item.iconIndex > 4) specCount++;
                    }
                    if (specCount <= 2)
                    {
                        CreateRandomSkill();
                    }
                }
            }

            // 判断做出消除后，是否还能继续进行下一次消除，如果清空可消除项，则
            int[,] indexArr = new int[xCount, yCount];
            // Every slot has been refilled by now, so no item here is null.
            foreach (var item in itemArr)
            {
                indexArr[item.xIndex, item.yIndex] = item.iconIndex;
            }
            // 判断是否有可消除项
            if (IsValidData(indexArr) == false)
            {
                // The new icons are applied to the existing tiles through the wave animation; no
                // tiles are rebuilt.
                do
                {
                    indexArr = GetRandomArr(xCount, yCount);
                } while (IsValidData(indexArr) != true);
                StartCoroutine(PlayWaveAni(indexArr));
            }
        }
        else
        {
            // A lone tile: nothing changes and the lock is released.
            isProcess = false;
        }
    }

    /// <summary>
    /// Waits 0.5 s, then calls RedToastAction(2), which adds its own 1 s delay.
    /// </summary>
    private IEnumerator ShowToast()
    {
        yield return new WaitForSeconds(0.5f);
        RedToastAction(2);
    }

    /// <summary>
    /// Replaces the icon of a random tile with 5 or 6, since Next(5, 7) never returns 7.
    /// </summary>
    private void CreateRandomSkill()
    {
        var x = rd.Next(0, xCount);
        var y = rd.Next(0, yCount);
        var icon = rd.Next(5, 7);
        itemArr[x, y].SetIconData(icon);
    }


    /// <summary>
    /// Waits for the fall tweens and locks taps again, because CallAniDoneAction has released them
    /// by then. It then plays the flip animation column by column, waveSpace apart; each tile gets
    /// its new icon half-way through the first clip, and the tile at (5, 5), scheduled last,
    /// releases the lock.
    /// </summary>
    private IEnumerator PlayWaveAni(int[,] iconIndexArr)
    {
        yield return new WaitForSeconds(moveTime + 0.1f);
        // Taps stay locked until the last tile has its new icon.
        isProcess = true;
        GameRoot.Instance.PlayEffectAudio("wave");
        for (int x = 0; x < xCount; x++)
        {
            yield return new WaitForSeconds(waveSpace);
            for (int y = 0; y < yCount; y++)
            {
                CubeItem item = itemArr[x, y];
                Animator anim = item.GetComponent<Animator>();
                anim.Play("CubeItemAni");
                AnimationClip[] clipArr = anim.runtimeAnimatorController.animationClips;
                if (x == 5 && y == 5)
                {
                    StartCoroutine(DelayIconSet(item, iconIndexArr, clipArr[0].length / 2, true));
                }
                else
                {
                    StartCoroutine(DelayIconSet(item, iconIndexArr, clipArr[0].length / 2, false));
                }
            }
        }
    }
    /// <summary>
    /// After the delay, sets the tile's icon from the new array at the tile's current indices.
    /// </summary>
    private IEnumerator DelayIconSet(CubeItem item, int[,] iconIndexArr, float delay, bool isLast)
    {
        yield return new WaitForSeconds(delay);
        item.SetIconData(iconIndexArr[item.xIndex, item.yIndex]);
        if (isLast) isProcess = false;
    }


    /// <summary>
    /// createArr[x] holds how many tiles column x lost. MoveRestCubeItem has already packed each
    /// column downward, so the empty slots are the top rows, yIndex 5 - count + j for j = 1..count;
    /// with count 2 they are 4 and 5. Each new tile falls from (5 + j) * ySpace, just above the
    /// board.
    /// </summary>
    private void CreateNewCubeItem(int[] createArr)
    {
        // 只有发生消除，才会随机生成新的
        for (int i = 0; i < createArr.Length; i++)
        {
            int count = createArr[i];
            for (int j = 1; j <= count; j++)  // 1 2 3
            {
                GameObject blockItem = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.CubeItem);
                CubeItem cubeItem = blockItem.GetComponent<CubeItem>();
                var rectTransform = cubeItem.GetComponent<RectTransform>();
                cubeItem.xIndex = i;
                var index = 5 - count + j;
                cubeItem.yIndex = index;
                // With otherRate percent chance the tile copies the icon below it, unless that
                // icon is above 3 (a skill), in which case the random icon is used.
                var createOneIcon = RandomIcon();
                // 小概率生成与上一个个索引一致方块
                if (IsRateSuc(otherRate))
                {
                    // Only tiles with yIndex 2 or more look at the tile below; rows 0 and 1 take
                    // the random icon.
                    if (cubeItem.yIndex > 1)
                    {
                        var oldIconIndex = itemArr[cubeItem.xIndex, cubeItem.yIndex - 1].iconIndex;
                        if (oldIconIndex > 3)  // 特殊图片
                        {
                            oldIconIndex = createOneIcon;
                        }
                        cubeItem.SetIconData(oldIconIndex);
                    }
                    else
                    {
                        cubeItem.SetIconData(createOneIcon);
                    }
                }
                else
                {
                    //大概率生成与上一个索引不一致方块
                    int createTwoIcon;
                    // Otherwise it rerolls until the icon differs from the tile below; each roll
                    // has at least a 3 in 4 chance to end the loop.
                    while (true)
                    {
                        createTwoIcon = RandomIcon();
                        if (cubeItem.yIndex > 1)
                        {
                            if (createTwoIcon != itemArr[cubeItem.xIndex, cubeItem.yIndex - 1].iconIndex)
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    cubeItem.SetIconData(createTwoIcon);
                }

                cubeItem.name = "item_" + i + "_" + index;
                rectTransform.SetParent(cubeRootTrans);
                var startPos = new Vector3(i * xSpace, (5 + j) * ySpace, 0);
                var endPos = new Vector3(i * xSpace, index * ySpace, 0);
                cubeItem.MovePosInTime(moveTime, startPos, endPos);
                cubeItem.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnItemClicked(cubeItem);
                });
                // Stored here so the next j, one row higher, sees this tile as its lower
                // neighbour.
                itemArr[i, index] = cubeItem;
            }

        }
        // Releases the tap lock once the moveTime tweens finish.
        StartCoroutine(CallAniDoneAction());
    }

    private IEnumerator CallAniDoneAction()
    {
        yield return new WaitForSeconds(moveTime);
        isProcess = false;
    }

    /// <summary>
    /// 消除操作 不会消除补充出的方块，方块向下移动，及后续操作
    /// </summary>
    private void MoveRestCubeItem()
    {
        // 创建一个二维数组，维度和itemArr一样，记录当前列被消除了几个方块 用来向下移动
        int[,] indexArr = new int[xCount, yCount];
        // Each removed tile adds one unit of drop to every cell above it in the same column.
        // Example: removals at y = 1 and 3 give drops 0, 0, 1, 1, 2, 2 for y = 0..5, so the tile
        // at 2 lands on 1, the tile at 4 on 2 and the tile at 5 on 3.
        for (int i = 0; i < destroyList.Count; i++)
        {
            var item = destroyList[i];
            for (int j = 0; j < yCount; j++)
            {
                if (j > item.yIndex)
                {
                    indexArr[item.xIndex, j]++;
                }
            }
        }
        // 方块的移动
        for (int i = 0; i < xCount; i++)
        {
            // Rows are walked bottom up, so a tile's target slot is either a removed tile's null
            // or was already vacated by a tile moved earlier in this pass.
            for (int j = 0; j < yCount; j++)
            {
                var item = itemArr[i, j];
                if (item != null)
                {
                    // 如果被消除方块的上方有方块，这需要方块下落
                    if (indexArr[i, j] != 0)
                    {
                        var startPos = item.GetComponent<RectTransform>().localPosition;
                        var newY = startPos.y - indexArr[i, j] * ySpace;
                        var entPos = new Vector3(startPos.x, newY, 0);
                        item.MovePosInTime(moveTime, startPos, entPos);
                        //  根据移动的距离来设置新的yIndex
                        item.yIndex -= indexArr[i, j];
                        // 最后要清空上一个坐标的引用
                        itemArr[i, j] = null;
                        itemArr[item.xIndex, item.yIndex] = item;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 查找被干掉的物品，将其存储起来
    /// </summary>
    /// <param name="rootItem"></param>
    private bool FindDestroyItems(CubeItem rootItem)
    {
        // Starts the group with the tapped tile; destroyList doubles as the visited set that
        // IsSelected checks.
        destroyList.Clear();
        destroyList.Add(rootItem);
        // A skill tile (5 or 6) always counts as a clear, whatever surrounds it.
        if (rootItem.iconIndex == 5 || rootItem.iconIndex == 6)  // 特殊方块
        {
            SelectBySkill(rootItem);
            return true;
        }
        // Breadth-first flood fill: each round checks the up, down, left and right neighbours of
        // the tiles added in the previous round and adds the unvisited ones of the same type.
        var itemQueue = new List<CubeItem>();
        itemQueue.Add(rootItem);
        while (itemQueue.Count > 0)
        {
            var newItemQueue = new List<CubeItem>();
            //判断附近4个方块是否相同
            for (int i = 0; i < itemQueue.Count; i++)
            {
                var item = itemQueue[i];
                // yIndex ≤ 4 means a row above exists; the three checks below guard the bottom,
                // left and right edges the same way.
                if (item.yIndex <= 4)  // 非最顶部
                {
                    var nextItem = itemArr[item.xIndex, item.yIndex + 1];
                    if (item == null || nextItem == null) continue;
                    if (nextItem.IsSameType(item) && !IsSelected(nextItem))
                    {
                        destroyList.Add(nextItem);
                        newItemQueue.Add(nextItem);
                    }
                }
                if (item.yIndex >= 1) // 非最底部
                {
                    var nextItem = itemArr[item.xIndex, item.yIndex - 1];
                    if (item == null || nextItem == null) continue;
                    if (nextItem.IsSameType(item) && !IsSelected(nextItem))
                    {
                        destroyList.Add(nextItem);
                        newItemQueue.Add(nextItem);
                    }
                }
                if (item.xIndex >= 1) // 非最左边
                {
                    var nextItem = itemArr[item.xIndex - 1, item.yIndex];
                    if (item == null || nextItem == null) continue;
                    if (nextItem.IsSameType(item) && !IsSelected(nextItem))
                    {
                        destroyList.Add(nextItem);
                        newItemQueue.Add(nextItem);
                    }
                }
                if (item.xIndex <= 4) // 非最右方
                {
                    var nextItem = itemArr[item.xIndex + 1, item.yIndex];
                    if (item == null || nextItem == null) continue;
                    if (nextItem.IsSameType(item) && !IsSelected(nextItem))
                    {
                        destroyList.Add(nextItem);
                        newItemQueue.Add(nextItem);
                    }
                }
            }
            itemQueue = newItemQueue;
        }
        // With clearCount 2 any pair clears; a lone tile returns false and no effects are spawned.
        if (destroyList.Count >= clearCount)
        {
            for (int i = 0; i < destroyList.Count; i++)
            {
                Vector3 pos = destroyList[i].GetComponent<RectTransform>().localPosition;
                GameObject obj = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.Clean);
                obj.transform.SetParent(effectRootTrans);
                obj.GetComponent<RectTransform>().localPosition = pos;
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            if (clearClipIdx >= clearClipArr.Length)
            {
                clearClipIdx = 0;
            }
            // Plays one sound per clear, moving one step through clearClipArr each time.
            GameRoot.Instance.PlayEffectAudio("s_" + clearClipArr[clearClipIdx]);

            clearClipIdx++;
            return true;
        }
        else
        {
            // 消除数量不足
            return false;
        }

    }

    /// <summary>
    /// Position in clearClipArr for the next clear sound; it carries over from board to board.
    /// </summary>
    private int clearClipIdx = 0;

    /// <summary>
    /// Adds the area of a skill tile to destroyList, then rebuilds the list so it holds the skill
    /// tile once, followed only by normal tiles (icons below 5); other skill tiles in the area stay
    /// on the board.
    /// </summary>
    private void SelectBySkill(CubeItem item)
    {
        var x = item.xIndex;
        var y = item.yIndex;
        switch (item.iconIndex)
        {
            case 5:
                // 炸弹(3 * 3) 清除周围图标（5类除外）
                // 点击中心， 周围ABCD方向
                if (IsLegal(x, y + 1)) destroyList.Add(itemArr[x, y + 1]);
                // Bomb: the up to eight in-bounds cells around (x, y); a corner tile has only
                // three.
                if (IsLegal(x, y - 1)) destroyList.Add(itemArr[x, y - 1]);
                if (IsLegal(x - 1, y)) destroyList.Add(itemArr[x - 1, y]);
                if (IsLegal(x + 1, y)) destroyList.Add(itemArr[x + 1, y]);
                if (IsLegal(x - 1, y + 1)) destroyList.Add(itemArr[x - 1, y + 1]);
                if (IsLegal(x + 1, y + 1)) destroyList.Add(itemArr[x + 1, y + 1]);
                if (IsLegal(x - 1, y - 1)) destroyList.Add(itemArr[x - 1, y - 1]);
                if (IsLegal(x + 1, y - 1)) destroyList.Add(itemArr[x + 1, y - 1]);

                // destroyList[0] is the bomb itself with icon 5, so the filter drops it, and it is
                // added first here instead.
                var newDlist = new List<CubeItem>();
                newDlist.Add(item);
                for (int i = 0; i < destroyList.Count; i++)
                {
                    var subItem = destroyList[i];
                    if (subItem.iconIndex < 5)
                    {
                        newDlist.Add(subItem);
                    }
                }
                destroyList = newDlist;
                for (int i = 0; i < destroyList.Count; i++)
                {
                    Vector3 pos = destroyList[i].GetComponent<RectTransform>().localPosition;
                    GameObject obj = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.Bomb);
                    obj.transform.SetParent(effectRootTrans);
                    obj.GetComponent<RectTransform>().localPosition = pos;
                    obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                }
                GameRoot.Instance.PlayEffectAudio("爆炸");
                // Vibrates only when the shake setting is on.
                if (MonoBaseMgr<GameManager>.Instance().GetShakeSwitch() == true)
                {
                    Handheld.Vibrate();
                }
                break;
            // Lightning: the whole of column x and row y. The loop adds the five other cells of
            // each, ten in all, and the rebuild below adds the tile itself, making eleven before
            // the normal-only filter.
            case 6:
                // 闪电 (x,y)横排或竖排 清除（5类除外）
                for (int i = 0; i < 6; i++)
                {
                    if (i != y)
                    {
                        destroyList.Add(itemArr[x, i]);
                    }
                    if (i != x)
                    {
                        destroyList.Add(itemArr[i, y]);
                    }
                }
                var newDlist1 = new List<CubeItem>();
                newDlist1.Add(item);
                for (int i = 0; i < destroyList.Count; i++)
                {
                    var subItem = destroyList[i];
                    if (subItem.iconIndex < 5)
                    {
                        newDlist1.Add(subItem);
                    }
                }
                destroyList = newDlist1;
                // 横光和竖光 动态创建方块
                GameObject lightingHObj = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.LightingH);
                lightingHObj.transform.SetParent(effectRootTrans);
                // The horizontal beam sits at row y's height and the vertical beam at column x's
                // offset; 310 places each one along the other axis.
                lightingHObj.GetComponent<RectTransform>().localPosition = new Vector3(310, ySpace * y, 0);
                lightingHObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject lightingVObj = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.LightingV);
                lightingVObj.transform.SetParent(effectRootTrans);
                lightingVObj.GetComponent<RectTransform>().localPosition = new Vector3(xSpace * x, 310, 0);
                lightingVObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameRoot.Instance.PlayEffectAudio("闪电");
                if (MonoBaseMgr<GameManager>.Instance().GetShakeSwitch() == true)
                {
                    Handheld.Vibrate();
                }
                break;
        }
    }


    /// <summary>
    /// True only for cells within 0..5 on both axes.
    /// </summary>
    private bool IsLegal(int x, int y)
    {
        if (x < 0 || x > 5 || y < 0 || y > 5)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Linear scan of the current group, enough for a 36-tile board.
    /// </summary>
    private bool IsSelected(CubeItem item)
    {
        for (int i = 0; i < destroyList.Count; i++)
        {
            if (item.Equals(destroyList[i]))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 目标数据可用性  目标要求数据必含2个（或者以上）相邻的相同值，可用于进行消除
    /// </summary>
    /// <param name="indexArr"></param>
    /// <returns></returns>
    private bool IsValidData(int[,] indexArr)
    {
        for (int i = 0; i < xCount; i++)
        {
            for (int j = 0; j < yCount; j++)
            {
                // Counts the equal neighbours of each cell; with clearCount 2 one match is enough.
                // Example: icons 2 and 2 at (0, 0) and (0, 1) return true at (0, 0).
                var iconIndex = indexArr[i, j];
                var count = 0;
                if (j <= 4 && iconIndex == indexArr[i, j + 1]) count++;
                if (j >= 1 && iconIndex == indexArr[i, j - 1]) count++;
                if (i >= 1 && iconIndex == indexArr[i - 1, j]) count++;
                if (i <= 4 && iconIndex == indexArr[i + 1, j]) count++;
                if (count >= clearCount - 1)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 随机生成图片地址索引  默认 X = 6 横擦 Y = 6 竖向
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    private int[,] GetRandomArr(int width, int height)
    {
        // 注意 (x,y)坐标与数组第一个第二个元素相反，(y,x)
        int[,] arr = new int[width, height];
        // Cell (0, 0) is random. The rest of row 0 copies its left neighbour with bottomRate
        // percent chance or else takes a different icon, and every higher cell does the same with
        // the cell below it and otherRate. Example: with otherRate 50, each cell above the bottom
        // row matches the one below half the time.
        for (int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                if (w == 0 && h == 0)
                {
                    arr[w, h] = RandomIcon();
                }
                // 底层 左下两个方块  一定概率 两种
                else if (w > 0 && h == 0)
                {
                    if (IsRateSuc(bottomRate) == true)
                    {
                        arr[w, h] = arr[w - 1, h];
                    }
                    else
                    {
                        int oldData = arr[w - 1, h];
                        int newData;
                        do
                        {
                            newData = RandomIcon();
                        } while (newData == oldData);

                        arr[w, h] = newData;
                    }
                }
                else
                {
                    // 生成其他方块
                    if (IsRateSuc(otherRate) == true)
                    {
                        arr[w, h] = arr[w, h - 1];
                    }
                    else
                    {
                        int oldData = arr[w, h - 1];
                        int newData;
                        do
                        {
                            newData = RandomIcon();
                        } while (newData == oldData);

                        arr[w, h] = newData;
                    }
                }
            }
        }
        return arr;
    }





    private int RandomIcon()
    {
        // Normal icons are 0..3; icons 5 and 6 are skills, made only by CreateRandomSkill.
        return rd.Next(0, 4);
    }

    private bool IsRateSuc(int rate)
    {
        // Next(0, 100) yields 0..99, so rate 50 succeeds on 50 of the 100 values, rate 0 never and
        // rate 100 always.
        if (rd.Next(0, 100) < rate)
        {
            return true;
        }
        return false;
    }
}
