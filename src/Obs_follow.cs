/*
 * Moves a block along a straight row or column toward a given map index, one cell per step. It
 * first checks that every cell on that line is empty ground or the player. StartOperation builds
 * the list of cells and starts a one-second wait that repeats until the game is unpaused.
 * Operation then steps through the list, and each iTween move calls Operation again when it
 * completes. Every step clears the old cell in the shared mapArray and mapObjects and writes the
 * block there at the new cell; reaching the goal ends in DestroyThis, and stepping onto the player
 * calls the player's death check first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obs_follow : MonoBehaviour
{
    [HideInInspector]
    public int high;
    [HideInInspector]
    public int wide;

    private int start_high;
    private int start_wide;

    /// <summary>
    /// Reused iTween argument tables; each Configs method clears and refills one before a tween
    /// starts.
    /// </summary>
    private Hashtable moveHas = new Hashtable();
    private Hashtable rotateHas = new Hashtable();

    private float moveTime = 0.2f;

    /// <summary>
    /// Cells to visit in order, as {row, column} pairs; filled only while the line keeps passing
    /// the check.
    /// </summary>
    [HideInInspector]
    public List<int[]> moveIndexList = new List<int[]>();
    /// <summary>
    /// Index into moveIndexList of the current step; starts at -1 so the first Operation call reads
    /// entry 0.
    /// </summary>
    private int followIndex = -1;

    private int mapType;

    [HideInInspector]
    public bool isCanFollow = false;

    public void InitState(int _high, int _wide, int _mapType)
    {
        high = _high;
        start_high = high;

        wide = _wide;
        start_wide = wide;

        mapType = _mapType;

        RotateItween();
    }

    //自转
    private void RotateItween()
    {
        RotateConfigs(360f, 0.3f, "RotateItween");
        // The oncomplete target is this object, so RotateItween runs again after every 0.3-second
        // turn and the spin never stops on its own.
        iTween.RotateAdd(transform.Find("5020_01").gameObject, rotateHas);
    }

    public void StartOperation(bool isHighAwake, int _mapIndex)
    {
        if (isCanFollow) return;
        if (isHighAwake)
        {
            // Signed distance from the block to the target index. Example: high 2 and _mapIndex 6
            // give 4 with sign 1, so the loop runs i = 1..4 and checks rows 3 to 6, the target
            // cell included; high 6 and _mapIndex 2 visit rows 5 down to 2.
            int distance = -(high - _mapIndex);
            int signFun = Mathf.Abs(distance) / distance;     //符号位
            for (int i = 1; i < Mathf.Abs(distance + signFun); i++)
            {
                // Any cell that is not empty ground (5000) or the player (1000) rejects the whole
                // line and empties the list.
                int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[high + i * signFun][wide];
                if (cellType == BaseConfigs.MAPTYPE_NONE || cellType == BaseConfigs.MAPTYPE_PLAYER)
                {
                    isCanFollow = true;
                    moveIndexList.Add(new int[2] { high + i * signFun, wide });
                }
                else
                {
                    isCanFollow = false;
                    moveIndexList.Clear();
                    return;
                }
            }
        }
        else
        {
            // Same check along the row, stepping through columns instead of rows.
            int distance = -(wide - _mapIndex);
            int signFun = Mathf.Abs(distance) / distance;     //符号位
            for (int i = 1; i < Mathf.Abs(distance + signFun); i++)
            {
                int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[high][wide + i * signFun];
                if (cellType == BaseConfigs.MAPTYPE_NONE || cellType == BaseConfigs.MAPTYPE_PLAYER)
                {
                    isCanFollow = true;
                    moveIndexList.Add(new int[2] { high, wide + i * signFun });
                }
                else
                {
                    isCanFollow = false;
                    moveIndexList.Clear();
                    return;
                }
            }
        }
        //跟随开始
        Singleton<BaseConfigs>.GetInstance().isFollowing = true;

        // InvokeOperation repeats every second until it finds the game unpaused, then cancels
        // itself.
        InvokeRepeating("InvokeOperation", 1, 1);   //启动后一秒开始跟随
    }

    private void InvokeOperation()
    {
        if (!Singleton<BaseConfigs>.GetInstance().isPause)
        {
            CancelInvoke();
            Operation();
        }
    }

    private void Operation()
    {
        // Past the last cell the method returns without a new tween, which ends the chain.
        followIndex += 1;
        if (followIndex > moveIndexList.Count - 1) return;
        // The cell is read again at move time because the map may have changed since
        // StartOperation; a type other than the three handled here starts no tween, and the block
        // stops.
        int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[moveIndexList[followIndex][0]][moveIndexList[followIndex][1]];

        switch (cellType)
        {
            case BaseConfigs.MAPTYPE_NONE:  //空地
                // World x is the column and world y is y_change_num minus the row, so higher rows
                // sit lower on screen; the tween's completion calls Operation for the next step.
                MoveConfigs(moveTime, new Vector3(moveIndexList[followIndex][1], Singleton<BaseConfigs>.GetInstance().y_change_num
                    - moveIndexList[followIndex][0]), "Operation");
                iTween.MoveTo(this.gameObject, moveHas);
                // The map is updated when the tween starts, so the block holds its new cell during
                // the 0.2-second move.
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                high = moveIndexList[followIndex][0];
                wide = moveIndexList[followIndex][1];
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = gameObject;
                break;
            case BaseConfigs.MAPTYPE_WALL:  //终点
                MoveConfigs(moveTime, new Vector3(moveIndexList[followIndex][1], Singleton<BaseConfigs>.GetInstance().y_change_num
                    - moveIndexList[followIndex][0]), "DestroyThis");
                iTween.MoveTo(this.gameObject, moveHas);
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;   //将移动的墙原先所占的位置变为空地
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                // The goal cell is not written with mapType; the block is destroyed when this move
                // completes.
                high = moveIndexList[followIndex][0];
                wide = moveIndexList[followIndex][1];
                break;
            case BaseConfigs.MAPTYPE_PLAYER:  //玩家
                //檢測死亡                
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().DetectionDie();

                // After the death check the block moves onto the player's cell as it would onto
                // empty ground and writes its own type there.
                MoveConfigs(moveTime, new Vector3(moveIndexList[followIndex][1], Singleton<BaseConfigs>.GetInstance().y_change_num
                    - moveIndexList[followIndex][0]), "Operation");
                iTween.MoveTo(this.gameObject, moveHas);
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                high = moveIndexList[followIndex][0];
                wide = moveIndexList[followIndex][1];
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = gameObject;
                break;
        }
    }
    private void DestroyThis()
    {
        // Both tweens are stopped first, including the looping spin on the child, before the
        // object is destroyed.
        iTween.Stop(gameObject);
        iTween.Stop(transform.Find("5020_01").gameObject);
        Object.Destroy(gameObject);
    }

    //移动配置
    private void MoveConfigs(float _time, Vector3 _movePos, string _callBackName)
    {
        // No oncompletetarget is set, so iTween sends the callback to the object being moved,
        // which is this one.
        moveHas.Clear();
        moveHas.Add("time", _time);
        moveHas.Add("position", _movePos);
        moveHas.Add("oncomplete", _callBackName);
        moveHas.Add("easetype", iTween.EaseType.linear);
    }

    //旋转配置
    private void RotateConfigs(float _z, float _time, string _callBackName = "")
    {
        rotateHas.Clear();
        rotateHas.Add("z", _z);
        rotateHas.Add("time", _time);
        rotateHas.Add("easetype", iTween.EaseType.linear);
        rotateHas.Add("oncomplete", _callBackName);
        rotateHas.Add("oncompletetarget", gameObject);
    }
}
