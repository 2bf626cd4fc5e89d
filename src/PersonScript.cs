/*
 * Runs the customer side of a level. Init clears existing customers, resets two seat flags and
 * four dish flags, and rolls the customer total from a CustomerRule. EnterCustomer spawns a Spine
 * prefab that walks to a free seat with a dish index. AddDishMethod flies matching dishes to a
 * waiting customer. ExitCustomer frees the seat and either admits the next customer or starts the
 * next-level flow after the last one. Init must run with a non-null rule before EnterCustomer,
 * which uses rd and rule.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken instance is the one other code reaches.
    /// </summary>
    public static PersonScript Instance;

    private System.Random rd;
    /// <summary>
    /// Seat occupancy keyed "point1" and "point2": set true on entry and false on exit, through the
    /// key stored in RubyScript.flag.
    /// </summary>
    private Dictionary<string, bool> customerParams = new Dictionary<string, bool>();
    /// <summary>
    /// Dish slots: each is set true the first time its index is handed out and is cleared only by
    /// Init.
    /// </summary>
    private Dictionary<string, bool> dishParams = new Dictionary<string, bool>();

    /// <summary>
    /// Index 0 is the spawn point, 1 and 2 are the seats, and 3 is the exit target.
    /// </summary>
    public List<Transform> points;
    private int finishCount;
    private CustomerRule rule;
    private int customerCount = 5;
    /// <summary>
    /// Fixed customer order for material mode; tempRubyNames is the queue consumed from its front.
    /// </summary>
    private List<string> rubyNames = new List<string>();
    private List<string> tempRubyNames = new List<string>();

    public Transform FlyRoot;
    public Text waterTxt;

    void Awake()
    {
        Instance = this;
    }

    public void Init(CustomerRule rule)
    {
        rubyNames.Clear();
        rubyNames.Add("shuangmawei");
        rubyNames.Add("shuangmawei");
        rubyNames.Add("oldlady");
        // A copy, so RemoveAt in EnterCustomer leaves rubyNames whole for the next refill.
        tempRubyNames = new List<string>(rubyNames);
        List<RubyScript> tempRubs = new List<RubyScript>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).TryGetComponent<RubyScript>(out RubyScript rubyScript1))
            {
                tempRubs.Add(rubyScript1);
            }
        }
        // Counters and flags are reset before the null check, so a null rule still clears the
        // board but keeps the previous rule, rd and customerCount.
        finishCount = 0;
        foreach (var item in tempRubs)
        {
            Destroy(item.gameObject);
        }

        customerParams["point1"] = false;
        customerParams["point2"] = false;
        dishParams["dish1"] = false;
        dishParams["dish2"] = false;
        dishParams["dish3"] = false;
        dishParams["dish4"] = false;
        if (rule == null)
        {
            Debug.Log("模型为空");
            return;
        }
        this.rule = rule;
        rd = new System.Random();
        // The upper bound of Next is exclusive, hence the +1; e.g. customerMin 3 and customerMax 5
        // give 3, 4 or 5.
        customerCount = rd.Next(rule.customerMin, rule.customerMax + 1);
        waterTxt.transform.parent.gameObject.SetActive(true);
        waterTxt.text = customerCount.ToString() + "人";
    }

    /// <summary>
    /// 进入顾客
    /// </summary>
    public void EnterCustomer()
    {
        bool point1 = customerParams["point1"];
        bool point2 = customerParams["point2"];
        Vector3 endPoint = Vector3.zero;
        string flag = "";
        // The first free seat wins; with both seats taken the call returns without spawning, so
        // the customer is dropped rather than queued.
        if (!point1)
        {//空桌
            endPoint = points[1].position;
            customerParams["point1"] = true;
            flag = "point1";
        }
        else if (!point2)
        {//空桌
            endPoint = points[2].position;
            customerParams["point2"] = true;
            flag = "point2";
        }
        else
        {

            return;
        }

        string[] names = { "asian", "shuangmawei", "catgirl", "change", "oldman", "rockgirl", "studentsgirl", "volleyballboy", "oldlady", "beijingoldman" };

        string name = names[rd.Next(0, names.Length)];
        // In material mode names come from the queue in order; when it is empty it is refilled and
        // this customer keeps the random name. E.g. calls 1 to 3 take shuangmawei, shuangmawei,
        // oldlady, call 4 is random, and call 5 starts over.
        if (MonoBaseMgr<GameManager>.Instance().isMaterial)
        {
            if (tempRubyNames.Count == 0)
            {
                tempRubyNames = new List<string>(rubyNames);
            }
            else
            {
                name = tempRubyNames[0];
                tempRubyNames.RemoveAt(0);
            }
        }
        // oldlady needs "fupo" in the player's character list and beijingoldman below needs
        // "laodaye"; without the entry, or with no home info, they fall back to shuangmawei and
        // asian.
        if (name == "oldlady")
        {
            if (MonoBaseMgr<GameManager>.Instance().homeInfo != null && MonoBaseMgr<GameManager>.Instance().homeInfo.character != null)
            {
                bool unlocked = false;
                foreach (var character in MonoBaseMgr<GameManager>.Instance().homeInfo.character)
                {
                    if (character == "fupo")
                    {
                        unlocked = true;
                    }
                }
                if (!unlocked)
                {
                    name = "shuangmawei";
                }
            }
            else
            {
                name = "shuangmawei";
            }
        }
        if (name == "beijingoldman")
        {
            if (MonoBaseMgr<GameManager>.Instance().homeInfo != null && MonoBaseMgr<GameManager>.Instance().homeInfo.character != null)
            {
                bool unlocked = false;
                foreach (var character in MonoBaseMgr<GameManager>.Instance().homeInfo.character)
                {
                    if (character == "laodaye")
                    {
                        unlocked = true;
                    }
                }
                if (!unlocked)
                {
                    name = "asian";
                }
            }
            else
            {
                name = "asian";
            }
        }
        // The prefab path is built from the name, so each possible name needs a prefab under
        // Prefabs/Spine in Resources.
        GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/Spine/" + name), transform);
        item.GetComponent<RectTransform>().position = points[0].position;

        item.transform.DOMove(endPoint, 1.5f);
        item.name = name;
        item.transform.SetAsFirstSibling();
        // An inclusive range like customerCount, e.g. dishesMin 1 and dishesMax 3 give 1 to 3.
        int dishesCount = rd.Next(rule.dishesMin, rule.dishesMax + 1);

        bool dish1 = dishParams["dish1"];
        bool dish2 = dishParams["dish2"];
        bool dish3 = dishParams["dish3"];
        bool dish4 = dishParams["dish4"];
        int dishIdx = 0;
        // Dish slots are handed out in order on first use; once all four are taken, the index is
        // random.
        if (!dish1)
        {
            dishParams["dish1"] = true;
            dishIdx = 0;
        }
        else if (!dish2)
        {
            dishParams["dish2"] = true;
            dishIdx = 1;
        }
        else if (!dish3)
        {
            dishParams["dish3"] = true;
            dishIdx = 2;
        }
        else if (!dish4)
        {
            dishParams["dish4"] = true;
            dishIdx = 3;
        }
        else
        {
            dishIdx = rd.Next(0, 4);
        }
        if (dishIdx == 0)
        {
            dishIdx = rd.Next(0, 4);
        }
        item.GetComponent<RubyScript>().Init(flag, dishesCount, dishIdx);

    }

    /// <summary>
    /// 离开顾客
    /// </summary>
    public void ExitCustomer(GameObject ruby)
    {
        // finishCount and the seat flag change at once, but the next customer enters only after
        // the 1.5 s walk-out tween completes.
        MainDeskArea.Ins.PlayProgressAnimation();
        finishCount++;
        // The level ends with the customerCount-th exit; for example, with 3 customers the 3rd
        // exit ends it.
        if (finishCount >= customerCount)
        {
            GameRoot.Instance.luckLevelToast = true;
        }
        string flag = ruby.GetComponent<RubyScript>().flag;
        customerParams[flag] = false;
        ruby.transform.DOMove(points[3].position, 1.5f).OnComplete(() =>
        {
            if (finishCount >= customerCount)
            {
                // isCanNextLevel makes the next-level flow run once per level; it turns false
                // again only when a later exit admits another customer.
                if (!isCanNextLevel)
                {

                    //下一关
                    Debug.Log("下一关");

                    addLevel++;
                    // Integer Random.Range excludes its max, so the threshold is 3 or 4 and is
                    // rerolled each level: at addLevel 3 the dish exchange happens half the time,
                    // at 4 always, and then the count restarts.
                    if (addLevel >= UnityEngine.Random.Range(3,5))
                    {
                        MonoBaseMgr<GameManager>.Instance().ExchangeCaiPin();
                        addLevel = 0;
                    }
                    GameRoot.Instance.redType = 2;
                    GameRoot.Instance.changeTopBg = false;
                    Messenger<int>.Broadcast(MessageEventDef.RedPacketToast.ToString(), 1);
                    GameReport();
                    isCanNextLevel = true;
                    return;
                }
            }
            else
            {
                isCanNextLevel = false;
                //进入下一个
                EnterCustomer();
            }
            // Remaining customers for the counter; e.g. 5 customers with 2 finished shows 3人, and
            // at zero the counter panel is hidden.
            int count = customerCount - finishCount;
            if (count <= 0)
            {
                count = 0;
                waterTxt.transform.parent.gameObject.SetActive(false);
            }
            else { waterTxt.transform.parent.gameObject.SetActive(true); }
            waterTxt.text = count.ToString() + "人";
            Destroy(ruby);
        });
    }

    /// <summary>
    /// 游戏报表上报
    /// </summary>
    private void GameReport()
    {
        BaseMgr<LSReportManager>.Instance().GameReport("gameNum", null, 0, (VideoResultModel model) =>
        {
            Messenger.Broadcast(MessageEventDef.GameReport.ToString());
        });
        BaseMgr<LSReportManager>.Instance().GameEventKeyReport("gameNum", null, (VideoResultModel model) =>
         {
         });
    }

    public void AddDishMethod(CubeItem clickItem, int destoryCount)
    {
        GameObject cube = null;
        RubyScript tempRub = null;
        // The target is the first child customer in sibling order whose dishIdx matches the
        // clicked icon and who is not finished.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).TryGetComponent<RubyScript>(out RubyScript rubyScript1))
            {
                if (rubyScript1.dishIdx == clickItem.iconIndex && !rubyScript1.isFinish)
                {
                    tempRub = rubyScript1;
                    break;
                }
            }
        }

        // A copy of the clicked cube flies from the cell to that customer's food image in 0.5 s;
        // RefreshCount runs only when it lands, and then the copy is destroyed.
        if (tempRub != null)
        {
            cube = Instantiate(MonoBaseMgr<GameManager>.Instance().gameConf.CubeItem);
            CubeItem item = cube.GetComponent<CubeItem>();
            item.xIndex = clickItem.xIndex;
            item.yIndex = clickItem.yIndex;
            item.name = "tempItem";
            item.SetIconData(clickItem.iconIndex);
            RectTransform rect = item.GetComponent<RectTransform>();
            rect.SetParent(FlyRoot);
            rect.position = clickItem.GetComponentInChildren<RectTransform>().position;
            Vector3 endPoint = tempRub.foodImage.transform.position;
            cube.transform.DOMove(endPoint, 0.5f).OnComplete(() =>
            {
                tempRub.RefreshCount(destoryCount);
                Destroy(cube);
            });
            GameRoot.Instance.StarMove(clickItem.GetComponent<RectTransform>().position, endPoint, 0.5f);
        }
        else
        {
            // With no matching customer, only a star flies, toward the pass-cash object.
            Vector3 endPoint = FightSubManager.Ins.passCashObj.transform.position;
            GameRoot.Instance.StarMove(clickItem.GetComponent<RectTransform>().position, endPoint, 0.5f);
        }
    }

    /// <summary>
    /// True once the next-level flow has run for the current level.
    /// </summary>
    private bool isCanNextLevel = false;
    public int addLevel = 0;
}
