using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily task pop-up: one TaskDaily_Item per task, reloaded when DailyTaskList is broadcast.
/// </summary>
public class TaskDaily : MonoBehaviour
{
    public TaskDaily_Item taskDaily_Item;
    void Awake()
    {
        transform.Find("BgImage").DOScale(new Vector3(0, 0, 0), 0);
    }

    void Start()
    {
        // The template row stays inactive; each task is a clone under the same parent.
        taskDaily_Item.gameObject.SetActive(false);
        transform.Find("BgImage").DOScale(new Vector3(1, 1, 1), 0.3f);
        transform.Find("BgImage/CloseBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ExitAction();
        });
        Messenger.AddListener(MessageEventDef.DailyTaskList.ToString(), RequestListData);
        RequestListData();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MessageEventDef.DailyTaskList.ToString(), RequestListData);
    }

    public void ExitAction()
    {
        GameRoot.Instance.Hide(gameObject);
    }

    private void RequestListData()
    {
        MonoBaseMgr<NetworkTool>.Instance().GET<List<TaskDailyModel>>(HttpManager.URL_TASK_LIST, null, (res, list) =>
        {
            SetupSubUI(list);
        }, (error) => {
        });
    }

    /// <summary>
    /// Clears the rows of the last load, then adds one row per task.
    /// </summary>
    public void SetupSubUI(List<TaskDailyModel> lists)
    {
        Transform content = taskDaily_Item.transform.parent;
        for (int i = 0; i < content.childCount; i++)
        {
            if (content.GetChild(i) != taskDaily_Item.transform)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
        foreach (var temp in lists)
        {
            TaskDaily_Item item = Instantiate(taskDaily_Item, content).GetComponent<TaskDaily_Item>();
            item.taskDaily = gameObject;
            item.Init(temp);
            item.gameObject.SetActive(true);
        }
    }
}
