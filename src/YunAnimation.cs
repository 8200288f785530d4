/*
 * Scrolls three background images endlessly in one of four directions chosen in the Inspector.
 * Awake lays the images out along the axis of travel with bg2 in the middle. LateUpdate moves all
 * three by the same step each frame, then wraps any image that has left the screen so it sits one
 * image length behind a fixed neighbour. This keeps the cycle of bg1, bg2 and bg3 in order. With
 * Default, moveVec stays zero and no wrap test runs.
 */
using UnityEngine;

/// <summary>
/// 云动画
/// </summary>
public class YunAnimation : MonoBehaviour
{
    /// <summary>
    /// Awake derives moveVec from this field, while LateUpdate reads it again every frame to pick
    /// the wrap rules. Changing it after Awake therefore changes the wrap rules but not the
    /// direction.
    /// </summary>
    public MoveType bgMoveType;                                    //移动类型
    /// <summary>
    /// Distance per second; each frame it is scaled by Time.deltaTime.
    /// </summary>
    public float moveSpeed;                                        //移动速度
    private GameObject bg1;                                        //背景1
    private GameObject bg2;                                        //背景2
    private GameObject bg3;                                        //背景3
    private float s_h_Half;                                        //屏幕高度一半
    private float s_w_Half;                                        //屏幕宽度一半
    /// <summary>
    /// Only bg1's rect is measured. Its size is used for all three images in every placement and
    /// wrap test.
    /// </summary>
    private float bg_h_Half;                                       //背景图片高度一半
    private float bg_w_Half;                                       //背景图片宽度一半
    private Vector3 moveVec;                                       //Move方向向量
    
    public enum MoveType
    {
        Default = 0,
        LeftToRight =1 ,
        RightToLeft = 2,
        UpToDown = 3,
        DownToUp = 4,
    }

    private void Awake()
    {
        bg1 = transform.Find("BG1").gameObject;
        bg2 = transform.Find("BG2").gameObject;
        bg3 = transform.Find("BG3").gameObject;
        // 初始化位置坐标
        s_h_Half = Screen.height * 0.5f;
        // Half width is fixed at 540 rather than read from Screen, so the horizontal wrap edge is
        // always at ±(540 + bg_w_Half).
        s_w_Half = 540f;
        bg_h_Half = bg1.GetComponent<RectTransform>().rect.height * 0.5f;
        bg_w_Half = bg1.GetComponent<RectTransform>().rect.width * 0.5f;
        switch (bgMoveType)
        {
            case MoveType.LeftToRight:
                moveVec = Vector3.right;                                           //左 => 右
                // For images 600 wide (bg_w_Half 300), bg1 starts at x = -600, bg2 at 0 and bg3 at
                // 600, one image width apart as the wrap places them. All three are raised so their
                // top edge sits at s_h_Half.
                bg1.transform.localPosition = new Vector3(-(bg_w_Half * 2), (s_h_Half - bg_h_Half), 0);
                bg2.transform.localPosition = new Vector3(0, (s_h_Half - bg_h_Half), 0);
                bg3.transform.localPosition = new Vector3((bg_w_Half * 2), (s_h_Half - bg_h_Half), 0);
                break;
            case MoveType.RightToLeft:
                // Uses the same starting layout as LeftToRight; only moveVec differs.
                moveVec = Vector3.left;                                            //右 => 左
                bg1.transform.localPosition = new Vector3(-(bg_w_Half * 2), (s_h_Half - bg_h_Half), 0);
                bg2.transform.localPosition = new Vector3(0, (s_h_Half - bg_h_Half), 0);
                bg3.transform.localPosition = new Vector3((bg_w_Half * 2), (s_h_Half - bg_h_Half), 0);
                break;
            case MoveType.UpToDown:
                moveVec = Vector3.down;                                           //上 => 下
                // The vertical modes stack the images one full height apart: bg1 above bg2, and
                // bg3 below it.
                bg2.transform.localPosition = new Vector3(0, 0,0);
                bg1.transform.localPosition = new Vector3(0, bg_h_Half * 2, 0);
                bg3.transform.localPosition = new Vector3(0, (-bg_h_Half * 2), 0);
                break;
            case MoveType.DownToUp:
                moveVec = Vector3.up;                                             //下 => 上
                bg2.transform.localPosition = new Vector3(0, 0, 0);
                bg1.transform.localPosition = new Vector3(0, bg_h_Half * 2, 0);
                bg3.transform.localPosition = new Vector3(0, (- bg_h_Half * 2), 0);
                break;
            default:
                break;
        }
    }

    private void LateUpdate()
    {
        // All three images move before any wrap test, so the spacing between them is the same when
        // the tests read neighbour positions.
        bg1.transform.Translate(moveVec * moveSpeed * Time.deltaTime);
        bg2.transform.Translate(moveVec * moveSpeed * Time.deltaTime);
        bg3.transform.Translate(moveVec * moveSpeed * Time.deltaTime);

        switch (bgMoveType)
        {
            case MoveType.LeftToRight:
                // 控制图片切换
                if (bg1.transform.localPosition.x >= (bg_w_Half + s_w_Half))
                {
                    bg1.transform.localPosition = new Vector3(bg2.transform.localPosition.x - (bg_w_Half * 2), bg1.transform.localPosition.y, 0f);
                }
                if (bg2.transform.localPosition.x >= (bg_w_Half + s_w_Half))
                {
                    bg2.transform.localPosition = new Vector3(bg3.transform.localPosition.x - (bg_w_Half * 2), bg2.transform.localPosition.y, 0f);
                }
                if (bg3.transform.localPosition.x >= (bg_w_Half + s_w_Half))
                {
                    bg3.transform.localPosition = new Vector3(bg1.transform.localPosition.x - (bg_w_Half * 2), bg3.transform.localPosition.y, 0f);
                }
                break;
            case MoveType.RightToLeft:
                // This mirrors the rightward case. An image at or past the left edge moves one
                // width to the right of its neighbour, so bg1 lands after bg3, the last image in
                // line.
                if (bg1.transform.localPosition.x <= -(bg_w_Half + s_w_Half))
                {
                    bg1.transform.localPosition = new Vector3(bg3.transform.localPosition.x + (bg_w_Half * 2), bg1.transform.localPosition.y, 0f);
                }
                if (bg2.transform.localPosition.x <= -(bg_w_Half + s_w_Half))
                {
                    bg2.transform.localPosition = new Vector3(bg1.transform.localPosition.x + (bg_w_Half * 2), bg2.transform.localPosition.y, 0f);
                }
                if (bg3.transform.localPosition.x <= -(bg_w_Half + s_w_Half))
                {
                    bg3.transform.localPosition = new Vector3(bg2.transform.localPosition.x + (bg_w_Half * 2), bg3.transform.localPosition.y, 0f);
                }
                break;
            case MoveType.UpToDown:
                // Moving down, an image whose y has fallen to -(bg_h_Half + s_h_Half), fully below
                // the screen, is placed one image height above its neighbour. bg3 leaves first and
                // goes above bg1.
                if (bg1.transform.localPosition.y <= -(bg_h_Half + s_h_Half))
                {
                    bg1.transform.localPosition = new Vector3(bg1.transform.localPosition.x, bg2.transform.localPosition.y + (bg_h_Half * 2), 0f);
                }
                if (bg2.transform.localPosition.y <= -(bg_h_Half + s_h_Half))
                {
                    bg2.transform.localPosition = new Vector3(bg2.transform.localPosition.x, bg3.transform.localPosition.y + (bg_h_Half * 2), 0f);
                }
                if (bg3.transform.localPosition.y <= -(bg_h_Half + s_h_Half))
                {
                    bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, bg1.transform.localPosition.y + (bg_h_Half * 2), 0f);
                }
                break;
            case MoveType.DownToUp:
                // Moving up, an image whose y has risen to bg_h_Half + s_h_Half is placed one
                // height below its neighbour. bg1 leaves first and goes below bg3.
                if (bg1.transform.localPosition.y >= (bg_h_Half + s_h_Half))
                {
                    bg1.transform.localPosition = new Vector3(bg1.transform.localPosition.x, bg3.transform.localPosition.y - (bg_h_Half * 2), 0f);
                }
                if (bg2.transform.localPosition.y >= (bg_h_Half + s_h_Half))
                {
                    bg2.transform.localPosition = new Vector3(bg2.transform.localPosition.x, bg1.transform.localPosition.y - (bg_h_Half * 2), 0f);
                }
                if (bg3.transform.localPosition.y >= (bg_h_Half + s_h_Half))
                {
                    bg3.transform.localPosition = new Vector3(bg3.transform.localPosition.x, bg2.transform.localPosition.y - (bg_h_Half * 2), 0f);
                }
                break;
            default:
                break;
        }
    }
}
