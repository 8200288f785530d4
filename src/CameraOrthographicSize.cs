/*
 * Sizes the orthographic main camera to a fixed design width, follows the player, and offers a
 * zoomed-out mode in which the view can be dragged across the map. Awake fixes the base size from
 * the screen's aspect ratio, and MapCtrl's InitState call supplies the Player-tagged target.
 * StartFDJCamera and ReturnPlayCamera animate between the normal scale and twice it over half a
 * second. The isFangDaJing flag in BaseConfigs, set only when an animation ends, decides whether
 * Update drags and clamps the view or LateUpdate follows the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraOrthographicSize : MonoBehaviour {
    // 设计的比例
    private const float devHeight = 19.2f;
    /// <summary>
    /// Design width in world units; Awake sizes the camera so that exactly this width fits across
    /// the screen at scale 1.
    /// </summary>
    private const float devWidth = 10.8f;

    private float orthographicSize;
    /// <summary>
    /// Base orthographic size for this screen's aspect ratio, before any scale factor is applied.
    /// </summary>
    private float m_orthographicSize;
    private float aspectRatio;
    private Camera thisCamera;
    private GameObject player;
    private Vector3 targetPos;  //移动 

    private float smooth = 4f;
    public float moveSpeed = 20f;  //移动速度
    /// <summary>
    /// Current scale factor on the base size: 0.8 normally, animated up to 1.6 in zoomed-out mode.
    /// </summary>
    private float scaleOrthographicSize = 0.8f;  //摄像机默认状态size值
    private float m_scaleOrthographicSize = 0.8f; //摄像机默认状态size值的备份

    /// <summary>
    /// Clamp bounds for the camera centre while zoomed out; ResetAround recomputes all four
    /// whenever the scale changes.
    /// </summary>
    private float x_l_num = 6;  //镜头取景框 x左边界 
    private float x_r_num;  //镜头取景框 x右边界
    private float y_u_num;  //镜头取景框 y上边界
    private float y_d_num;  //镜头取景框 y下边界

    private bool isPc;

    //放大镜头的滑动 变量
    private float xPos;
    private float yPos;
    private Vector2 lastVec;
    private Vector2 currVec;
    private bool isCanUpdateTouch;

    private Vector3 curPos;

    void Awake() {
        orthographicSize = GetComponent<Camera>().orthographicSize;
        aspectRatio = (Screen.width * 1f) / Screen.height;
        // Half the visible height that fits 10.8 units across: a 1080x1920 screen has aspect
        // 0.5625, giving 10.8 / 1.125 = 9.6, which is scaled to 7.68 below.
        orthographicSize = (devWidth) / (2 * aspectRatio);
        m_orthographicSize = orthographicSize;

        thisCamera = GetComponent<Camera>();
        orthographicSize = m_orthographicSize * scaleOrthographicSize;
        thisCamera.orthographicSize = orthographicSize;

        player = null;
        // Mouse dragging is used only in the Windows editor; other platforms read touch 0, with
        // multitouch turned off.
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            isPc = true;
        }
        else {
            Input.multiTouchEnabled = false;
            isPc = false;
        }
    }
    public void InitState() {
        // Needs an object tagged Player, so it is called after MapCtrl has built the player.
        player = GameObject.FindGameObjectWithTag("Player");
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
    }
    void Update() {
        // Dragging runs only in zoomed-out mode; otherwise LateUpdate follows the player.
        if (Singleton<BaseConfigs>.GetInstance().isFangDaJing) {
            Control();
        }
    }
    private void Control() {
        // Each frame starts with no drag step, so the view moves only while a drag goes on.
        xPos = 0;
        yPos = 0;
        if (isPc) {
            if (Input.GetMouseButton(0)) {
                xPos = Input.GetAxis("Mouse X") * moveSpeed * Time.deltaTime;
                yPos = Input.GetAxis("Mouse Y") * moveSpeed * Time.deltaTime;
            }
        }
        else {
            if (Input.touchCount == 0)
                return;
            else if (Input.touchCount == 1) {
                if (Input.touches[0].phase == TouchPhase.Began) {
                    lastVec = Input.GetTouch(0).deltaPosition;   //第一个触点坐标
                    isCanUpdateTouch = true;
                }
                if (isCanUpdateTouch && Input.touches[0].phase == TouchPhase.Moved) {
                    currVec = Input.GetTouch(0).deltaPosition;    //第二帧 触点坐标
                    // The drag step is the change in the touch's per-frame delta since the Began
                    // frame, scaled by frame time.
                    xPos = (currVec.x - lastVec.x) * Time.deltaTime;
                    yPos = (currVec.y - lastVec.y) * Time.deltaTime;
                }
                if (Input.touches[0].phase == TouchPhase.Ended) {
                    isCanUpdateTouch = false;
                }
            }
        }
        // Moving opposite to the drag makes the map follow the finger or mouse; the position is
        // then clamped to the bounds.
        transform.Translate(-xPos, -yPos, 0, Space.World);
        ResetCameraFdjPos();
    }

    // 重置 镜头 位置
    public void ResetCameraFdjPos() {
        // Clamps each axis separately and forces z to -10.
        if (transform.position.x <= x_l_num) {
            transform.position = new Vector3(x_l_num, transform.position.y, -10);
        }
        if (transform.position.x >= x_r_num) {
            transform.position = new Vector3(x_r_num, transform.position.y, -10);
        }

        if (transform.position.y >= y_u_num) {
            transform.position = new Vector3(transform.position.x, y_u_num, -10);
        }
        if (transform.position.y <= y_d_num) {
            transform.position = new Vector3(transform.position.x, y_d_num, -10);
        }
    }
    //重置四周
    private void ResetAround() {
        // Bounds use half the visible width and height, and the right and top bounds keep one extra
        // cell. At scale 1.6 on a 1080x1920 screen, x_l_num is 10.8 * 1.6 * 0.5 = 8.64 and y_d_num
        // is 9.6 * 1.6 + 1 = 16.36.
        x_l_num = (devWidth * scaleOrthographicSize) * 0.5f;
        x_r_num = Singleton<BaseConfigs>.GetInstance().mapArray[0].Length - ((devWidth * scaleOrthographicSize) * 0.5f + 1);
        y_u_num = Singleton<BaseConfigs>.GetInstance().mapArray.Length - (m_orthographicSize * scaleOrthographicSize + 1);
        y_d_num = m_orthographicSize * scaleOrthographicSize + 1;
    }
    //切换到 放大镜头 函数
    public void StartFDJCamera(System.Action _callBack = null) {
        StartCoroutine(WaitForStartFDJ(_callBack));
    }
    //协程 启动FDJ
    IEnumerator WaitForStartFDJ(System.Action _callBack = null) {
        float t = 0;
        while (t < 1f) {
            // t reaches 1 after 0.5 seconds, so the scale goes from 0.8 to 1.6 over half a second,
            // with the position clamped every frame as the view widens.
            t += Time.deltaTime / 0.5f;
            scaleOrthographicSize = Mathf.Lerp(m_scaleOrthographicSize, m_scaleOrthographicSize * 2, t);
            thisCamera.orthographicSize = m_orthographicSize * scaleOrthographicSize;
            ResetAround();
            ResetCameraFdjPos();
            yield return null;
        }
        thisCamera.orthographicSize = m_scaleOrthographicSize * 2 * m_orthographicSize;
        ResetAround();
        // The flag is set only after the final size is applied, so dragging starts once the zoom
        // has finished.
        Singleton<BaseConfigs>.GetInstance().isFangDaJing = true;
        if (_callBack != null) {
            _callBack();
        }
    }

    //切换 回玩家  函数
    public void ReturnPlayCamera(System.Action _callBack = null) {
        StartCoroutine(WaitForCameraReturnPlayer(_callBack));
    }
    //协程 返回Player
    IEnumerator WaitForCameraReturnPlayer(System.Action _callBack = null) {
        float t = 0;
        // Starts from the dragged position and moves toward the player while the scale goes back
        // from 1.6 to 0.8.
        curPos = transform.position;
        while (t < 1f) {
            t += Time.deltaTime / 0.5f;
            scaleOrthographicSize = Mathf.Lerp(m_scaleOrthographicSize * 2, m_scaleOrthographicSize, t);
            thisCamera.orthographicSize = m_orthographicSize * scaleOrthographicSize;
            transform.position = Vector3.Lerp(curPos, new Vector3(player.transform.position.x, player.transform.position.y, -10), t);
            yield return null;
        }
        thisCamera.orthographicSize = m_scaleOrthographicSize * m_orthographicSize;
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);

        // Clearing the flag last keeps LateUpdate from following the player until the return
        // animation has ended.
        Singleton<BaseConfigs>.GetInstance().isFangDaJing = false;
        if (_callBack != null) {
            _callBack();
        }
    }

    void LateUpdate() {
        if (player != null && !Singleton<BaseConfigs>.GetInstance().isFangDaJing) {
            targetPos = new Vector3(player.transform.position.x, player.transform.position.y, -10);

            // Covers the fraction smooth * deltaTime of the remaining distance each frame, which
            // at 60 frames per second is about 6.7% of the gap.
            transform.position = Vector3.Lerp(transform.position, targetPos, smooth * Time.deltaTime);
        }
    }
}
