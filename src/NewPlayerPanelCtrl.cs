/*
 * Tutorial overlay: the background grows in on enable, StartCallBack (passed to that animation)
 * allows clicks, and the first left click shrinks the overlay and deactivates it.
 */
using UnityEngine;

/// <summary>
/// 新手陪玩界面
/// </summary>
public class NewPlayerPanelCtrl : UIManage {
    private bool isCanClick;

	private void OnEnable () {
        UIScaleToAnimation(transform.Find("BG").gameObject, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f,"StartCallBack",gameObject);
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0) && isCanClick) {
            // Cleared first, so further clicks during the shrink do nothing.
            isCanClick = false;
            UIScaleToAnimation(transform.Find("BG").gameObject, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
        }
    }

    void StartCallBack() {
        isCanClick = true;
    }

    private void ExitCallBack() {
        gameObject.SetActive(false);
    }
}
