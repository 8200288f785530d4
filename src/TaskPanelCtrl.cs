/*
 * Builds a scrolling list of task rows from ReadXml's task table, using a running index kept in
 * the shared BaseConfigs singleton. Awake wires the exit button and requests three rows. Each row
 * is named after its task index, so its claim button can find and destroy that row, and one new
 * row is then built from the next index. Because the index lives in BaseConfigs, it keeps
 * advancing across panel instances. Row creation stops silently once the index has no entry in the
 * table.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务面板控制
/// </summary>
public class TaskPanelCtrl : MonoBehaviour
{
    private GameObject        bg;                                   // 背景框
    private Button            btn_exit;                             // 退出按钮
    private GameObject        taskItemPool;                         // 任务对象池（内容）
    
    private void Awake()
    {
        bg             = transform.Find("BG").gameObject;
        btn_exit       = bg.transform.Find("Btn_exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(Btn_exitClick);
        taskItemPool   = bg.transform.Find("TaskScroll/Viewport/Content").gameObject;

        // Awake runs once per component lifetime, so hiding and showing the panel again does not
        // add rows.
        LoadTaskList();
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// 加载3个任务项
    /// </summary>
    private void LoadTaskList()
    {
        // Each call uses up one index. If the table runs out, later calls return early, so fewer
        // than three rows can appear.
        for (int i = 0; i < 3; i++)
        {
            CreatTaskItem();
        }
    }

    /// <summary>
    /// 重置可领取
    /// </summary>
    private void ResetCanGet()
    {
        for (int i = 0; i < taskItemPool.transform.childCount; i++)
        {
            
        }
    }

    /// <summary>
    /// 领取按钮
    /// 1、清除已领取
    /// 2、创建新任务项
    /// </summary>
    private void Btn_getClick(int _key)
    {
        //清除已领取,创建新任务项
        Destroy(taskItemPool.transform.Find(_key.ToString()).gameObject);
        // Destroy takes effect at the end of the frame. The replacement row takes the next unused
        // index, not the claimed one.
        CreatTaskItem();
    }

    /// <summary>
    /// 退出按钮 : 隐藏此面板
    /// </summary>
    private void Btn_exitClick()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 创建任务项
    /// </summary>
    private void CreatTaskItem()
    {
        // Returns without building a row when the current index has no task entry.
        if(!ReadXml.GetInstance().m_task.ContainsKey(BaseConfigs.GetInstance().currentMaxTaskIndex)) { return; }

        GameObject go = Instantiate(Resources.Load("Prefab/UI/TaskItem")) as GameObject;
        go.transform.SetParent(taskItemPool.transform, false);
        go.name = BaseConfigs.GetInstance().currentMaxTaskIndex.ToString();
        go.transform.Find("Text_display").GetComponent<Text>().text = ReadXml.GetInstance().m_task[BaseConfigs.GetInstance().currentMaxTaskIndex].displayInformation;
        go.transform.Find("Btn_get").GetComponentInChildren<Text>().text = "奖励：" + ReadXml.GetInstance().m_task[BaseConfigs.GetInstance().currentMaxTaskIndex].bonusValue.ToString();
        // The listener parses go.name instead of capturing the index, so the key always matches
        // the name that Btn_getClick looks up with Find.
        go.transform.Find("Btn_get").GetComponent<Button>().onClick.AddListener(() => { Btn_getClick(int.Parse(go.name)); });
        go.transform.Find("Fill_down/Fill_up").GetComponent<Image>().fillAmount = 0.3f;
        go.transform.Find("Fill_down").GetComponentInChildren<Text>().text = "0/" + ReadXml.GetInstance().m_task[BaseConfigs.GetInstance().currentMaxTaskIndex].quantityRequired.ToString();

        // The index advances only after a row is built. For example, index 4 produces row "4" and
        // leaves 5 for the next call.
        BaseConfigs.GetInstance().currentMaxTaskIndex++;
    }
}
