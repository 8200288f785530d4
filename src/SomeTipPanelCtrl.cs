/*
 * A short message pop-up that scales in on activation and closes on the next click or tap, once
 * the scale-in has finished. isCanClick becomes true only in StartCallBack, at the end of the
 * opening tween. It becomes false as soon as a close starts, so input during either animation is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SomeTipPanelCtrl : UIManage
{
    private GameObject bg;                      // 背景框
    private Text tex_title;                     // 标题

    private bool isCanClick;                    // 是否能点击

    private void Awake()
    {
        bg = transform.Find("BG").gameObject;
        tex_title = bg.transform.Find("Tex_title").GetComponent<Text>();
    }

    private void OnEnable()
    {
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, "StartCallBack", this.gameObject);
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void InitState(string _titleStr = "")
    {
        // With the default argument, the title is cleared.
        tex_title.text = _titleStr;
    }

    private void Update()
    {
        // A press anywhere on screen counts, not only a press on the panel.
        if (Input.GetMouseButtonDown(0) && isCanClick)
        {
            isCanClick = false;
            UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", this.gameObject);
        }
    }

    /// <summary>
    /// 启用回调
    /// </summary>
    private void StartCallBack()
    {
        isCanClick = true;
    }

    /// <summary>
    /// 关闭回调
    /// </summary>
    private void ExitCallBack()
    {
        gameObject.SetActive(false);
    }
}
