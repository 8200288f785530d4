/*
 * Moves the player one grid cell at a time across the level grid shared through
 * Singleton<BaseConfigs>. A drag or a WASD key picks a direction in ChangeMoveConfigs. Operation
 * then reads the code of the neighbouring mapArray cell and either stops, hits a block, dies,
 * teleports, finishes or steps on. A step runs the Move coroutine, which on arrival checks
 * bouncers and the side cells and calls Operation again, so a slide is a chain of one-cell Move
 * runs. Each input pushes the start cell onto lastHW, and a shielded death later glides the player
 * back to a cell picked from that list. InitState must run before any input so that high, wide and
 * mapType are set.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rewrites mapArray as the player goes: a cell it leaves becomes 5000 and the cell it enters holds
/// mapType, unless the code is one that DetectionCanChangeMapArray protects.
/// </summary>
public class PlayerCtrl : MonoBehaviourBase
{

    /// <summary>
    /// DEFAULT is set when a slide ends and after a revival; no case in PlayAnimation or PlayEffect
    /// matches it, so they keep the previous sprites and emitters.
    /// </summary>
    private enum MoveType { DEFAULT, LEFT, RIGHT, UP, DOWN }
    /// <summary>
    /// Starts at DOWN so that PlayAnimation in InitSomeConfig uses the down-facing frames before
    /// any input.
    /// </summary>
    private MoveType _moveType = MoveType.DOWN;

    /// <summary>
    /// Set once in Awake; when true, Update skips KeyControl, so only drag input is read.
    /// </summary>
    private bool isAndroid;
    private enum TouchMoveDir
    {
        idle,
        left,
        right,
        up,
        down
    }
    /// <summary>
    /// Code that UpdateMapHW writes into mapArray at the cell the player has just entered.
    /// </summary>
    private int mapType;
    /// <summary>
    /// Cleared by ChangeMoveConfigs and set again only on release, so one press-and-drag gives at
    /// most one direction change.
    /// </summary>
    private bool isCanTouchScreen = true;
    /// <summary>
    /// Set false when Operation starts a step, and true again at a stopping cell or at the end of a
    /// revival; both input paths check it.
    /// </summary>
    private bool isCanMove = true;
    /// <summary>
    /// True while a Move chain is running; ResetEffectPos moves smoke only then, and Move runs its
    /// landing steps only after Operation has set it back to false.
    /// </summary>
    private bool isMoveing = false;
    /// <summary>
    /// DetectionDie clears it so that one hit counts once; InvokeCanHit restores it 0.8 seconds
    /// after a revival, and ChangeMoveConfigs restores it at once on the next input.
    /// </summary>
    private bool isCanHit = true;
    /// <summary>
    /// Set when Operation steps onto a portal cell; Move reads it and clears it after arrival to
    /// perform the jump.
    /// </summary>
    private bool isChuanSong = false;
    /// <summary>
    /// Row and column of the player's cell in mapArray; the world position is (wide, y_change_num -
    /// high, 0), so a larger high sits lower on screen.
    /// </summary>
    [HideInInspector]
    public int high = 0, wide = 0;
    /// <summary>
    /// Per-step row and column offset set by ChangeMoveConfigs or TanSheChange; up is (-1, 0)
    /// because rows grow downward, and FuHuoChange zeroes both.
    /// </summary>
    private int highChangeIndex = 0, wideChangeIndex = 0;

    /// <summary>
    /// Grows during a slide, by 3 per passable cell while under 20 in Operation and by 50 per
    /// second inside Move, and drops back to pt_moveSpeed at every stop.
    /// </summary>
    private float moveSpeed = 2;//移动速度
    /// <summary>
    /// Base speed restored at every stop and after a revival.
    /// </summary>
    private float pt_moveSpeed = 2;//移动速度

    /// <summary>
    /// Applied by TanSheChange after a bouncer turns the player, and on arrival at a 5012 cell.
    /// </summary>
    private float tanShe_moveSpeed = 30;//弹射出去后的移动速度

    /// <summary>
    /// The child named item; InitSomeConfig scales it per role and the tilt coroutines rotate it.
    /// </summary>
    private GameObject item_gameObject;//Item
    /// <summary>
    /// The 5023 or 5024 block last bumped into; PulseOn is called when it is hit, and PulseOff is
    /// called on the next direction change, which also clears this field.
    /// </summary>
    [HideInInspector]
    public GameObject followGameObject;//跟踪

    //存储上次的坐标数据
    private List<int[]> lastHW = new List<int[]>();

    private GameUICtrl _gameUICtrl;//UI

    /// <summary>
    /// Registers this object with BaseConfigs, wires the shield button to UseHuDun and copies the
    /// saved role id into awakeRoleid, which InitSomeConfig reads. Every lookup here goes by name,
    /// so Canvas, EffectList and the children item, Shield and HuDunEffect must exist under these
    /// names. Multi-touch is turned off so that only the first finger is reported.
    /// </summary>
    void Awake()
    {
        Singleton<BaseConfigs>.GetInstance().player_gameObject = gameObject;
        _gameUICtrl = GameObject.Find("Canvas").GetComponent<GameUICtrl>();//获取游戏UI面板
        item_gameObject = transform.Find("item").gameObject;
        sprR_shield = transform.Find("Shield").GetComponent<SpriteRenderer>();
        btn_huDun = _gameUICtrl.gameObject.transform.Find("BG_daoJuLan/Image_huDun").
            GetComponent<Button>();//获取护盾按钮
        btn_huDun.onClick.AddListener(UseHuDun);//添加点击事件

        //设置角色id
        Singleton<BaseConfigs>.GetInstance().awakeRoleid = Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role;


        //设置是否是安卓环境
        if (Application.platform == RuntimePlatform.Android)
        {
            isAndroid = true;
        }
        else
        {
            isAndroid = false;
        }

        //屏蔽多点触控
        Input.multiTouchEnabled = false;

        huDunEffect = transform.Find("HuDunEffect").GetComponent<ParticleSystem>();

        effectList = GameObject.Find("EffectList").gameObject;
        smokeWhite_L = effectList.transform.Find("SmokeWhite_L").gameObject;
        smokeWhite_R = effectList.transform.Find("SmokeWhite_R").gameObject;
        smokeWhite_B = effectList.transform.Find("SmokeWhite_B").gameObject;
        smokeWhite_T = effectList.transform.Find("SmokeWhite_T").gameObject;
    }

    /// <summary>
    /// Sets the grid cell and the code the player leaves in mapArray, then reloads the role
    /// visuals; the transform is snapped to this cell only on the next ChangeMoveConfigs or
    /// ResetPlayerPostion.
    /// </summary>
    public void InitState(int _high, int _wide, int _mapType)
    {
        this.high = _high;
        this.wide = _wide;
        this.mapType = _mapType;
        InitSomeConfig();

    }
    /// <summary>
    /// Public and may run more than once, so the sprite lists are cleared first; without that,
    /// LoadAnimationSprite would append a second set of frames to each list.
    /// </summary>
    public void InitSomeConfig()
    {
        //清除角色图片数据
        tuoWeiSpriteList.Clear();
        move_leftSprites.Clear();
        move_rightSprites.Clear();
        move_upSprites.Clear();
        move_downSprites.Clear();
        animationSprites.Clear();

        //------------------------方块出场光效
        transform.Find("CuteDeath").gameObject.SetActive(true);
        // Plays the appear effect; PlayEffect hides it again when the first step begins.
        transform.Find("CuteDeath").GetComponentInChildren<ParticleSystem>().Play();

        // Roles 1005, 1006 and 1008 draw at 1.2 scale, 1004 at 1.1 and every other role at 1.
        switch (Singleton<BaseConfigs>.GetInstance().awakeRoleid)
        {
            case 1004:
                item_gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                break;
            case 1005:
                item_gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
            case 1006:
                item_gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
            case 1008:
                item_gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
            default:
                item_gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
        }

        // Frames must be loaded before PlayAnimation picks a list by _moveType.
        LoadAnimationSprite();
        PlayAnimation();

        //------初始化是否开护盾
        if (Singleton<ReadXml>.GetInstance().m_roleShop[Singleton<BaseConfigs>.GetInstance().awakeRoleid].
            skill_freeShield == 1)
        {
            // A role whose skill_freeShield is 1 starts shielded; otherwise the branch below turns
            // off a shield that is still on, so it does not carry into this setup.
            StartCoroutine(WaitForStartHuDun());
        }
        else if (Singleton<BaseConfigs>.GetInstance().isHuDun)//停止开启护盾
        {
            StopHuDun();
        }


        //-------------初始化是否有磁铁技能
        if (Singleton<ReadXml>.GetInstance().m_roleShop[Singleton<BaseConfigs>.GetInstance().awakeRoleid].
            skill_magnet == 1)
        {
            // Sets the magnet flag and shows its icon only for roles whose skill_magnet is 1, and
            // clears and hides both for every other role.
            Singleton<BaseConfigs>.GetInstance().isCanMagnet = true;
            _gameUICtrl.GetPanel("List_daoJu/BG_magnet").SetActive(true);
        }
        else
        {
            Singleton<BaseConfigs>.GetInstance().isCanMagnet = false;
            _gameUICtrl.GetPanel("List_daoJu/BG_magnet").SetActive(false);
        }

        //------------拖尾
        if (Singleton<ReadXml>.GetInstance().m_roleShop[Singleton<BaseConfigs>.GetInstance().awakeRoleid].
            tuoWei_spriteName != "-1")
        {
            // A tuoWei_spriteName of "-1" means no trail; otherwise three sprites with suffixes 1
            // to 3 are loaded, and CreatTuoWei picks one by Random.Range(0, 3), so the list must
            // hold exactly three.
            isCanTuoWei = true;
            tuoWei_obj = Resources.Load("Prefab/SceneObj/TuoWei") as GameObject;
            for (int i = 1; i < 4; i++)
            {
                tuoWeiSpriteList.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/TuoWei/" + Singleton<ReadXml>.GetInstance().m_roleShop[Singleton<BaseConfigs>.GetInstance().awakeRoleid].tuoWei_spriteName + i));
            }
            tuoWeiList = GameObject.Find("TuoWeiList");
        }
        else
        {
            isCanTuoWei = false;
            tuoWei_obj = null;
        }
    }
    private bool isCanTuoWei = false;
    private GameObject tuoWei_obj;
    private GameObject tuoWeiList;
    //*****************护盾技能
    private IEnumerator WaitForStartHuDun()
    {
        // Turns the shield on, then polls the flag each frame; when DetectionDie or StopHuDun
        // clears isHuDun, the loop ends and the shield icon and effect are hidden.
        Singleton<BaseConfigs>.GetInstance().isHuDun = true;
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_USESHIELD);
        huDunEffect.gameObject.SetActive(true);
        huDunEffect.Play();

        _gameUICtrl.GetPanel("List_daoJu/BG_shield").SetActive(true);
        while (Singleton<BaseConfigs>.GetInstance().isHuDun)
        {
            yield return null;
        }
        _gameUICtrl.GetPanel("List_daoJu/BG_shield").SetActive(false);
        huDunEffect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears the flag and hides the effect and icon at once; a running WaitForStartHuDun sees the
    /// cleared flag on its next frame and ends too.
    /// </summary>
    private void StopHuDun()
    {
        Singleton<BaseConfigs>.GetInstance().isHuDun = false;
        huDunEffect.gameObject.SetActive(false);
        _gameUICtrl.GetPanel("List_daoJu/BG_shield").SetActive(false);
    }

    private ParticleSystem huDunEffect;//护盾特效
    /// <summary>
    /// 使用护盾
    /// </summary>
    public void UseHuDun()
    {
        // Acts only when no shield is on and item 2002 has a count above zero. It does not set
        // isHuDun or change the count itself: it starts the ring animation and effect, and hands
        // _gameUICtrl.UseHuDun a callback that hides the effect.
        if (!Singleton<BaseConfigs>.GetInstance().isHuDun)
        {
            if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number > 0)
            {
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_USESHIELD);
                StartCoroutine(WaitUseHuDunAnimation());
                huDunEffect.gameObject.SetActive(true);
                huDunEffect.Play();
                _gameUICtrl.UseHuDun(() => { huDunEffect.gameObject.SetActive(false); });
            }
        }
    }
    private SpriteRenderer sprR_shield;
    /// <summary>
    /// Over about one second, since h_t adds real frame time, the ring grows from 0.01 to 2 scale
    /// while its alpha fades from 1 to 0.01. Lerp clamps h_t, so the overshoot on the last frame
    /// does no harm, and the end values are set exactly before the ring is hidden.
    /// </summary>
    private IEnumerator WaitUseHuDunAnimation()
    {
        float h_t = 0;
        sprR_shield.gameObject.SetActive(true);
        sprR_shield.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        sprR_shield.color = new Color(1, 1, 1, 1);
        while (h_t < 1)
        {
            h_t += Time.deltaTime;
            sprR_shield.transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.01f, 0.01f), new Vector3(2, 2, 2),
                h_t);
            sprR_shield.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.01f), h_t);
            yield return null;
        }
        sprR_shield.transform.localScale = new Vector3(2, 2, 2);
        sprR_shield.color = new Color(1, 1, 1, 0.01f);
        sprR_shield.gameObject.SetActive(false);
    }
    private Button btn_huDun;

    //--------------------------------动画
    /// <summary>
    /// 加载动画图片
    /// </summary>
    private void LoadAnimationSprite()
    {
        // Builds a five-frame ping-pong for each direction: the loops load indices 0, 1, 2 and
        // then 2, 1, so each list holds 0, 1, 2, 2, 1. For role 1004 the first left frame path is
        // Image/Player/1004/L1004_0.
        string path = "Image/Player/" + Singleton<BaseConfigs>.GetInstance().awakeRoleid + "/";
        string Spritename = Singleton<BaseConfigs>.GetInstance().awakeRoleid + "_";
        for (int i = 0; i < 3; i++)
        {
            move_leftSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "L" + Spritename + i));
            move_rightSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "R" + Spritename + i));
            move_upSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "U" + Spritename + i));
            move_downSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "D" + Spritename + i));
        }
        for (int i = 2; i > 0; i--)
        {
            move_leftSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "L" + Spritename + i));
            move_rightSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "R" + Spritename + i));
            move_upSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "U" + Spritename + i));
            move_downSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path + "D" + Spritename + i));
        }
    }
    private List<Sprite> animationSprites = new List<Sprite>();
    private List<Sprite> move_leftSprites = new List<Sprite>();
    private List<Sprite> move_rightSprites = new List<Sprite>();
    private List<Sprite> move_upSprites = new List<Sprite>();
    private List<Sprite> move_downSprites = new List<Sprite>();
    private List<Sprite> tuoWeiSpriteList = new List<Sprite>();//拖尾图片

    private SpriteRenderer spriteRenderer;//spr
    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnimation()
    {
        // The renderer is looked up lazily on the first call.
        if (spriteRenderer == null)
        {
            spriteRenderer=GetComponentInChildren<SpriteRenderer>();
        }
        // Cancelling first keeps a single repeating timer, since every direction change calls this
        // again.
        CancelInvoke("PlayAnimationInvoke");
        // The chosen list is shared by reference, not copied; DEFAULT matches no case and keeps
        // the current list.
        switch (_moveType)
        {
            case MoveType.LEFT:
                animationSprites = move_leftSprites;
                break;
            case MoveType.RIGHT:
                animationSprites = move_rightSprites;
                break;
            case MoveType.UP:
                animationSprites = move_upSprites;
                break;
            case MoveType.DOWN:
                animationSprites = move_downSprites;
                break;
        }
        // Advances one frame every 0.15 seconds; ani_sprite_index is not reset, so the new
        // direction starts at whatever index comes next.
        InvokeRepeating("PlayAnimationInvoke", 0f, 0.15f);
    }
    private int ani_sprite_index = 0;
    /// <summary>
    /// The timer keeps firing while the player is dead or paused but returns early, so the frame
    /// freezes.
    /// </summary>
    private void PlayAnimationInvoke()
    {
        //当主角已死亡时不播放
        if (Singleton<BaseConfigs>.GetInstance().isPlayerDie)
        {
            return;
        }
        //暂停
        if (Singleton<BaseConfigs>.GetInstance().isPause)
        {
            return;
        }
        // Wrapping before reading keeps the index in range even after the list was swapped for one
        // of another length or cleared; with an empty list nothing is drawn, but the index still
        // moves on.
        if (ani_sprite_index >= animationSprites.Count)
        {
            ani_sprite_index = 0;
        }

        if (animationSprites.Count > 0)
        {
            spriteRenderer.sprite = animationSprites[ani_sprite_index];
        }


        ani_sprite_index++;
    }



    private GameObject effectList;//特效列表
    private GameObject smokeWhite_L;
    private GameObject smokeWhite_R;
    private GameObject smokeWhite_B;
    private GameObject smokeWhite_T;
    /// <summary>
    /// Hides the appear effect and plays only the emitter for the direction, L for left, R for
    /// right, B for up and T for down, stopping the other three; DEFAULT changes no emitter.
    /// </summary>
    private void PlayEffect()
    {
        transform.Find("CuteDeath").gameObject.SetActive(false);
        switch (_moveType)
        {
            case MoveType.LEFT:
                ResetEffectPos();
                smokeWhite_L.GetComponentInChildren<ParticleSystem>().Play();
                smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();
                break;
            case MoveType.RIGHT:
                ResetEffectPos();
                smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_R.GetComponentInChildren<ParticleSystem>().Play();
                smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();
                break;
            case MoveType.UP:
                ResetEffectPos();
                smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_B.GetComponentInChildren<ParticleSystem>().Play();
                smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();
                break;
            case MoveType.DOWN:
                ResetEffectPos();
                smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
                smokeWhite_T.GetComponentInChildren<ParticleSystem>().Play();
                break;
        }
    }

    /// <summary>
    /// Move calls this every frame, so the active emitter follows the player; it does nothing once
    /// isMoveing is false.
    /// </summary>
    private void ResetEffectPos()
    {
        if (isMoveing)
        {
            if (_moveType == MoveType.LEFT)
            {
                smokeWhite_L.transform.position = transform.position;
            }
            else if (_moveType == MoveType.RIGHT)
            {
                smokeWhite_R.transform.position = transform.position;
            }
            else if (_moveType == MoveType.UP)
            {
                smokeWhite_B.transform.position = transform.position;
            }
            else if (_moveType == MoveType.DOWN)
            {
                smokeWhite_T.transform.position = transform.position;
            }
        }
    }

    /// <summary>
    /// 移动扭曲动画
    /// </summary>
    private void MoveRotateAni()
    {
        // Starts the tilt; ChangeMoveConfigs calls this only when the next cell is 5000.
        rmr_t = 0;
        StartCoroutine(WaitForMoveRotateAni());
    }

    private void ResetMoveRotateAni()
    {
        // Setting mr_t to 1 makes a tilt coroutine waiting at its yield leave its loop on the next
        // check, before the unwind starts.
        mr_t = 1;
        StartCoroutine(WaitForResetMoveRotateAni());
    }
    private float mr_t;//移动扭曲角度t
    /// <summary>
    /// Starts at 0; WaitForMoveRotateAni sets it to 45 on a coin flip and otherwise leaves its
    /// previous value.
    /// </summary>
    float mr_rAngle;//扭曲的角度

    private float rmr_t;//移动扭曲角度t
    private Vector3 curAngel;//目前角度
    private IEnumerator WaitForMoveRotateAni()
    {
        mr_t = 0;
        // Random.Range with int bounds 0 and 2 returns 0 or 1, so there is an even chance of
        // setting 45.
        if (Random.Range(0, 2) == 1)
        {
            mr_rAngle = 45f;
        }
        while (mr_t < 1)
        {

            // Rotates item about z from 0 to mr_rAngle over 0.3 seconds.
            mr_t += Time.deltaTime / 0.3f;
            transform.Find("item").localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, mr_rAngle), mr_t);
            yield return null;
        }
    }

    /// <summary>
    /// Captures the current angle and eases it back to zero over 0.3 seconds.
    /// </summary>
    private IEnumerator WaitForResetMoveRotateAni()
    {
        rmr_t = 0;
        curAngel = transform.Find("item").localEulerAngles;
        while (rmr_t < 1)
        {
            rmr_t += Time.deltaTime / 0.3f;
            transform.Find("item").localEulerAngles = Vector3.Lerp(curAngel, Vector3.zero, rmr_t);
            yield return null;
        }
    }

    /// <summary>
    /// Screen-space press position; each new press overwrites it.
    /// </summary>
    private Vector3 m_InputStartVec;//开始触摸屏幕时的位置
    private Vector3 m_InputFinalVec;//结束触摸屏幕时的位置

    /// <summary>
    /// Minimum drag in pixels along the dominant axis before a swipe counts.
    /// </summary>
    private float slideDis = 20;//滑动距离
    /// <summary>
    /// Uses the mouse API, which Unity also feeds from touches by default. While the button is
    /// held, the larger of the x and y displacements decides the axis, and that displacement must
    /// reach slideDis. Dragging from (100, 100) to (110, 130) gives dy 30 and dx 10, so the move is
    /// UP with offset (-1, 0); equal displacements fall to the horizontal branch.
    /// </summary>
    private void Control()
    {


        //点击触摸屏幕
        if (Input.GetMouseButtonDown(0))//鼠标光标
        {
            m_InputStartVec = Input.mousePosition;//记录开始点击的初始位置
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release re-arms input after ChangeMoveConfigs blocked it for the rest of the press.
            isCanTouchScreen = true;
        }

        if (isCanMove && isCanTouchScreen)
        {
            if (Input.GetMouseButton(0))//鼠标(手指)持续按下
            {
                // On the press frame the held check is also true, but the displacement is zero, so
                // nothing triggers until the finger moves.
                m_InputFinalVec = Input.mousePosition;

                float f_t_y = m_InputFinalVec.y - m_InputStartVec.y;
                float f_t_x = m_InputFinalVec.x - m_InputStartVec.x;
                if (Mathf.Abs(f_t_y) > Mathf.Abs(f_t_x))
                {
                    if (f_t_y >= slideDis)
                    {
                        _moveType = MoveType.UP;
                        ChangeMoveConfigs(-1, 0);
                        Operation();
                    }
                    else if (f_t_y < -slideDis)
                    {
                        _moveType = MoveType.DOWN;
                        ChangeMoveConfigs(1, 0);
                        Operation();
                    }

                }
                else
                {
                    if (f_t_x >= slideDis)
                    {

                        _moveType = MoveType.RIGHT;
                        ChangeMoveConfigs(0, 1);
                        Operation();
                    }
                    else if (f_t_x < -slideDis)
                    {

                        _moveType = MoveType.LEFT;
                        ChangeMoveConfigs(0, -1);
                        Operation();
                    }
                }
            }
        }

    }

    /// <summary>
    /// W, S, A and D give the same direction and offset as the matching swipe; keys are read only
    /// when not on Android.
    /// </summary>
    private void KeyControl()
    {
        if (isCanMove)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                _moveType = MoveType.UP;
                ChangeMoveConfigs(-1, 0);
                Operation();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                _moveType = MoveType.DOWN;
                ChangeMoveConfigs(1, 0);
                Operation();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                _moveType = MoveType.LEFT;
                ChangeMoveConfigs(0, -1);
                Operation();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                _moveType = MoveType.RIGHT;
                ChangeMoveConfigs(0, 1);
                Operation();
            }
        }
    }

    /// <summary>
    /// Input is ignored while dead, while paused or while isFangDaJing is set; a slide already
    /// under way goes on in its coroutine.
    /// </summary>
    void Update()
    {
        //当主角已经死亡时返回
        if (Singleton<BaseConfigs>.GetInstance().isPlayerDie)
        {
            return;
        }
        //暂停遇
        if (Singleton<BaseConfigs>.GetInstance().isPause)
        {
            return;
        }
        //当玩家放大镜放大时候
        if (Singleton<BaseConfigs>.GetInstance().isFangDaJing)
        {
            return;
        }

        if (isAndroid)
        {
            Control();
        }
        else
        {
            Control();
            KeyControl();
        }

    }

    /// <summary>
    /// 更改移动状态参数
    /// </summary>
    private void ChangeMoveConfigs(int _highchange, int _widechange)
    {
        // Runs before Operation on every input. Re-arming isCanHit here lets a new move count hits
        // at once, even if the InvokeCanHit due 0.8 seconds after a revival has not fired yet.
        if (!isCanHit)//启用碰撞检测
        {
            isCanHit = true;
        }
        PlayAnimation();
        // The start cell is stored before high and wide change; IsCanFuHuo later searches these
        // entries from newest to oldest.
        lastHW.Add(new int[2] { high, wide });//记录本位置
        isCanTouchScreen = false;

        if (followGameObject != null)
        {
            // Releases the block bumped by the previous move before the new one starts.
            followGameObject.GetComponent<Obs_yiDongWall>().PulseOff();
            followGameObject = null;
        }

        highChangeIndex = _highchange;
        wideChangeIndex = _widechange;
        // Snapping to the exact cell removes drift left by Translate; if y_change_num were 10, row
        // 3 and column 2 would give (2, 7, 0).
        transform.position = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0);//复原
        // The neighbour is indexed without a bounds check, so every cell the player can stand on
        // needs its neighbours inside the arrays.
        if (Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_NONE)//如果是个拐角触发
        {
            MoveRotateAni();
        }
    }

    /// <summary>
    /// 执行操作
    /// </summary>
    private void Operation()
    {

        //当角色已死亡时返回
        if (Singleton<BaseConfigs>.GetInstance().isPlayerDie)
        {
            return;
        }
        //当触控屏幕之后 角色开始执行移动操作
        switch (_moveType)
        {
            // Vector_move drives Translate in Move; each call sets it again from _moveType.
            case MoveType.LEFT:
                Vector_move = Vector3.left;
                break;
            case MoveType.RIGHT:
                Vector_move = Vector3.right;
                break;
            case MoveType.UP:
                Vector_move = Vector3.up;
                break;
            case MoveType.DOWN:
                Vector_move = Vector3.down;
                break;
        }


        // Decides the step from the code of the next cell. 5000, the portals, 5012, 5015 to 5018
        // and 99999 step onto that cell; every other code ends the slide, some with a side effect.
        // In every stopping case the player stays on its own cell.
        switch (Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex])
        {
            case BaseConfigs.MAPTYPE_NONE://移动块的标记  圆角可加速
                // Adds 3 per passable cell while the speed is below 20, on top of the 50 per
                // second that Move adds each frame; at 20 or more, only Move's gain applies.
                if (moveSpeed < 20)
                {
                    moveSpeed += 3f;
                }
                isCanMove = false;
                isMoveing = true;
                // UpdateMapHW must run before Move, because Move aims at the updated high and
                // wide.
                UpdateMapHW();
                StartCoroutine(Move());
                break;
            case BaseConfigs.MAPTYPE_WALL://停止块标记
                // 5001 ends the slide before that cell, and the player stays where it is.
                moveSpeed = pt_moveSpeed;
                isCanMove = true;
                isMoveing = false;
                break;
            case BaseConfigs.MAPTYPE_JIANCIWALL_LEFT://当为尖刺墙
            case BaseConfigs.MAPTYPE_JIANCIWALL_RIGHT:
            case BaseConfigs.MAPTYPE_JIANCIWALL_UP:
            case BaseConfigs.MAPTYPE_JIANCIWALL_DOWN:
            case BaseConfigs.MAPTYPE_JIANCIKUAI:
                moveSpeed = pt_moveSpeed;
                isCanMove = true;
                isMoveing = false;
                // Negating the offset passes the direction from the spike back toward the player:
                // moving right with (0, 1) passes (0, -1).
                Singleton<BaseConfigs>.GetInstance().mapObjects[high + highChangeIndex][wide + wideChangeIndex].
                            GetComponent<Obs_JianCiQiang>().Operation(-highChangeIndex, -wideChangeIndex);
                break;
            case BaseConfigs.MAPTYPE_GUAIWU_LR://撞上即死亡的块
            case BaseConfigs.MAPTYPE_GUAIWU_UD:
            case BaseConfigs.MAPTYPE_GENSUI:
            case BaseConfigs.MAPTYPE_PENHUO_BULLET:
            case BaseConfigs.MAPTYPE_DIANWANG_L:
            case BaseConfigs.MAPTYPE_DIANWANG_R:
            case BaseConfigs.MAPTYPE_DIANWANG_U:
            case BaseConfigs.MAPTYPE_DIANWANG_D:
                moveSpeed = pt_moveSpeed;
                isCanMove = true;
                isMoveing = false;
                // These codes kill on contact; DetectionDie decides between a revival and the end
                // panel.
                DetectionDie();
                break;
            case BaseConfigs.MAPTYPE_JIASU://当失重
                isCanMove = false;
                isMoveing = true;
                UpdateMapHW();
                StartCoroutine(Move());
                // UpdateMapHW has already moved high and wide onto the 5012 cell, so that cell is
                // rewritten as 5001 with a new sprite; the arrival check in
                // DetectionTanSheCallBack then sees 5001 and skips the 5012 speed change.
                if (Singleton<BaseConfigs>.GetInstance().isFollowing)
                {
                    Singleton<BaseConfigs>.GetInstance().isFollowing = false;
                    Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_WALL;
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].transform.Find("5012_01").GetComponent<SpriteRenderer>().sprite =
                        Resources.Load("Image/SceneObj/5001_Z_1", typeof(Sprite)) as Sprite;
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].transform.Find("5012_01").localScale = new Vector3(1.3f, 1.3f, 1.3f);
                }
                break;
            case BaseConfigs.MAPTYPE_TANSHE_LD://坠落块
            case BaseConfigs.MAPTYPE_TANSHE_RD:
            case BaseConfigs.MAPTYPE_TANSHE_LU:
            case BaseConfigs.MAPTYPE_TANSHE_RU:
                isCanMove = false;
                isMoveing = true;
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_HIT5015);
                UpdateMapHW();//更新地图
                StartCoroutine(Move());
                // After UpdateMapHW, [high][wide] is the bouncer just entered, and its animation
                // restarts from the first frame; the arrival check in Move turns the player.
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].GetComponentInChildren<Animator>().Play("5015",0,0);
                break;
            case BaseConfigs.MAPTYPE_BIANDA://当为地震块
                // Kills only while the block's isAttack is set; otherwise it stops the slide like
                // a wall.
                if (Singleton<BaseConfigs>.GetInstance().mapObjects[high + highChangeIndex][wide + wideChangeIndex].GetComponent<Obs_bianDa>().isAttack)
                {
                    //地震块向角色变大状态
                    DetectionDie();
                }
                else
                {
                    moveSpeed = pt_moveSpeed;
                    isCanMove = true;
                    isMoveing = false;
                }
                break;
            case BaseConfigs.MAPTYPE_YIDONGWALL_LR://跟踪石墩和移动石墙
            case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
                // Remembers the block so that the next ChangeMoveConfigs can call PulseOff on it.
                followGameObject = Singleton<BaseConfigs>.GetInstance().mapObjects[high + highChangeIndex][wide + wideChangeIndex];
                Singleton<BaseConfigs>.GetInstance().mapObjects[high + highChangeIndex][wide + wideChangeIndex].GetComponent<Obs_yiDongWall>().PulseOn();
                moveSpeed = pt_moveSpeed;
                isCanMove = true;
                isMoveing = false;
                break;
            case BaseConfigs.MAPTYPE_ENDPOINT://如果为空值代表是则游戏通关
                // Steps into the goal cell, then marks success and isPlayerDie; the flag makes
                // Move's loop stop after its next frame and blocks Update, Operation and the
                // sprite timer.
                UpdateMapHW();
                StartCoroutine(Move());
                Singleton<BaseConfigs>.GetInstance().isSuccess = true;
                Singleton<BaseConfigs>.GetInstance().isPlayerDie = true;
                _gameUICtrl.ShowPanel(BaseConfigs.UI_PANELNAME_ENDPANEL);
                break;
            default://传送门
                // Only the twenty portal codes 53010101 to 53010120 step in, setting isChuanSong
                // for Move; any other code that is not listed, including the 1000 left by a
                // revival, stops the slide.
                if (Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_01 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_02 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_03 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_04 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_05 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_06 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_07 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_08 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_09 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_10 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_11 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_12 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_13 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_14 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_15 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_16 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_17 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_18 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_19 ||
                    Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_CHUANSONGMEN_20)
                {
                    isChuanSong = true;
                    isCanMove = false;
                    isMoveing = true;
                    UpdateMapHW();
                    StartCoroutine(Move());
                }
                else
                {
                    moveSpeed = pt_moveSpeed;
                    isCanMove = true;
                    isMoveing = false;
                }
                break;
        }
    }
    /// <summary>
    /// 更新地图数据
    /// </summary>
    private void UpdateMapHW()
    {
        //先为当前位置设置可通过状态
        if (DetectionCanChangeMapArray())
        {
            // The cell being left gets a trail, becomes passable 5000 and loses its object
            // reference, unless DetectionCanChangeMapArray protects its code; protected cells keep
            // working on later passes.
            CreatTuoWei();
            Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;//改编地图灯数据
            Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
        }

        high += highChangeIndex;
        wide += wideChangeIndex;

        //再将新位置设置为已通过状态
        if (DetectionCanChangeMapArray())
        {
            // The entered cell takes mapType unless its code is protected; when the player later
            // leaves it, the block above turns it into 5000.
            Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
        }
    }

    /// <summary>
    /// Keeps one trail object per cell in tuoWei_list: the pool supplies it the first time the cell
    /// is left, and later passes only re-initialise it with a random one of the three sprites.
    /// </summary>
    private void CreatTuoWei()
    {
        if (isCanTuoWei)
        {
            if (Singleton<BaseConfigs>.GetInstance().tuoWei_list[high][wide] == null)
            {
                Singleton<BaseConfigs>.GetInstance().tuoWei_list[high][wide] =
                    MonoSingleton<Pool>.GetInstance().Creat(tuoWei_obj, new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0), tuoWeiList.transform);
            }
            Singleton<BaseConfigs>.GetInstance().tuoWei_list[high][wide].GetComponent<TuoWeiCtrl>().InitState(
                high, wide, tuoWeiSpriteList[Random.Range(0, 3)]);


        }
    }

    /// <summary>
    /// 检测移动方向四周有没有地震块
    /// </summary>
    private void DetectionMoveAround()
    {

        // After each step, checks the two cells beside the path: the rows above and below for left
        // or right moves, and the columns left and right for up or down moves. Only spike codes
        // 5003 to 5007 react, and DEFAULT checks nothing.
        switch (_moveType)
        {
            case MoveType.LEFT:
                DetectionMoveAroundMethod(1, 0);
                DetectionMoveAroundMethod(-1, 0);
                break;
            case MoveType.RIGHT:
                DetectionMoveAroundMethod(1, 0);
                DetectionMoveAroundMethod(-1, 0);
                break;
            case MoveType.UP:
                DetectionMoveAroundMethod(0, 1);
                DetectionMoveAroundMethod(0, -1);
                break;
            case MoveType.DOWN:
                DetectionMoveAroundMethod(0, 1);
                DetectionMoveAroundMethod(0, -1);
                break;
        }
    }

    /// <summary>
    /// The offset is negated for the spike, as in Operation: a spike one row below, at (1, 0),
    /// receives (-1, 0).
    /// </summary>
    private void DetectionMoveAroundMethod(int _high, int _wide)
    {
        switch (Singleton<BaseConfigs>.GetInstance().mapArray[high + _high][wide + _wide])
        {
            case BaseConfigs.MAPTYPE_JIANCIWALL_LEFT:
            case BaseConfigs.MAPTYPE_JIANCIWALL_RIGHT:
            case BaseConfigs.MAPTYPE_JIANCIWALL_UP:
            case BaseConfigs.MAPTYPE_JIANCIWALL_DOWN:
            case BaseConfigs.MAPTYPE_JIANCIKUAI:
                Singleton<BaseConfigs>.GetInstance().mapObjects[high + _high][wide + _wide].GetComponent<Obs_JianCiQiang>().Operation(-_high, -_wide);
                break;
        }
    }

    /// <summary>
    /// 检测是否可以更改地图数据
    /// </summary>
    /// <returns></returns>
    private bool DetectionCanChangeMapArray()
    {
        // Returns false for the portals, 5012, the bouncers 5015 to 5018, 5023, 5024, 5001 and
        // 99999, so UpdateMapHW and WaitForMoveFuHuo never overwrite those codes; every other
        // code, including 5000, 1000 and mapType, may be rewritten.
        switch (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide])
        {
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
            case BaseConfigs.MAPTYPE_JIASU:
            case BaseConfigs.MAPTYPE_TANSHE_LD:
            case BaseConfigs.MAPTYPE_TANSHE_RD:
            case BaseConfigs.MAPTYPE_TANSHE_LU:
            case BaseConfigs.MAPTYPE_TANSHE_RU:
            case BaseConfigs.MAPTYPE_YIDONGWALL_LR:
            case BaseConfigs.MAPTYPE_YIDONGWALL_UD:
            case BaseConfigs.MAPTYPE_WALL:
            case BaseConfigs.MAPTYPE_ENDPOINT:
                return false;
        }
        return true;
    }

    /// <summary>
    /// 检测弹射出去后的回调
    /// </summary>
    private void DetectionTanSheCallBack()
    {
        // Runs after each arrival, before DetectionMoveAround and Operation, so a turn set here is
        // what the next Operation uses. Each bouncer turns only two incoming directions: 5015
        // sends a leftward move up and a downward move right, 5016 sends rightward up and downward
        // left, 5017 sends leftward down and upward right, and 5018 sends rightward down and
        // upward left. Any other approach keeps the current offset.
        switch (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide])
        {
            case BaseConfigs.MAPTYPE_TANSHE_LD:
                if (wideChangeIndex == -1)
                {
                    TanSheChange(-1, 0, MoveType.UP);
                }
                else if (highChangeIndex == 1)
                {
                    TanSheChange(0, 1, MoveType.RIGHT);
                }
                break;
            case BaseConfigs.MAPTYPE_TANSHE_RD:
                if (wideChangeIndex == 1)
                {
                    TanSheChange(-1, 0, MoveType.UP);
                }
                else if (highChangeIndex == 1)
                {
                    TanSheChange(0, -1, MoveType.LEFT);
                }
                break;
            case BaseConfigs.MAPTYPE_TANSHE_LU:
                if (wideChangeIndex == -1)
                {
                    TanSheChange(1, 0, MoveType.DOWN);
                }
                else if (highChangeIndex == -1)
                {
                    TanSheChange(0, 1, MoveType.RIGHT);
                }
                break;
            case BaseConfigs.MAPTYPE_TANSHE_RU:
                if (wideChangeIndex == 1)
                {
                    TanSheChange(1, 0, MoveType.DOWN);
                }
                else if (highChangeIndex == -1)
                {
                    TanSheChange(0, -1, MoveType.LEFT);
                }
                break;
            case BaseConfigs.MAPTYPE_JIASU:
                // A 5012 cell only raises the speed for the steps that follow; the direction is
                // unchanged.
                moveSpeed = tanShe_moveSpeed;
                break;
        }
        //---------------------跟随块



        for (int i = 0; i < Singleton<BaseConfigs>.GetInstance().obs_genSuis.Count; i++)
        {
            if (Singleton<BaseConfigs>.GetInstance().obs_genSuis[i] != null)
            {
                if (Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().isCanFollow)
                {
                    Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().
                        moveIndexList.Add(new int[2] { high, wide });
                }
                else if (wide == Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().wide)
                {
                    Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().
                        StartOperation(true, high);
                }
                else if (high == Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().high)
                {
                    Singleton<BaseConfigs>.GetInstance().obs_genSuis[i].GetComponent<Obs_follow>().
                        StartOperation(false, wide);
                }
            }
        }
    }

    /// <summary>
    /// 弹射启程切换参数
    /// </summary>
    private void TanSheChange(int _highChangeIndex, int _wideChangeIndex, MoveType _v_moveType)
    {
        // _targetPos still holds the bouncer cell from the Move that just finished, so the snap
        // lands exactly on it before the new offset and direction take effect.
        transform.position = _targetPos;
        moveSpeed = tanShe_moveSpeed;
        highChangeIndex = _highChangeIndex;
        wideChangeIndex = _wideChangeIndex;
        _moveType = _v_moveType;
        PlayAnimation();
    }

    /// <summary>
    /// Loop control for Move: reaching 1 on arrival or death ends the loop, and FuHuoChange also
    /// sets it to end a Move that is still running.
    /// </summary>
    private float p_t = 0;//移动T值
    /// <summary>
    /// World position of the cell being entered, computed when Move starts.
    /// </summary>
    private Vector3 _targetPos;//目标X位置
    private Vector3 Vector_move;
    /// <summary>
    /// Animates one cell; UpdateMapHW has already advanced high and wide, so the target is the new
    /// cell.
    /// </summary>
    private IEnumerator Move()
    {
        PlayEffect();
        p_t = 0;
        _targetPos = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0);
        while (p_t < 1)
        {
            if (Singleton<BaseConfigs>.GetInstance().isPlayerDie)
            {
                p_t = 1;
            }
            // Speed rises by 50 per second during the step: at 60 frames per second a speed of 5
            // becomes about 5.83 and covers about 0.097 units in that frame.
            moveSpeed += Time.deltaTime * 50;
            transform.Translate(Vector_move * Time.deltaTime * moveSpeed);
            ResetEffectPos();
            // Arrival means the position has passed the target along the direction of travel; with
            // DEFAULT no branch matches, and only death ends the loop.
            if (_moveType == MoveType.LEFT)
            {
                if (transform.position.x <= _targetPos.x)
                {
                    p_t = 1;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.RIGHT)
            {
                if (transform.position.x >= _targetPos.x)
                {
                    p_t = 1;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.UP)
            {
                if (transform.position.y >= _targetPos.y)
                {
                    p_t = 1;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.DOWN)
            {
                if (transform.position.y <= _targetPos.y)
                {
                    p_t = 1;
                    ResetAfterMovePos();
                }
            }
            yield return null;
        }

        // The order matters: bouncers may change the offset, side spikes are triggered, and only
        // then does Operation look at the next cell.
        DetectionTanSheCallBack();
        DetectionMoveAround();
        if (isChuanSong)//传送门工作
        {
            isChuanSong = false;
            // The partner is the portal in obs_chuanSongMens whose object has the same name as
            // this cell's object but sits on a different cell. The player jumps there and
            // Operation goes on in the same direction; setting i to Count ends the search at the
            // first partner.
            for (int i = 0; i < Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens.Count; i++)
            {
                if (Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens[i].name ==
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].name)
                {
                    if (Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens[i].GetComponent<Obs_chuanSongMen>().high != Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].GetComponent<Obs_chuanSongMen>().high ||
                        Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens[i].GetComponent<Obs_chuanSongMen>().wide != Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide].GetComponent<Obs_chuanSongMen>().wide)
                    {
                        high = Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens[i].GetComponent<Obs_chuanSongMen>().high;
                        wide = Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens[i].GetComponent<Obs_chuanSongMen>().wide;
                        transform.position = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0);
                        i = Singleton<BaseConfigs>.GetInstance().obs_chuanSongMens.Count;
                        Operation();
                    }
                }
            }
        }
        else
        {
            Operation();
        }
        // Operation has just run; if it started another step, isMoveing is still true and this
        // block is skipped, so the landing effects, shake and DEFAULT come only at the final stop.
        if (isMoveing == false)
        {
            ResetMoveRotateAni();
            // 震动
            if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 1)
            {
                Singleton<BaseConfigs>.GetInstance().Shake();
            }
            transform.Find("CuteDeath").gameObject.SetActive(true);
            transform.Find("CuteDeath").GetComponentInChildren<ParticleSystem>().Play();
            transform.Find("item").localEulerAngles = new Vector3(0, 0, 0);
            _moveType = MoveType.DEFAULT;
        }

    }

    /// <summary>
    /// 重置主角位置
    /// </summary>
    public void ResetPlayerPostion()
    {
        // Puts the transform on the cell given by high and wide.
        transform.position = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0);
    }
    private void ResetAfterMovePos()
    {
        // If the next cell in the same direction is 5000, the slide will go on, so the overshoot
        // is kept and the smoke keeps playing; otherwise the player snaps to the cell and all four
        // emitters stop.
        if (Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_NONE)
        {
        }
        else
        {
            transform.position = _targetPos;
            smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
            smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
            smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
            smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matches on instance names, which Unity gives a (Clone) suffix when a prefab is
        // instantiated, so renaming a prefab changes what is caught. 4001 adds a point, 4002 a
        // star, 4003 a coin and 6001 shows the gift button, each destroying the pickup; 5021 calls
        // DetectionDie and stays in place.
        switch (other.gameObject.name)
        {
            case BaseConfigs.PHYSICSTYPE_POINT:
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_MONEY, AudioManage.GAMESCENE_PARENTTRAS);
                MonoSingleton<EffectManage>.GetInstance().CreatEffect(EffectManage.EAT_POINT, other.transform.position);
                Singleton<BaseConfigs>.GetInstance().currentPointNum += 1;
                Destroy(other.gameObject);
                break;
            case BaseConfigs.PHYSICSTYPE_STAR:
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_EATSTAR, AudioManage.GAMESCENE_PARENTTRAS);
                MonoSingleton<EffectManage>.GetInstance().CreatEffect(EffectManage.EAT_JINBI, other.transform.position);
                Singleton<BaseConfigs>.GetInstance().currentStarNum++;
                _gameUICtrl.SetStar(Singleton<BaseConfigs>.GetInstance().currentStarNum);
                Destroy(other.gameObject);
                break;
            case BaseConfigs.PHYSICSTYPE_JINBI:
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_MONEY, AudioManage.GAMESCENE_PARENTTRAS);
                MonoSingleton<EffectManage>.GetInstance().CreatEffect(EffectManage.EAT_JINBI, other.transform.position);
                Singleton<BaseConfigs>.GetInstance().currentJinBiNum++;
                _gameUICtrl.SetText_jinBiNum(Singleton<BaseConfigs>.GetInstance().currentJinBiNum.ToString());
                Destroy(other.gameObject);
                break;
            case BaseConfigs.PHYSICSTYPE_JIANCI://如果是火球攻击块则角色死亡
                DetectionDie();
                break;
            case BaseConfigs.PHYSICSTYPE_GIFT://碰到礼物
                MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_EATSTAR, AudioManage.GAMESCENE_PARENTTRAS);
                MonoSingleton<EffectManage>.GetInstance().CreatEffect(EffectManage.EAT_JINBI, other.transform.position);
                _gameUICtrl.ShowBtnGift();
                Destroy(other.gameObject);
                break;
        }
    }
    /// <summary>
    /// 检测玩家当前是否死亡
    /// </summary>
    public void DetectionDie()
    {
        // The guard makes each hit count once and ignores hits while already dead. Both branches
        // set isPlayerDie, which freezes input, Operation and the Move loop. With a shield, the
        // shield is used up and InvokeFuHuo revives after 1.2 seconds; without one, InvokeShowUI
        // shows the end panel after 1.2 seconds.
        if (!isCanHit || Singleton<BaseConfigs>.GetInstance().isPlayerDie)
        {
            return;
        }
        isCanHit = false;
        if (Singleton<BaseConfigs>.GetInstance().isHuDun)//如果是拥有护盾的状态
        {
         

            //载入角色死亡动画
            if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 1)
            {
                Handheld.Vibrate();
            }
            transform.Find("item").localEulerAngles = new Vector3(0, 0, 0);
            // Clearing the flag also ends the WaitForStartHuDun loop, which hides the shield icon.
            Singleton<BaseConfigs>.GetInstance().isHuDun = false;//先关闭下护盾
            MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_PDIE, AudioManage.GAMESCENE_PARENTTRAS);//撞击声音

            Singleton<BaseConfigs>.GetInstance().isPlayerDie = true;//传递控制
            transform.Find("Pow").gameObject.SetActive(true);
            transform.Find("Pow").GetComponentInChildren<ParticleSystem>().Play();
            Invoke("InvokeFuHuo", 1.2f);
        }
        else
        {
            //載入角色死亡動畫

            if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 1)
            {
                Handheld.Vibrate();
            }
            transform.Find("item").localEulerAngles = new Vector3(0, 0, 0);
            MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_PDIE, AudioManage.GAMESCENE_PARENTTRAS);//撞击声音
            Singleton<BaseConfigs>.GetInstance().isPlayerDie = true;//傳遞控制
            transform.Find("KaPow").gameObject.SetActive(true);
            transform.Find("KaPow").GetComponentInChildren<ParticleSystem>().Play();
            Invoke("InvokeShowUI", 1.2f);
        }
    }
    /// <summary>
    /// 复活
    /// </summary>
    private void InvokeFuHuo()
    {
        // Hides the Pow effect that DetectionDie started, then moves back.
        transform.Find("Pow").gameObject.SetActive(false);
        FuHuoChange();
    }
    /// <summary>
    /// 死亡并展示UI
    /// </summary>
    private void InvokeShowUI()
    {
        transform.Find("KaPow").gameObject.SetActive(false);
        _gameUICtrl.ShowPanel(BaseConfigs.UI_PANELNAME_ENDPANEL);
    }
    /// <summary>
    /// 是否可以撞击
    /// </summary>
    private void InvokeCanHit()
    {
        // Runs 0.8 seconds after a revival; _moveType is DEFAULT then unless a new input came in,
        // and in that case DetectionMoveAround checks nothing.
        isCanHit = true;
        DetectionMoveAround();
    }
    /// <summary>
    /// 返回上一个地图节点数据
    /// </summary>
    public void FuHuoChange()
    {
        // Picks a return cell from lastHW and glides there. A cell marked 1000 by an earlier
        // revival is turned back to 5000 before the player leaves it, and setting p_t to 1 ends
        // any Move loop still running on its next check.
        Singleton<BaseConfigs>.GetInstance().isPlayerDie = false;
        if (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] == BaseConfigs.MAPTYPE_PLAYER)
        {
            Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
        }
        highChangeIndex = 0; wideChangeIndex = 0;
        // No input is taken during the glide; WaitForMoveFuHuo allows it again when it lands.
        isCanMove = false;
        IsCanFuHuo();
        // If IsCanFuHuo accepts no entry, canReturnPosIndex keeps its previous value, 0 at first;
        // lastHW must hold at least one entry, or this index throws.
        high = lastHW[canReturnPosIndex][0];
        wide = lastHW[canReturnPosIndex][1];
        p_t = 1;
        StartCoroutine(WaitForMoveFuHuo());
    }
    /// <summary>
    /// Glides from the current position to the chosen cell over 0.2 seconds, then snaps exactly
    /// onto it.
    /// </summary>
    private IEnumerator WaitForMoveFuHuo()
    {
        Vector3 curPos = transform.position;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / 0.2f;
            transform.position =
                Vector3.Lerp(curPos, new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0), t);
            yield return null;
        }
        transform.position = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - this.high, 0);
        // Marks the landing cell 1000 unless its code is protected; a later revival turns it back
        // to 5000, and UpdateMapHW makes it 5000 when the player steps off.
        if (DetectionCanChangeMapArray())
        {
            Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_PLAYER;
        }
        transform.Find("CuteDeath").gameObject.SetActive(true);
        transform.Find("CuteDeath").GetComponentInChildren<ParticleSystem>().Play();
        transform.Find("item").localEulerAngles = new Vector3(0, 0, 0);
        _moveType = MoveType.DEFAULT;

        smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();

        // Input is allowed again from here, but hits count only after InvokeCanHit runs 0.8
        // seconds later or a new input re-arms them.
        isMoveing = false;
        isCanMove = true;
        moveSpeed = pt_moveSpeed;
        Invoke("InvokeCanHit", 0.8f);
    }
    /// <summary>
    /// Kept between calls and between loop passes; IsCanFuHuo does not reset it when it starts.
    /// </summary>
    private bool isCanReturnPos = true;//是否能返回
    /// <summary>
    /// Offsets for the 3 by 3 block checked around a candidate cell.
    /// </summary>
    private int[] fuHuoHWAround = new int[3] { -1, 0, 1 };
    /// <summary>
    /// Index into lastHW chosen by IsCanFuHuo.
    /// </summary>
    private int canReturnPosIndex;
    /// <summary>
    /// 判断是否可以复活
    /// </summary>
    private void IsCanFuHuo()
    {
        // Walks lastHW from newest to oldest and stops at the first accepted entry. An entry whose
        // cell is 5000 is tested with its whole 3 by 3 neighbourhood: all nine cells must be 5000
        // or 5001, and the first other code rejects it. For an entry at (4, 6) that means rows 3
        // to 5 and columns 5 to 7. An entry whose cell is not 5000 skips the test and is accepted
        // or rejected by whatever isCanReturnPos already held.
        for (int i = lastHW.Count - 1; i > -1; i--)
        {
            if (Singleton<BaseConfigs>.GetInstance().mapArray[lastHW[i][0]][lastHW[i][1]] == BaseConfigs.MAPTYPE_NONE)
            {
                for (int ii = 0; ii < fuHuoHWAround.Length; ii++)
                {
                    for (int iii = 0; iii < fuHuoHWAround.Length; iii++)
                    {
                        switch (Singleton<BaseConfigs>.GetInstance().mapArray[lastHW[i][0] + fuHuoHWAround[ii]][lastHW[i][1] + fuHuoHWAround[iii]])
                        {
                            case BaseConfigs.MAPTYPE_NONE:
                                isCanReturnPos = true;
                                break;
                            case BaseConfigs.MAPTYPE_WALL:
                                isCanReturnPos = true;
                                break;
                            default:
                                isCanReturnPos = false;
                                // Pushing both indices past the end breaks out of both inner
                                // loops.
                                ii = fuHuoHWAround.Length;
                                iii = fuHuoHWAround.Length;
                                break;
                        }
                    }
                }

            }
            if (isCanReturnPos)
            {
                canReturnPosIndex = i;
                i = -1;
            }
        }
    }
}
