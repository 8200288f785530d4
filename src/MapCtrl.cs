/*
 * Turns the stored tile layout for the current level into a scene grid held in BaseConfigs. Awake
 * resets the per-level flags in BaseConfigs, sizes mapArray, mapObjects and tuoWei_list to the
 * layout plus a 9-cell border on every side, and tiles the background.
 * CreatMapArray_MapObjects_LevelModel then copies each code into mapArray and instantiates the
 * matching prefab into mapObjects. Only after every cell exists does InitStateMapObjects
 * initialise each object, decorate some walls, mark pickup cells empty and collect followers and
 * portals. It ends by initialising the camera on the main camera, so the player prefab must
 * already be built by then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapCtrl : MonoBehaviour {

    public Text tex_progress;
    private int allHigh;  //总高度 关卡配置里有的
    /// <summary>
    /// Taken from the length of layout row 0; the copy loop reads every layout row up to this
    /// width.
    /// </summary>
    private int allWide;   //总宽度

    /// <summary>
    /// Map key used to index the layout tables; in level mode Awake replaces the default of 1 with
    /// the key mapped from the current level index.
    /// </summary>
    private int level = 1;   //当前关卡

    /// <summary>
    /// Blank border added around the layout, 9 cells on each side: a 10-row by 8-column layout
    /// becomes a 28 by 26 grid.
    /// </summary>
    private int aroundNum = 18;  //四周地图加的格子数
    /// <summary>
    /// Must stay half of aroundNum, because it is the offset from grid cell to layout cell: layout
    /// cell [0][0] sits at grid cell [9][9], and the last layout row ends exactly 9 cells before
    /// the grid edge.
    /// </summary>
    private int aroundHalf = 9;    //四周地图加的格子数的一半
    /// <summary>
    /// Five offsets from -2 to 2, so the wall decoration check covers the 5x5 block centred on a
    /// cell.
    /// </summary>
    private int[] around6X6 = new int[] { -2, -1, 0, 1, 2 };   //周围6*6格子数组
    void Awake() {
        // iTween keeps its pending tweens in a static list, so entries left from an earlier load
        // are dropped before this level starts any.
        iTween.tweens.Clear();   //清空未完成动画组
        // The per-level flags and counters live in the shared BaseConfigs singleton, so they are
        // reset before any map object reads them; levelAllPointNum is rebuilt from zero as coins
        // are counted in InitStateMapObjects.
        Singleton<BaseConfigs>.GetInstance().isSuccess = false;
        Singleton<BaseConfigs>.GetInstance().isPlayerDie = false;
        Singleton<BaseConfigs>.GetInstance().isPause = false;
        Singleton<BaseConfigs>.GetInstance().isFangDaJing = false;
        Singleton<BaseConfigs>.GetInstance().currentStarNum = 0;
        Singleton<BaseConfigs>.GetInstance().currentPointNum = 0;
        Singleton<BaseConfigs>.GetInstance().levelAllPointNum = 0;
        Singleton<BaseConfigs>.GetInstance().isHuDun = false;

        if (Singleton<BaseConfigs>.GetInstance().isLevelModel) {
            // currentLevel is mapped through m_mapIndexKey to the key of the stored layout; the
            // same key selects a reward layout when isRewardLevel is set.
            level = Singleton<BaseConfigs>.GetInstance().m_mapIndexKey[Singleton<BaseConfigs>.GetInstance().currentLevel];  //关卡
            if (Singleton<BaseConfigs>.GetInstance().isRewardLevel) {   //奖励关
                allHigh = Singleton<ReadXml>.GetInstance().m_rewardMap[level].itemList.Length;    //总 长度
                allWide = Singleton<ReadXml>.GetInstance().m_rewardMap[level].itemList[0].Length;  //总 宽度
            }
            else {
                allHigh = Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo[level].itemList.Length;    //总 长度
                allWide = Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo[level].itemList[0].Length;  //总 宽度
            }

            // Only the row arrays are sized here; each row's columns are allocated in
            // CreatMapArray_MapObjects_LevelModel. mapArray holds tile codes and mapObjects the
            // object standing on each cell, both indexed [row][column].
            Singleton<BaseConfigs>.GetInstance().mapArray = new int[allHigh + aroundNum][];    //地图数据数组
            Singleton<BaseConfigs>.GetInstance().mapObjects = new GameObject[allHigh + aroundNum][];     //地图对象数组
            Singleton<BaseConfigs>.GetInstance().tuoWei_list = new GameObject[allHigh + aroundNum][];     //拖尾数组

            Singleton<BaseConfigs>.GetInstance().obs_genSuis = new List<GameObject>();     //跟随物体集合
            Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens = new List<GameObject>();     //传送门集合

            // Total grid rows, which CreatItem uses to turn a row index into a world y so that row
            // 0 appears at the top of the map.
            Singleton<BaseConfigs>.GetInstance().y_change_num = allHigh + aroundNum;    //地图配置 y 轴变换参考

            // Integer division truncates before the float conversion: 20 layout rows give 38 / 19
            // = 2, and the loop's + 1 adds a third row of backgrounds to cover the remainder.
            float heightNum = (allHigh + aroundNum) / 19;   //地图背景要铺满整个地图需要多少个背景格子
            float widthNum = (allWide + aroundNum) / 10;   //地图背景要铺满整个地图需要多少个背景格子

            //创建地图背景
            for (int i = 0; i < heightNum + 1; i++) {
                for (int j = 0; j < widthNum + 1; j++) {
                    // (2j + 1) * 5.4 and (2i + 1) * 9.6 step by 10.8 and 19.2 units, the camera's
                    // design width and height, and put each piece at the centre of its slot: j = 0
                    // sits at x 5.4, j = 1 at 16.2.
                    CreatBg(new Vector3((j + j + 1) * 5.4f, (i + i + 1) * 9.6f, 0));   //创建格子
                }
            }
        }

        // Runs outside the level-mode branch and relies on the row arrays and y_change_num set
        // above.
        CreatMapArray_MapObjects_LevelModel();   //创建 地图数据,地图物体
    }

    void Start() {
        MonoSingleton<TimeManage>.GetInstance().InitEnergyState();   //启动计时器
    }
    /// <summary>
    /// 关卡模式 下创建
    ///创建地图 对象函数
    /// </summary>
    private void CreatMapArray_MapObjects_LevelModel() {
        // First pass: gives every cell a tile code and creates its object but initialises nothing,
        // because the second pass needs the objects of all neighbours to exist. Each row allocates
        // its column arrays before any of its cells are written.
        for (int x = Singleton<BaseConfigs>.GetInstance().mapArray.Length - 1; x > -1; x--) {  //行
            Singleton<BaseConfigs>.GetInstance().mapArray[x] = new int[allWide + aroundNum];
            Singleton<BaseConfigs>.GetInstance().mapObjects[x] = new GameObject[allWide + aroundNum];
            Singleton<BaseConfigs>.GetInstance().tuoWei_list[x] = new GameObject[allWide + aroundNum];
            for (int y = Singleton<BaseConfigs>.GetInstance().mapArray[x].Length - 1; y > -1; y--) { //列
                //读取xml 根据Key 赋值数组
                if (x >= aroundHalf && x < Singleton<BaseConfigs>.GetInstance().mapArray.Length - aroundHalf && y >= aroundHalf && y < Singleton<BaseConfigs>.GetInstance().mapArray[x].Length - aroundHalf) {
                    if (Singleton<BaseConfigs>.GetInstance().isRewardLevel) {   //奖励关
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = Singleton<ReadXml>.GetInstance().m_rewardMap[level].itemList[x - aroundHalf][y - aroundHalf];
                    }
                    else {
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo[level].itemList[x - aroundHalf][y - aroundHalf];
                    }
                }
                else {
                    // Every border cell gets code 0, so the switch below turns it into a wall.
                    Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = BaseConfigs.MAPTYPE_NONE_NOTALLOWED;
                }

                //创建 物体
                switch (Singleton<BaseConfigs>.GetInstance().mapArray[x][y]) {
                    // Code 0 is rewritten to 5001 once its wall exists, so the second pass treats
                    // border and code-0 cells as indestructible walls, initialises their Obs_wall
                    // and may decorate them.
                    case BaseConfigs.MAPTYPE_NONE_NOTALLOWED: //墙体
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5001");
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = BaseConfigs.MAPTYPE_WALL;  //加沙粒随机墙后 检测
                        break;
                    // Empty cell: no object is created, and mapObjects holds null for it.
                    case BaseConfigs.MAPTYPE_NONE:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = null;
                        break;
                    case BaseConfigs.MAPTYPE_WALL: //墙体不可破坏
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5001");
                        break;
                    // The four 5002 wall codes share one prefab; the code stays in mapArray and is
                    // handed to Obs_wall.InitState in the second pass.
                    case BaseConfigs.MAPTYPE_DIANWANG_L://墙体九块
                    case BaseConfigs.MAPTYPE_DIANWANG_R:
                    case BaseConfigs.MAPTYPE_DIANWANG_U:
                    case BaseConfigs.MAPTYPE_DIANWANG_D:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5002");
                        break;
                    // The goal creates two objects, but only the first is recorded in mapObjects;
                    // the goal overlay is just parented to the map.
                    case BaseConfigs.MAPTYPE_ENDPOINT: //终点
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/99999");
                        CreatItem(x, y, "SceneObj/99999_goal");
                        break;
                    case BaseConfigs.MAPTYPE_POINT: //金币九块
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/4001");
                        break;
                    case BaseConfigs.MAPTYPE_PLAYER: //主角
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "Player/1111");
                        break;
                    case BaseConfigs.MAPTYPE_STAR://狗
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/4002");
                        break;
                    // All five codes share one prefab, and Obs_JianCiQiang is later initialised
                    // without the code.
                    case BaseConfigs.MAPTYPE_JIANCIWALL_LEFT:// 尖刺墙
                    case BaseConfigs.MAPTYPE_JIANCIWALL_RIGHT:
                    case BaseConfigs.MAPTYPE_JIANCIWALL_UP:
                    case BaseConfigs.MAPTYPE_JIANCIWALL_DOWN:
                    case BaseConfigs.MAPTYPE_JIANCIKUAI:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5003");
                        break;
                    // Each of these codes has its own prefab named after the code, so 5009 loads
                    // Prefab/SceneObj/5009.
                    case BaseConfigs.MAPTYPE_PENHUO_LEFT:// 火炮墙
                    case BaseConfigs.MAPTYPE_PENHUO_RIGHT:
                    case BaseConfigs.MAPTYPE_PENHUO_UP:
                    case BaseConfigs.MAPTYPE_PENHUO_DOWN:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[x][y].ToString());
                        break;
                    case BaseConfigs.MAPTYPE_GIFT://小兵
                        Debug.Log("???");
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[x][y].ToString());
                        break;
                    case BaseConfigs.MAPTYPE_GUAIWU_LR:  // 怪物
                    case BaseConfigs.MAPTYPE_GUAIWU_UD:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5013");
                        break;
                    case BaseConfigs.MAPTYPE_YIDONGWALL_LR:// 移动墙
                    case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5023");
                        break;
                    // The twenty portal codes share one prefab; InitStateMapObjects later names
                    // each object after its code and passes the code to Obs_chuanSongMen.
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_01:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_02:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_03:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_04:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_05:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_06:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_07:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_08:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_09:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_10:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_11:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_12:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_13:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_14:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_15:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_16:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_17:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_18:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_19:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_20:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/5301");
                        break;
                    // Any other code loads a prefab named after itself, so each code that reaches
                    // here needs a Prefab/SceneObj asset of that name.
                    default:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y] = CreatItem(x, y, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[x][y].ToString());
                        break;
                }
            }
        }
        // 初始化 地图对应物数据
        InitStateMapObjects();
    }

    //初始化 地图对应物数据
    private void InitStateMapObjects() {
        // Second pass, run once every cell has its object: initialises each object with its row,
        // column and, for most kinds, its code. It also rewrites pickup cells to 5000 so that
        // later grid checks treat them as free; codes not listed here get no initialisation call.
        for (int x = 0; x < Singleton<BaseConfigs>.GetInstance().mapArray.Length; x++) {  //行
            for (int y = 0; y < Singleton<BaseConfigs>.GetInstance().mapArray[x].Length; y++) { //列
                // Portal codes are handled twice: this call initialises the portal, and the switch
                // case below names it and adds it to obs_chuanSongMens.
                if (Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_01 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_02 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_03 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_04 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_05 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_06 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_07 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_08 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_09 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_10 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_11 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_12 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_13 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_14 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_15 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_16 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_17 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_18 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_19 || Singleton<BaseConfigs>.GetInstance().mapArray[x][y] == BaseConfigs.MAPTYPE_CHUANSONGMEN_20) {
                    Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_chuanSongMen>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                }
                switch (Singleton<BaseConfigs>.GetInstance().mapArray[x][y]) { //各种物体
                    case BaseConfigs.MAPTYPE_WALL:   //墙体不可破坏
                    case BaseConfigs.MAPTYPE_DIANWANG_L://墙
                    case BaseConfigs.MAPTYPE_DIANWANG_R:
                    case BaseConfigs.MAPTYPE_DIANWANG_U:
                    case BaseConfigs.MAPTYPE_DIANWANG_D:
                        // A wall may show a random ZhuangShi sprite only if it and every in-grid
                        // cell of its 5x5 block are walls whose isCanCreatM is still true.
                        if (Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_wall>().isCanCreatM) { //可以创建砌墙
                            // Random.Range with ints excludes the upper bound, so this picks 0 to
                            // 19 and passes for 1 in 20 eligible walls.
                            if (Random.Range(0, 20) == 1) { //概率
                                bool isCreat = true;
                                //判断周围 是否有不可创建
                                for (int i = 0; i < around6X6.Length; i++) {
                                    for (int j = 0; j < around6X6.Length; j++) {
                                        // Cells outside the grid are skipped rather than counted
                                        // against the wall, so walls on the grid edge can still
                                        // qualify.
                                        if (x + around6X6[i] >= 0 && x + around6X6[i] < Singleton<BaseConfigs>.GetInstance().mapArray.Length && y + around6X6[j] >= 0 && y + around6X6[j] < Singleton<BaseConfigs>.GetInstance().mapArray[x].Length) {
                                            if (Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_L || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_R || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_U || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_D|| Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_WALL)  //周围是 可以创建砌墙体
                                            {
                                                // A neighbour already cleared by an earlier
                                                // decoration refuses this one, so two decorated
                                                // walls always differ by at least 5 in row or
                                                // column.
                                                if (Singleton<BaseConfigs>.GetInstance().mapObjects[x + around6X6[i]][y + around6X6[j]].GetComponent<Obs_wall>().isCanCreatM) {
                                                    isCreat = true;
                                                }
                                                else {
                                                    isCreat = false;
                                                    // Pushing both counters to the array length ends the
                                                    // two loops at once with isCreat false.
                                                    i = around6X6.Length;
                                                    j = around6X6.Length;
                                                }
                                            }
                                            else {   //周围不是 墙体不可创建
                                                // Any non-wall cell in the block, such as an empty
                                                // cell or a pickup, also refuses the decoration.
                                                isCreat = false;
                                                i = around6X6.Length;
                                                j = around6X6.Length;
                                            }
                                        }
                                    }
                                }

                                if (isCreat) {  //可以创建砌墙体
                                    //周围升级为不可创建
                                    for (int i = 0; i < around6X6.Length; i++) {
                                        for (int j = 0; j < around6X6.Length; j++) {
                                            if (x + around6X6[i] >= 0 && x + around6X6[i] < Singleton<BaseConfigs>.GetInstance().mapArray.Length && y + around6X6[j] >= 0 && y + around6X6[j] < Singleton<BaseConfigs>.GetInstance().mapArray[x].Length) {
                                                if (Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_L || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_R || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_U || Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_DIANWANG_D|| Singleton<BaseConfigs>.GetInstance().mapArray[x + around6X6[i]][y + around6X6[j]] == BaseConfigs.MAPTYPE_WALL) {
                                                    Singleton<BaseConfigs>.GetInstance().mapObjects[x + around6X6[i]][y + around6X6[j]].GetComponent<Obs_wall>().isCanCreatM = false;
                                                }
                                            }
                                        }
                                    }

                                    Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].transform.Find("ZhuangShi").gameObject.SetActive(true);
                                    // Random.Range(1, 4) returns 1 to 3, so the path ends in 01,
                                    // 02 or 03; a 2 loads Image/SceneObj/5001_M_02.
                                    Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/" + "5001" + "_" + "M" + "_" + string.Format("0{0}", Random.Range(1, 4)), typeof(Sprite)) as Sprite;
                                    Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sortingOrder = 50;
                                    // Half of the decorated walls are mirrored.
                                    if (Random.Range(0, 2) == 1) {
                                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().flipX = true;
                                    }
                                }
                            }
                        }
                        // Runs for every wall, decorated or not, with its current code.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_wall>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                        break;
                    case BaseConfigs.MAPTYPE_JIANCIWALL_LEFT:   // 尖刺墙
                    case BaseConfigs.MAPTYPE_JIANCIWALL_RIGHT:
                    case BaseConfigs.MAPTYPE_JIANCIWALL_UP:
                    case BaseConfigs.MAPTYPE_JIANCIWALL_DOWN:
                    case BaseConfigs.MAPTYPE_JIANCIKUAI:
                        // Spike walls receive this map object rather than their code.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_JianCiQiang>().InitState(x, y, this.gameObject);
                        break;
                    case BaseConfigs.MAPTYPE_PENHUO_LEFT:    // 火炮
                    case BaseConfigs.MAPTYPE_PENHUO_RIGHT:
                    case BaseConfigs.MAPTYPE_PENHUO_UP:
                    case BaseConfigs.MAPTYPE_PENHUO_DOWN:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_huoPao>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y], this.gameObject);
                        break;
                    case BaseConfigs.MAPTYPE_GUAIWU_LR:    // 怪物
                    case BaseConfigs.MAPTYPE_GUAIWU_UD:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_guaiWu>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                        break;
                    case BaseConfigs.MAPTYPE_POINT: //金币九块
                        // The cell is marked empty in mapArray while its object stays in
                        // mapObjects, so grid checks treat a coin cell as walkable;
                        // levelAllPointNum counts the coins in the level.
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = BaseConfigs.MAPTYPE_NONE;
                        Singleton<BaseConfigs>.GetInstance().levelAllPointNum++;

                        // A second object from 4001_yz is created on the same cell and handed to
                        // the coin's animation component; CreatItem places it under YZ, 0.35 units
                        // lower.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Prop_jinBiStarAnimation>().InitState(CreatItem(x, y, "SceneObj/4001_yz"));
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<PropHaveMagnet>().InitState();
                        break;
                    case BaseConfigs.MAPTYPE_STAR:
                    // These cells are likewise marked empty and get the same helper object, but
                    // they are not counted in levelAllPointNum.
                    case BaseConfigs.MAPTYPE_GIFT: //小兵
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = BaseConfigs.MAPTYPE_NONE;

                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Prop_jinBiStarAnimation>().InitState(CreatItem(x, y, "SceneObj/4001_yz"));
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<PropHaveMagnet>().InitState();
                        break;
                    // Marked empty and given only the magnet setup, without a helper object.
                    case BaseConfigs.MAPTYPE_JINBI:
                        Singleton<BaseConfigs>.GetInstance().mapArray[x][y] = BaseConfigs.MAPTYPE_NONE;

                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<PropHaveMagnet>().InitState();
                        break;
                    case BaseConfigs.MAPTYPE_BIANDA: //变大
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_bianDa>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                        break;
                    case BaseConfigs.MAPTYPE_GENSUI: //跟随
                        // Followers are collected in obs_genSuis as well as initialised.
                        Singleton<BaseConfigs>.GetInstance().obs_genSuis.Add(Singleton<BaseConfigs>.GetInstance().mapObjects[x][y]);
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_follow>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                        break;
                    case BaseConfigs.MAPTYPE_YIDONGWALL_LR://移动墙
                    case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<Obs_yiDongWall>().InitState(x, y, Singleton<BaseConfigs>.GetInstance().mapArray[x][y]);
                        break;
                    case BaseConfigs.MAPTYPE_PLAYER:
                        // The player is initialised with code 1000, and its cell keeps that code
                        // in mapArray.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].GetComponent<PlayerCtrl>().InitState(x, y, BaseConfigs.MAPTYPE_PLAYER);
                        break;
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_01:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_02:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_03:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_04:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_05:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_06:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_07:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_08:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_09:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_10:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_11:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_12:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_13:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_14:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_15:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_16:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_17:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_18:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_19:
                    case BaseConfigs.MAPTYPE_CHUANSONGMEN_20:
                        // Each portal object is named after its code string, such as 53010105, and
                        // collected in obs_chuanSongMens.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[x][y].name = Singleton<BaseConfigs>.GetInstance().mapArray[x][y].ToString();
                        Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens.Add(Singleton<BaseConfigs>.GetInstance().mapObjects[x][y]);
                        break;
                }
            }
        }
        // The camera is initialised only now, after the pass above has built the player it looks
        // up by tag.
        if (Camera.main.GetComponent<CameraOrthographicSize>()) {
            Camera.main.GetComponent<CameraOrthographicSize>().InitState();
        }
    }

    /// <summary>
    /// 创建物体函数
    /// </summary>
    /// <param name="_i">高</param>
    /// <param name="_j">宽</param>
    private GameObject CreatItem(int _i, int _j, string _prefabPath) {
        // Instantiate names the copy after the prefab with (Clone) appended, and the checks below
        // use that name to pick the parent. World x is the column and world y is y_change_num
        // minus the row, so in a 28-row grid cell [9][10] lands at (10, 19).
        GameObject item = GameObject.Instantiate(Resources.Load("Prefab/" + _prefabPath)) as GameObject;
        if (item.name == BaseConfigs.PHYSICSTYPE_POINT) {
            // Coins go under the Points child and their helper objects under YZ. SetParent keeps
            // the world position, and the position is then set explicitly.
            item.transform.SetParent(transform.Find("Points"), true);  //设置父级
            item.transform.position = new Vector3(_j, Singleton<BaseConfigs>.GetInstance().y_change_num - _i,0);
        }
        else if (item.name == "4001_yz(Clone)") {
            item.transform.SetParent(transform.Find("YZ"), true);  //设置父级
            // Helper objects sit 0.35 units below the cell position.
            item.transform.position = new Vector3(_j, Singleton<BaseConfigs>.GetInstance().y_change_num - _i - 0.35f, 0);
        }
        else {
            item.transform.SetParent(transform, true);  //设置父级
            item.transform.position = new Vector3(_j, Singleton<BaseConfigs>.GetInstance().y_change_num - _i,0);
        }
        return item;
    }

    /// <summary>
    /// 背景函数
    /// </summary>
    private void CreatBg(Vector3 _pos) {
        // Background pieces are parented to the map at the given world position and have no grid
        // entry.
        GameObject bgItem = GameObject.Instantiate(Resources.Load("Prefab/SceneObj/bg")) as GameObject;
        bgItem.transform.SetParent(transform, true);  //设置父级
        bgItem.transform.position = _pos;
    }
}
