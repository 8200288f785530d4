/*
 * Sets up one static wall tile from the shared map grid. InitState reads the four side neighbours
 * into two sets of flags: the showAround flags are true where a neighbour is not a wall-type cell,
 * and the haveWall flags are true where it is. It then uses them to pick a cross, T, L or plain
 * sprite with a rotation, turn on edge strips and inner corner pieces, maybe add a decoration, and
 * show spikes on map types 500201–500204. The sprite family alternates in a checkerboard by cell
 * parity. A decoration using the fifth sprite drifts forever through a pair of iTween callbacks
 * that share one Hashtable.
 */
using UnityEngine;
using System.Collections;

public class Obs_wall : MonoBehaviour {

    //韵律的四个方向
    private const string AROUND_LEFT = "5001_around_left";
    /// <summary>
    /// These four strings, together with AROUND_LEFT, are names of child objects holding the edge
    /// strip for each side; ChangeBian looks them up by name, activates them and reskins them.
    /// </summary>
    private const string AROUND_RIGHT = "5001_around_right";
    private const string AROUND_UP = "5001_around_up";
    private const string AROUND_DOWN = "5001_around_down";

    /// <summary>
    /// Reused iTween argument table; MoveConfig clears and refills it before every tween, so only
    /// one drift leg is configured at a time.
    /// </summary>
    private Hashtable moveHas = new Hashtable();

    private int randomIndex;

    //当前节点坐标
    private int high;
    /// <summary>
    /// Row (high) and column (wide) of this tile, indexed as mapArray[high][wide]; a smaller high
    /// is the row above.
    /// </summary>
    private int wide;

    //四周是否被显示
    private bool showAroundL = true;
    /// <summary>
    /// Side flags where true means that side faces a non-wall cell and gets an arm, edge strip or
    /// spike. They start true, and a neighbour outside the grid leaves its flag true.
    /// </summary>
    private bool showAroundR = true;
    private bool showAroundU = true;
    private bool showAroundD = true;

    //四个角是否被显示
    private bool haveWallL=true;
    /// <summary>
    /// Set from the same neighbours with the opposite sense: true means that side touches a
    /// wall-type cell. They also start true, so an off-grid side counts as a wall when placing
    /// inner corners.
    /// </summary>
    private bool haveWallR=true;
    private bool haveWallU=true;
    private bool haveWallD=true;

    private int mapType;

    private string iconPath;

    /// <summary>
    /// InitState reads this gate for the random decoration, so it must be set before that call.
    /// </summary>
    [HideInInspector]
    public bool isCanCreatM=true;



    //韵律的移动参数配置
    private float yunMoveX;
    /// <summary>
    /// Offset of the current drift leg, kept so MoveCallBack can travel its exact negation and
    /// bring the decoration back to its start.
    /// </summary>
    private float yunMoveY;


    /// <summary>
    /// mapArray must already be filled around this cell, since every step reads neighbours from it.
    /// The neighbour resets run first because the sprite, edge, corner and spike choices below all
    /// read the flags they set.
    /// </summary>
    public void InitState(int _high,int _wide,int _mapType)
    {
        this.high=_high;
        this.wide=_wide;
        this.mapType = _mapType;

        //重制墙四周的数据
        ResetLRAround(-1);
        ResetUDAround(-1);

        ResetLRAround(1);
        ResetUDAround(1);

        //重制斜角的数据
        ResetJiao(-1);
        ResetJiao(1);

        //配置墙体的图
        //十字节点
        if(showAroundL && showAroundR && showAroundU && showAroundD)
        {
            // Branches go from most open sides to fewest and the first match wins. For example,
            // with L, U and D open and R closed, the cross and the first two T tests fail and the
            // 180° T is used.
            ChangeIcon("5001_J3_1", "5001_J3_2", 0);
        }
        //T节点
        else if(showAroundL && showAroundR && showAroundU)
        {
            ChangeIcon("5001_J2_1", "5001_J2_2", 90);
        }else if(showAroundL && showAroundR && showAroundD)
        {
            ChangeIcon("5001_J2_1", "5001_J2_2", -90);
        }else if(showAroundL && showAroundU && showAroundD)
        {
            ChangeIcon("5001_J2_1", "5001_J2_2", 180);
        }else if(showAroundR && showAroundU && showAroundD)
        {
            ChangeIcon("5001_J2_1", "5001_J2_2", 0);
        }
        //L节点
        else if(showAroundL && showAroundU)
        {
            ChangeIcon("5001_J1_1", "5001_J1_2", 180);
        }else if(showAroundL && showAroundD)
        {
            ChangeIcon("5001_J1_1", "5001_J1_2", -90);
        }else if(showAroundR && showAroundU)
        {
            ChangeIcon("5001_J1_1", "5001_J1_2", 90);
        }else if(showAroundR && showAroundD)
        {
            ChangeIcon("5001_J1_1", "5001_J1_2", 0);
        }else
        {
            // Reached with zero or one open side, or with only opposite sides (L and R, or U and
            // D) open. The plain tile is drawn and each open side gets its own edge strip instead
            // of a shaped sprite.
            ChangeIcon("5001_1", "5001_2", 0, false);

            if(showAroundL == true)
            {
                ChangeBian(AROUND_LEFT);
            }
            if(showAroundR == true)
            {
                ChangeBian(AROUND_RIGHT);
            }
            if(showAroundU == true)
            {
                ChangeBian(AROUND_UP);
            }
            if(showAroundD == true)
            {
                ChangeBian(AROUND_DOWN);
            }
        }

        //配置四周的角  
        if(haveWallL && haveWallU)
        {
            // An inner corner needs walls on both sides that meet at that diagonal, and ShowJiao
            // then checks the diagonal cell itself. Arguments are (row change, column change), so
            // LU is up-left (-1,-1).
            ShowJiao(-1, -1, "5001_J4_LU");
        }
        if(haveWallL && haveWallD)
        {
            ShowJiao(1, -1, "5001_J4_LD");
        }
        if(haveWallR && haveWallU)
        {
            ShowJiao(-1, 1, "5001_J4_RU");
        }
        if(haveWallR && haveWallD)
        {
            ShowJiao(1, 1, "5001_J4_RD");
        }


        //配置外围装饰
        if(isCanCreatM == true)
        {
            // Only a tile closed on all four sides can be decorated. Random.Range(0,8) on ints
            // yields 0–7, a 1 in 8 chance, and Range(1,6) picks one of sprites 1–5.
            if(showAroundL == false && showAroundR == false && showAroundU == false && showAroundD == false)
            {
                int a = Random.Range(0,8);
                if(a == 0)
                {
                    transform.Find("ZhuangShi").gameObject.SetActive(true);
                    //更改装饰的图片
                    transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_Z_" + Random.Range(1,6), typeof(Sprite)) as Sprite;
                    // Only the fifth decoration is drawn at sorting order 51, made 80% opaque and
                    // set drifting.
                    if(transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sprite.name == "5001_Z_5")
                    {
                        transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sortingOrder = 51;
                        transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.8f);

                        Move();
                    }

                }
            }
        }

        //是否配置突起小脚

        switch(_mapType)
        {
            // Spike children appear only on map types 500201–500204, and only on sides whose
            // showAround flag is true.
            case BaseConfigs.MAPTYPE_DIANWANG_L:
            case BaseConfigs.MAPTYPE_DIANWANG_R:
            case BaseConfigs.MAPTYPE_DIANWANG_U:
            case BaseConfigs.MAPTYPE_DIANWANG_D:
                if(showAroundL == true)
                {
                    transform.Find("Ci_L").gameObject.SetActive(true);
                }
                if(showAroundR == true)
                {
                    transform.Find("Ci_R").gameObject.SetActive(true);
                }
                if(showAroundU == true)
                {
                    transform.Find("Ci_U").gameObject.SetActive(true);
                }
                if(showAroundD == true)
                {
                    transform.Find("Ci_D").gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// 韵律装饰的移动方法
    /// </summary>
    private void Move()
    {
        //初始化移动的参数
        yunMoveX = Random.insideUnitSphere.x * 2;
        // Each component comes from a separate unit-sphere sample scaled by 2, so each lies in
        // [-2, 2], and a new offset is drawn on every cycle.
        yunMoveY = Random.insideUnitSphere.y * 2;

        // Move and MoveCallBack name each other as oncomplete, forming an endless out-and-back
        // loop. The 0.1 is passed as iTween speed, not duration, so a longer offset takes longer.
        MoveConfig(0.1f,new Vector3(yunMoveX,yunMoveY,0), "MoveCallBack");
        iTween.MoveBy(transform.Find("ZhuangShi").gameObject, moveHas);
    }
    private void MoveCallBack()
    {
        MoveConfig(0.1f, new Vector3(-yunMoveX,-yunMoveY,0), "Move");
        iTween.MoveBy(transform.Find("ZhuangShi").gameObject, moveHas);
    }

    private void MoveConfig(float _time,Vector3 _targetPos,string _callBackName)
    {
        // Clearing first is required because Hashtable.Add throws on a key that is already
        // present.
        moveHas.Clear();
        //移动的速度
        moveHas.Add("speed",_time);
        //移动的量
        moveHas.Add("amount",_targetPos);
        //移动结束后执行的回调函数
        moveHas.Add("oncomplete",_callBackName);
        moveHas.Add("easetype",iTween.EaseType.linear);
        // The tween runs on the ZhuangShi child, so the callbacks must be sent to this object,
        // which holds Move and MoveCallBack.
        moveHas.Add("oncompletetarget",this.gameObject);
    }

    private void ChangeBian(string _b_name)
    {
        transform.Find(_b_name).gameObject.SetActive(true);

        // ran is 0–99, so the odds are 5% each for B_01, B_02, B_04 and B_05, 40% for B_03 (20–59)
        // and 40% for B_06 (60–99).
        int ran = Random.Range(0, 100);

        if (ran < 5)
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_01", typeof(Sprite)) as Sprite;
        }
        else if (ran >= 5 && ran < 10)
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_02", typeof(Sprite)) as Sprite;
        }
        else if (ran >= 10 && ran < 15)
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_04", typeof(Sprite)) as Sprite;
        }
        else if (ran >= 15 && ran < 20)
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_05", typeof(Sprite)) as Sprite;
        }
        else if (ran >= 20 && ran < 60)
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_03", typeof(Sprite)) as Sprite;
        }
        else
        {
            transform.Find(_b_name).GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_B_06", typeof(Sprite)) as Sprite;
        }
    }

    //修改图片的信息
    private void ChangeIcon(string _paths1, string _paths2, float _angle, bool _isShowLand = true)
    {
        // Checkerboard choice where equal row and column parity picks the first sprite. For
        // example, (2,4) or (3,5) uses _paths1 and (2,3) uses _paths2.
        if ((high % 2 == 0 && wide % 2 == 0) || (high % 2 == 1 && wide % 2 == 1))
        {
            iconPath = "Image/SceneObj/" + _paths1;
        }else
        {
            iconPath = "Image/SceneObj/" + _paths2;
        }

        transform.Find("item").GetComponent<SpriteRenderer>().sprite = Resources.Load(iconPath, typeof(Sprite)) as Sprite;
        // The rotation is absolute around z, replacing any earlier rotation of the child.
        transform.Find("item").gameObject.transform.eulerAngles = new Vector3(0,0,_angle);
    }

    //显示四周的小角
    private void ShowJiao(int _highCh, int _wideCh, string _itemName)
    {
        // The row bound is mapArray.Length and the column bound is the length of this tile's own
        // row. A diagonal off the grid shows no corner.
        if(high + _highCh >= 0 && high + _highCh != Singleton<BaseConfigs>.GetInstance().mapArray.Length && wide + _wideCh >= 0 && wide + _wideCh != Singleton<BaseConfigs>.GetInstance().mapArray[high].Length)
        {
            // The corner piece is shown only when the diagonal cell is not one of the wall types,
            // i.e. the two walls meet around an open cell.
            switch(Singleton<BaseConfigs>.GetInstance().mapArray[high + _highCh][wide + _wideCh])
            {
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                case BaseConfigs.MAPTYPE_WALL:
                    break;
                default:
                    gameObject.transform.Find(_itemName).gameObject.SetActive(true);
                    break;
            }
        }
    }

    //设置四周状态(左右)
    private void ResetLRAround(int _indexChange)
    {
        // An off-grid neighbour skips the switch, so the flag keeps its current value.
        if(wide + _indexChange >=0 && wide + _indexChange != Singleton<BaseConfigs>.GetInstance().mapArray[high].Length)
        {
            switch(Singleton<BaseConfigs>.GetInstance().mapArray[high][wide + _indexChange])
            {
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                case BaseConfigs.MAPTYPE_WALL:
                    if (_indexChange == -1)
                    {
                        showAroundL = false;
                    }
                    else
                    {
                        showAroundR = false;
                    }
                    break;
                default:
                    if (_indexChange == -1)
                    {
                        showAroundL = true;
                    }
                    else
                    {
                        showAroundR = true;
                    }
                    break;
            }
        }
    }

    private void ResetUDAround(int _indexChange)
    {
        if(high + _indexChange >=0 && high + _indexChange != Singleton<BaseConfigs>.GetInstance().mapArray.Length)
        {
            switch(Singleton<BaseConfigs>.GetInstance().mapArray[high + _indexChange][wide])
            {
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                case BaseConfigs.MAPTYPE_WALL:
                    if (_indexChange == -1)
                    {
                        showAroundU = false;
                    }
                    else
                    {
                        showAroundD = false;
                    }
                    break;
                default:
                    if (_indexChange == -1)
                    {
                        showAroundU = true;
                    }
                    else
                    {
                        showAroundD = true;
                    }
                    break;
            }
        }
    }

    //重制斜角墙的状态
    private void ResetJiao(int _indexChange)
    {
        // One call sets haveWallU or haveWallD from the row neighbour and haveWallL or haveWallR
        // from the column neighbour, with the opposite sense to the showAround flags.
        if(high + _indexChange >= 0 && high + _indexChange != Singleton<BaseConfigs>.GetInstance().mapArray.Length)
        {
            switch(Singleton<BaseConfigs>.GetInstance().mapArray[high + _indexChange][wide])
            {
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                case BaseConfigs.MAPTYPE_WALL:
                    if (_indexChange == -1)
                    {
                        haveWallU = true;
                    }
                    else
                    {
                        haveWallD = true;
                    }
                    break;
                default:
                    if (_indexChange == -1)
                    {
                        haveWallU = false;
                    }
                    else
                    {
                        haveWallD = false;
                    }
                    break;
            }
        }

        if(wide + _indexChange >= 0 && wide + _indexChange != Singleton<BaseConfigs>.GetInstance().mapArray[high].Length)
        {
            switch(Singleton<BaseConfigs>.GetInstance().mapArray[high][wide + _indexChange])
            {
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                case BaseConfigs.MAPTYPE_WALL:
                    if (_indexChange == -1)
                    {
                        haveWallL = true;
                    }
                    else
                    {
                        haveWallR = true;
                    }
                    break;
                default:
                    if (_indexChange == -1)
                    {
                        haveWallL = false;
                    }
                    else
                    {
                        haveWallR = false;
                    }
                    break;
            }
        }
    }
}
