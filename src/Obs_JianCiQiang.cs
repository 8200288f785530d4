/*
 * Controls a spike trap on one map cell. An idle animation pokes a child model out in each of four
 * directions in turn, and on request the trap spawns a pooled spike that thrusts toward a
 * neighbouring cell. Operation is called with a row or column offset, and a flag for each
 * direction allows only one spike at a time in that direction. The spike clears the flag through
 * ResetCanCreat when it returns, and the idle animation restarts itself forever through
 * NorAnimation.
 */
using UnityEngine;
using System.Collections;

public class Obs_JianCiQiang : MonoBehaviour
{
    private int high;
    private int wide;

    [HideInInspector]
    public int highChangeIndex;
    [HideInInspector]
    public int wideChangeIndex;

    private GameObject itemCi;

    private GameObject mapObjectsGameObj;

    //4个方向的向量
    private Vector3 upVec;
    private Vector3 downVec;
    private Vector3 leftVec;
    private Vector3 rightVec;

    /// <summary>
    /// True while no spike is out in that direction; cleared on spawn and set again by
    /// ResetCanCreat.
    /// </summary>
    private bool isCanCreat_left = true;
    private bool isCanCreat_right = true;
    private bool isCanCreat_up = true;
    private bool isCanCreat_down = true;

    private GameObject moveItem;

    #region 待机动画所需数据
    private Vector3 aniTargetPos;

    private int aniIndex;

    private float aniHighChange;
    private float aniWideChange;

    private float a_t;
    #endregion

    void Awake()
    {
        // The child that pokes out during the idle animation.
        moveItem = transform.Find("5021").gameObject;
    }

    public void InitState(int _high, int _wide, GameObject _mapObjectsGameObj)
    {
        high = _high;
        wide = _wide;
        mapObjectsGameObj = _mapObjectsGameObj;

        upVec = new Vector3(0, 0, -90);
        downVec = new Vector3(0, 0, 90);
        leftVec = new Vector3(0, 0, 0);
        rightVec = new Vector3(0, 0, 180);

        NorAnimation();
    }

    public void Operation(int _highChangeIndex, int _wideChangeIndex)
    {
        highChangeIndex = _highChangeIndex;
        wideChangeIndex = _wideChangeIndex;

        // The row offset is tested first, so an offset with both parts non-zero counts as up or
        // down; an offset of zero in both does nothing.
        if (highChangeIndex == -1)  //up
        {
            if (isCanCreat_up)
            {
                isCanCreat_up = false;
                CreatItem("up");
                // itemCi is rotated after CreatItem has already run the spike's InitState.
                itemCi.transform.eulerAngles = upVec;
            }
        }
        else if (highChangeIndex == 1)   //down
        {
            if (isCanCreat_down)
            {
                isCanCreat_down = false;
                CreatItem("down");
                itemCi.transform.eulerAngles = downVec;
            }
        }
        else if (wideChangeIndex == -1) //left
        {
            if (isCanCreat_left)
            {
                isCanCreat_left = false;
                CreatItem("left");
                itemCi.transform.eulerAngles = leftVec;
            }
        }
        else if (wideChangeIndex == 1)   //right
        {
            if (isCanCreat_right)
            {
                isCanCreat_right = false;
                CreatItem("right");
                itemCi.transform.eulerAngles = rightVec;
            }
        }
    }

    private void NorAnimation()
    {
        StartCoroutine(WaitForNorAni());
    }

    private IEnumerator WaitForNorAni()
    {
        a_t = 0;
        // aniIndex cycles from 0 to 3 through up, right, down and left.
        switch (aniIndex)
        {
            case 0:
                aniHighChange = -1;
                aniWideChange = 0;
                moveItem.transform.localEulerAngles = upVec;
                break;
            case 1:
                aniHighChange = 0;
                aniWideChange = 1;
                moveItem.transform.localEulerAngles = rightVec;
                break;
            case 2:
                aniHighChange = 1;
                aniWideChange = 0;
                moveItem.transform.localEulerAngles = downVec;
                break;
            case 3:
                aniHighChange = 0;
                aniWideChange = -1;
                moveItem.transform.localEulerAngles = leftVec;
                break;
        }

        // 1.1 / 5.5 is 0.2 local units; y is negated because a lower row index sits higher on
        // screen, so up gives (0, 0.2, 0).
        aniTargetPos = new Vector3(aniWideChange * (1.1f / 5.5f), -aniHighChange * (1.1f / 5.5f), 0);

        while (a_t < 1f)
        {
            // The child moves out in 0.5 seconds and back in 1 second; neither loop checks
            // isPause.
            a_t += Time.deltaTime / 0.5f;

            moveItem.transform.localPosition = Vector3.Lerp(Vector3.zero, aniTargetPos, a_t);
            yield return null;
        }
        a_t = 0;
        while (a_t < 1f)
        {
            a_t += Time.deltaTime;

            moveItem.transform.localPosition = Vector3.Lerp(aniTargetPos, Vector3.zero, a_t);
            yield return null;
        }

        aniIndex += 1;
        if (aniIndex > 3)
        {
            aniIndex = 0;
        }
        // Starts a fresh coroutine for the next direction, after which this one finishes.
        NorAnimation();
    }

    private void CreatItem(string _itemType)
    {
        itemCi = MonoSingleton<Pool>.GetInstance().Creat(Resources.Load("Prefab/SceneObj/" + 5021) as GameObject, transform.position, mapObjectsGameObj.transform);
        // Passes this trap's cell, the current offset and this object as the parent. It also
        // passes the direction string, which later comes back in ResetCanCreat.
        itemCi.GetComponent<Obs_JianCi>().InitState(high, wide, highChangeIndex, wideChangeIndex, mapObjectsGameObj, gameObject, _itemType);
    }

    public void ResetCanCreat(string _vecType)
    {
        switch (_vecType)
        {
            case "left":
                isCanCreat_left = true;
                break;
            case "right":
                isCanCreat_right = true;
                break;
            case "up":
                isCanCreat_up = true;
                break;
            case "down":
                isCanCreat_down = true;
                break;
        }
    }
}
