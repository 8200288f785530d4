/*
 * Builds the level scene on Awake: it plays the music, picks one of three map levels at random,
 * and fills the shared BaseConfigs grids mapArray (cell ids) and mapObjects (spawned objects) from
 * ReadXml's data for that level. A first pass instantiates a prefab per cell, starting from the
 * bottom row. A second pass needs every cell to exist: it initialises players and 5001 tiles and
 * randomly places decorations that keep a clear square around them. It then initialises the
 * optional camera sizer and hides the sea object, and Awake centres the main camera over the grid.
 */
using UnityEngine;

public class LoadMapCtrl : MonoBehaviour {

	/// <summary>
	/// The map array.
	/// </summary>
	public int[][] mapArray;
	
	/// <summary>
	/// The map objects.
	/// </summary>
	public GameObject[][] mapObjects;

    public GameObject obj_sea;

    /// <summary>
    /// This is a running count of players; it is incremented before use, so the first player gets
    /// 1.
    /// </summary>
    private int p_eff_index = 0;
    /// <summary>
    /// This value is replaced in Awake before any use.
    /// </summary>
    private int level = 100002;
    /// <summary>
    /// The offsets run from -2 to 2, giving a 5×5 window centred on a cell for the decoration
    /// checks.
    /// </summary>
    private int[] around6X6 = new int[]{-2,-1,0,1,2};

    /// <summary>
    /// 加载地图数据
    /// </summary>
    private void Awake ()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_BGM);
        // Random.Range with ints excludes the upper bound, so the suffix is 1–3 and the level is
        // 100001, 100002 or 100003, and each of these must exist in m_loadMap.
        level = int.Parse("10000" + Random.Range(1,4));
		//新建装有地图一维数组的二维数组对象
		Singleton<BaseConfigs>.GetInstance().mapArray = new int[Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList.Length][];
		//新建装有地图物体的二维数组对象
		Singleton<BaseConfigs>.GetInstance().mapObjects = new GameObject[Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList.Length][];
		//y不变量的数值
		Singleton<BaseConfigs>.GetInstance().y_change_num = Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList.Length;
		//对地图数据层面初始化
		CreatMapArray_MapObjects_LevelModel();
		//调整摄像机的位置
		Camera.main.transform.position = new Vector3(Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList[0].Length * 0.5f - 0.5f, Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList.Length * 0.5f + 0.5f, -10);
	
	}

	/// <summary>
	/// 创建地图对象并返回地图数据的二维数组
	/// </summary>
	private void CreatMapArray_MapObjects_LevelModel()
	{
		// Every row is sized from row 0's length, so every row of the level data must be at least
		// that long, or reading itemList[i][j] goes out of range.
		for (int i = Singleton<BaseConfigs>.GetInstance().mapArray.Length-1; i > -1 ; i--) 
		{
			//给一维数组分配内存
			Singleton<BaseConfigs>.GetInstance().mapArray[i] = new int[Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList[0].Length];
			Singleton<BaseConfigs>.GetInstance().mapObjects[i] = new GameObject[Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList[0].Length];
			
			for (int j = Singleton<BaseConfigs>.GetInstance().mapArray[i].Length-1; j > -1; j--) 
			{	
				//读取二维数组地图数据分配进地图数组
				Singleton<BaseConfigs>.GetInstance().mapArray[i][j] = Singleton<ReadXml>.GetInstance().m_loadMap[level].itemList[i][j];
				//制作地图对象分配进地图物体一维数组
				switch(Singleton<BaseConfigs>.GetInstance().mapArray[i][j])
				{
				// Id 1000 spawns the player prefab.
				case BaseConfigs.MAPTYPE_PLAYER:
					Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i,j,"Player/LoadPlayer");
					break;
				// Id 5000 cells get no object, and the second pass skips them.
				case BaseConfigs.MAPTYPE_NONE:	
					Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = null;
					break;
                // These ids, 1001, 1002 and the default case all load the prefab named after the
                // id under SceneObj.
                case BaseConfigs.MAPTYPE_DIANWANG_L:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                case BaseConfigs.MAPTYPE_DIANWANG_R:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                case BaseConfigs.MAPTYPE_DIANWANG_U:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                case BaseConfigs.MAPTYPE_DIANWANG_D:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                // Id 0 cells become 5001 tiles, and the id is rewritten so the second pass and the
                // decoration checks treat them like any other 5001 cell.
                case BaseConfigs.MAPTYPE_NONE_NOTALLOWED:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/5001" );
                    Singleton<BaseConfigs>.GetInstance().mapArray[i][j] = BaseConfigs.MAPTYPE_WALL;
				    break;
                case 1001:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                case 1002:
                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
                    break;
                default:
					Singleton<BaseConfigs>.GetInstance().mapObjects[i][j] = CreatItem(i, j, "SceneObj/" + Singleton<BaseConfigs>.GetInstance().mapArray[i][j].ToString());
					break;
				}
					
			}
		}
        //初始化地图状态(包括自身周边的地图状态)
		InitStateMapObjects();
	}

    /// <summary>
    /// This second pass starts from the top row and must run after every cell is created, because
    /// the decoration check reads neighbours on all sides. Only ids 1000 and 5001 are initialised
    /// here.
    /// </summary>
    private void InitStateMapObjects()
    {
        for (int i = 0; i < Singleton<BaseConfigs>.GetInstance().mapArray.Length; i++)
        {
            for (int j = 0; j < Singleton<BaseConfigs>.GetInstance().mapArray[i].Length; j++)
            {
                int mapID = Singleton<BaseConfigs>.GetInstance().mapArray[i][j];
                switch (mapID)
                {
                    case BaseConfigs.MAPTYPE_PLAYER:
                        p_eff_index++;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].GetComponent<LoadPlayerCtrl>().InitState(i, j, BaseConfigs.MAPTYPE_PLAYER,p_eff_index);
                        break;
                    case BaseConfigs.MAPTYPE_WALL:
                        //初始化不能出现装饰地图块的正方形条件
                        if (Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].GetComponent<Obs_wall>().isCanCreatM){
                            // A 5001 tile that may still carry a decoration gets one with a
                            // 1-in-20 chance.
                            if (Random.Range(0, 20) == 1){
                                // Every in-bounds cell within two steps must be a decorable id
                                // (500201–500204 or 5001) and still have isCanCreatM set. The
                                // first failure sets u and v to the array length, which ends both
                                // loops. Cells off the grid are ignored, so edge tiles can still
                                // qualify.
                                bool canCreat = true;
                                //优先判断装饰块是否可以放置在此
                                for (int u = 0; u < around6X6.Length; u++)
                                {
                                    for (int v = 0; v < around6X6.Length; v++)
                                    {
                                        //当前大于等于0取反为true并安全检测条件
                                        if ((i + around6X6[u] >= 0 && i + around6X6[u] < Singleton<BaseConfigs>.GetInstance().mapArray.Length) && (j + around6X6[v] >= 0 && j + around6X6[v] < Singleton<BaseConfigs>.GetInstance().mapArray[i].Length))
                                        {
                                            if (Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_L || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_R || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_U || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_D || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_WALL)
                                            {
                                                if (Singleton<BaseConfigs>.GetInstance().mapObjects[i + around6X6[u]][j + around6X6[v]].GetComponent<Obs_wall>().isCanCreatM)
                                                {
                                                    canCreat = true;
                                                }
                                                else {
                                                    canCreat = false;
                                                    u = around6X6.Length;
                                                    v = around6X6.Length;
                                                }
                                                
                                            }else {
                                                canCreat = false;
                                                u = around6X6.Length;
                                                v = around6X6.Length;
                                            }
                                        }
                                    }
                                }
                             
                                //可以运行按正方形合法条件出现装饰块
                                if(canCreat){
                                    // On success, every decorable cell in the window, the centre
                                    // included, has isCanCreatM cleared, so any later candidate
                                    // whose window reaches them fails. Example: a decoration at
                                    // (5,5) marks rows 3–7 and columns 3–7. A candidate at (5,9)
                                    // sees (5,7) and is rejected, while (5,10) can still pass.
                                    for (int u = 0; u < around6X6.Length; u++)
                                    {
                                        for (int v = 0; v < around6X6.Length; v++)
                                        {
                                            //当前大于等于0取反为true并安全检测条件
                                            if ((i + around6X6[u] >= 0 && i + around6X6[u] < Singleton<BaseConfigs>.GetInstance().mapArray.Length) && (j + around6X6[v] >= 0 && j + around6X6[v] < Singleton<BaseConfigs>.GetInstance().mapArray[i].Length))
                                            {
                                                if (Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_L || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_R || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_U || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_DIANWANG_D || Singleton<BaseConfigs>.GetInstance().mapArray[i + around6X6[u]][j + around6X6[v]] == BaseConfigs.MAPTYPE_WALL)
                                                {
                                                    Singleton<BaseConfigs>.GetInstance().mapObjects[i + around6X6[u]][j + around6X6[v]].GetComponent<Obs_wall>().isCanCreatM = false;
                                                }else {
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    // The tile prefab must have a ZhuangShi child. Its sprite is
                                    // one of three variants under Image/SceneObj, drawn at sorting
                                    // order 50 and mirrored with a 1-in-2 chance.
                                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].transform.Find("ZhuangShi").gameObject.SetActive(true);
                                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/SceneObj/5001_M_0" + Random.Range(1,4).ToString(), typeof(Sprite)) as Sprite;
                                    Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().sortingOrder = 50;
                                    if (Random.Range(0, 2) == 1)
                                    {
                                        Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].transform.Find("ZhuangShi").GetComponent<SpriteRenderer>().flipX = true;
                                    }
                                }
                            }
                        }

                        // Each 5001 cell is initialised with its position and id whether or not it
                        // was decorated.
                        Singleton<BaseConfigs>.GetInstance().mapObjects[i][j].GetComponent<Obs_wall>().InitState(i,j,Singleton<BaseConfigs>.GetInstance().mapArray[i][j]);
                        break;
                }
            }
        }

        // The camera sizer is optional; without it this step is skipped.
        if (Camera.main.GetComponent<CameraOrthographicSize>())
        {
            Camera.main.GetComponent<CameraOrthographicSize>().InitState();
        }

        // obj_sea must be assigned in the Inspector.
        obj_sea.SetActive(false);
    }

    private GameObject CreatItem(int _i,int _j,string _prefabPath)
	{
		// Resources.Load returns null for a missing path, and instantiating null throws, so every
		// id that reaches here needs a prefab under Resources/Prefab.
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/" + _prefabPath));
        go.transform.SetParent(transform, true);
		// Column j becomes x and row i becomes y = rows − i, so row 0 sits at the top. Example: a
		// 10-row by 8-column map puts (0,0) at (0,10) and (9,7) at (7,1), and Awake then places
		// the camera at (3.5, 5.5), the midpoint of those.
		go.transform.position = new Vector3(_j,Singleton<BaseConfigs>.GetInstance().y_change_num - _i,0);
		return go;
	}
}
