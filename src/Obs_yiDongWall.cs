/*
 * Drives a wall that slides one cell at a time along a row (map type 5023) or a column (5024),
 * keeping mapArray and mapObjects in step and possibly carrying the player. A repeating timer
 * starts each run. Operation then chains itself through iTween completion callbacks, stepping
 * while the next cell is 5000 and reversing after a two-second wait when blocked. PulseOn and
 * PulseOff attach or detach the player. While attached, LateUpdate pins the player's position to
 * the wall and ChangePlayerMapConfig moves the player's grid cell along. The BaseConfigs singleton
 * holds the map arrays, pause flag and player.
 */
using UnityEngine;
using System.Collections;

public class Obs_yiDongWall : MonoBehaviour {

    /// <summary>
    /// Current grid cell, advanced on each step so it names the cell this wall is written into in
    /// mapArray.
    /// </summary>
    private int high;
    private int wide;
    //地图类型
    private int mapType;

    //高度变化，宽度变化
    private int highChangeIndex;
    /// <summary>
    /// Step direction. For 5023 and 5024 exactly one component is nonzero, and MoveBackChange
    /// negates it to reverse; for any other type both stay 0.
    /// </summary>
    private int wideChangeIndex;

    //是否跟随玩家移动
    private bool isWithPlayer;
    //玩家和墙体的位置大小判断
    private bool isPlayerPosBig;
    //是否在一个高度上
    private bool isHighEqual;



    /// <summary>
    /// Shared iTween argument table, cleared and refilled by MoveConfigs before each step.
    /// </summary>
    private Hashtable moveHas = new Hashtable();
    //移动参数的配置
    private float moveTime = 0.1f;
    //停留时间设置
    private float stayTime = 1f;

    /// <summary>
    /// The first move attempt comes stayTime (1 s) after this call. Later waits after a reversal
    /// are 2 s, because MoveBackChange raises stayTime and nothing lowers it.
    /// </summary>
    public void InitState(int _high,int _wide,int _mapType)
    {
        high = _high;
        wide = _wide;
        mapType = _mapType;

        switch(mapType)
        {
            case BaseConfigs.MAPTYPE_YIDONGWALL_LR:
                highChangeIndex = 0;
                wideChangeIndex = 1;
                break;
            case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
                highChangeIndex = 1;
                wideChangeIndex = 0;
                break;
        }

        InvokeRepeating("InvoekeMove",stayTime,stayTime);
    }

    //定时器调用移动
    private void InvoekeMove()
    {
        // While paused, the repeating timer keeps polling every stayTime. Once unpaused,
        // CancelInvoke stops the timer before Operation runs, so the stepping chain, not the
        // timer, drives movement until the next reversal restarts it.
        if (Singleton<BaseConfigs>.GetInstance().isPause == false)
        {
            CancelInvoke();

            Operation();
        }
    }

    /// <summary>
    /// LateUpdate runs after all Update calls of the frame. Horizontal walls set only the player's
    /// x and vertical walls only y. A player in the line of travel is held one unit ahead or
    /// behind; for example, a 5023 wall at x 4 with the player to its right keeps the player at x
    /// 5. A player across the line of travel gets the wall's coordinate.
    /// </summary>
    private void LateUpdate()
    {
        if(isWithPlayer)
        {
            //player的坐标和墙的坐标差值恒定不变
            switch(mapType)
            {
                case BaseConfigs.MAPTYPE_YIDONGWALL_LR:
                    if(isHighEqual)
                    {
                        if(isPlayerPosBig)
                        {
                            Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(transform.position.x + 1,Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.y,0);
                        }
                        else
                        {
                            Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(transform.position.x - 1,Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.y,0);
                        }
                    }else
                    {
                        Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(transform.position.x,Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.y,0);
                    }

                    break;
                case BaseConfigs.MAPTYPE_YIDONGWALL_UD:

                    if (isHighEqual)
                    {
                        Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.x, transform.position.y, 0);
                    }
                    else
                    {
                        if (isPlayerPosBig)
                        {
                            Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.x, transform.position.y + 1, 0);
                        }
                        else
                        {
                            Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position = new Vector3(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.x, transform.position.y - 1, 0);
                        }
                    }
                    break;
            }
        }
    }


    //遇到player后的开关
    public void PulseOn()
    {
        //重新获取玩家的参考信息
        if(Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high == high)     //是否是同行移动
        {
            // Same row: isPlayerPosBig records whether the player's x is greater, i.e. the player
            // is to the right.
            isHighEqual = true;
            //判断玩家和墙体的坐标大小
            if(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.x > gameObject.transform.position.x)
            {
                isPlayerPosBig = true;
            }else
            {
                isPlayerPosBig = false;
            }
        }
        else if(Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide == wide)     //是否是同列移动
        {
            // Same column: compares y. World y is y_change_num minus the row, so true means the
            // player is in a smaller row.
            isHighEqual = false;
            //判断player和墙体的坐标大小
            if(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position.y > gameObject.transform.position.y)
            {
                isPlayerPosBig = true;
            }else
            {
                isPlayerPosBig = false;
            }
        }

        // Also reached when neither row nor column matched; the two direction flags then keep
        // their earlier values.
        isWithPlayer = true;

        Singleton<BaseConfigs>.GetInstance().isFollowYiDongWall = true;
    }


    //设置离开玩家后的数据
    public void PulseOff()
    {
        // This does not touch the player's followGameObject; ChangePlayerMapConfig clears that
        // itself before calling here.
        isWithPlayer = false;
        Singleton<BaseConfigs>.GetInstance().isFollowYiDongWall = false;
    }





    //处理墙体移动方式
    private void Operation()
    {
        // Branches on the cell one step ahead. 5000 lets the wall step, 1000 is the value
        // ChangePlayerMapConfig writes for the player's cell, and anything else makes the wall
        // reverse.
        switch(Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex])
        {
            case BaseConfigs.MAPTYPE_NONE:
                // The target is x = wide and y = y_change_num - high of the next cell; for
                // example, y_change_num 10 and next row 3 gives y 7. oncomplete re-enters
                // Operation, so the wall keeps stepping every 0.1 s until blocked.
                MoveConfigs(moveTime, new Vector3(wide + wideChangeIndex, Singleton<BaseConfigs>.GetInstance().y_change_num - high - highChangeIndex,0), "Operation");
                iTween.MoveTo(this.gameObject, moveHas);

                // The grid changes when the tween starts, not when it ends. The old cell is freed,
                // the coordinates advance and the player's cell follows. The wall's own entries
                // are written last, so they remain if both land on the same cell.
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                high += highChangeIndex;
                wide += wideChangeIndex;

                if(isWithPlayer)
                {


                    ChangePlayerMapConfig();
                }


                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = this.gameObject;
                break;
            case BaseConfigs.MAPTYPE_PLAYER:
                // The player blocks the step unless this wall carries them and the cell two steps
                // ahead is 5000. In that case the wall moves with the player, updating the grid in
                // the same order as above.
                if(isWithPlayer)
                {
                    //判断玩家与障碍物的位置，做相应的位移
                    if(Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex + highChangeIndex][wide + wideChangeIndex + wideChangeIndex] == BaseConfigs.MAPTYPE_NONE)
                    {
                        MoveConfigs(moveTime, new Vector3(wide + wideChangeIndex, Singleton<BaseConfigs>.GetInstance().y_change_num - high - highChangeIndex,0), "Operation");
                        iTween.MoveTo(this.gameObject, moveHas);

                        Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;

                        high += highChangeIndex;
                        wide += wideChangeIndex;

                        ChangePlayerMapConfig();


                        Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = this.gameObject;

                    }else
                    {
                        MoveBackChange();
                    }
                }
                else
                {
                    MoveBackChange();
                }

                break;
            default:
                MoveBackChange();
                break;
        }
    }



    //玩家改变在MapConfig中的位置
    private void ChangePlayerMapConfig()
    {

        // Reads the cell one step ahead of the player in this wall's direction, using PlayerCtrl's
        // grid coordinates. It runs after the wall has freed its old cell and advanced high/wide,
        // but before it writes its new cell.
        switch(Singleton<BaseConfigs>.GetInstance().mapArray[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high + highChangeIndex][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide + wideChangeIndex])
        {
            case BaseConfigs.MAPTYPE_YIDONGWALL_LR:
            case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
                // If that moving-wall cell is this wall's new position, the player steps in: the
                // old player cell becomes 5000, the coordinates advance and the new cell gets
                // 1000. Otherwise the player is detached here and handed to the wall object in
                // that cell through followGameObject and its PulseOn.
                if (Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high + highChangeIndex == high && Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide + wideChangeIndex == wide)
                {
                    Singleton<BaseConfigs>.GetInstance().mapArray[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide] = BaseConfigs.MAPTYPE_NONE;
                    Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide += wideChangeIndex;
                    Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high += highChangeIndex;
                    Singleton<BaseConfigs>.GetInstance().mapArray[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide] = BaseConfigs.MAPTYPE_PLAYER;
                }
                else
                {
                    Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().followGameObject = null;
                    PulseOff();
                    Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().followGameObject = Singleton<BaseConfigs>.GetInstance().mapObjects[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high + highChangeIndex][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide + wideChangeIndex];
                    Singleton<BaseConfigs>.GetInstance().mapObjects[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high + highChangeIndex][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide + wideChangeIndex].GetComponent<Obs_yiDongWall>().PulseOn();
                }
                break;
            // A 5000 cell ahead lets the player advance with the wall, moving their 1000 entry one
            // cell.
            case BaseConfigs.MAPTYPE_NONE:
                Singleton<BaseConfigs>.GetInstance().mapArray[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide] = BaseConfigs.MAPTYPE_NONE;
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide += wideChangeIndex;
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high += highChangeIndex;
                Singleton<BaseConfigs>.GetInstance().mapArray[Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().high][Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().wide] = BaseConfigs.MAPTYPE_PLAYER;
                break;
            default:
                // Any other cell ahead detaches the player, and the wall continues without them.
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().followGameObject = null;
                PulseOff();
                break;
        }
    }


    //墙体移动数据传递
    private void MoveBackChange()
    {
        // Only the nonzero component is negated; the else-if keeps a zero component at zero.
        if(highChangeIndex != 0)
        {
            highChangeIndex = -highChangeIndex;
        }else if(wideChangeIndex != 0)
        {
            wideChangeIndex = -wideChangeIndex;
        }

        // From the first reversal on, every wait before the next run is 2 s. InvokeRepeating
        // restarts the timer that InvoekeMove cancelled.
        stayTime = 2f;

        InvokeRepeating("InvoekeMove", stayTime, stayTime);
    }

    //修改移动参数
    private void MoveConfigs(float _time,Vector3 _movePos,string _callBackName)
    {
        // Uses iTween's time and position keys, so each step lasts 0.1 s whatever the distance.
        // With no oncompletetarget set, the Operation callback goes to the moved object, which is
        // this one.
        moveHas.Clear();

        moveHas.Add("time",_time);
        moveHas.Add("position",_movePos);
        moveHas.Add("oncomplete",_callBackName);
        moveHas.Add("easetype",iTween.EaseType.linear);
    }
}
