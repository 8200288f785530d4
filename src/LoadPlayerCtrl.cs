/*
 * Makes a decorative character wander a tile grid at random, with walking frames and trailing
 * smoke. InitState records the cell (high is the row, wide the column), loads one of eight random
 * sprite sets, and starts two repeating timers: a 0.15 s frame loop and a 0.5 s step decision.
 * Each decision picks a direction, snaps to the current cell and asks Operation whether the
 * neighbouring cell in the shared mapArray is open. If it is, the row and column advance and the
 * Move coroutine slides the sprite there, then calls Operation again, so the character keeps going
 * straight until it meets a 5001 cell. isCanMove stays false during that run, so the 0.5 s timer
 * cannot start a second coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadPlayerCtrl : MonoBehaviour
{
    /// <summary>
    /// 地图类型
    /// </summary>
    private int mapType;
    /// <summary>
    /// DEFAULT is set only when a run ends against a blocked cell; PlayAnimation then keeps the
    /// frame list it already had, and PlayEffect does nothing.
    /// </summary>
    private enum MoveType { DEFAULT, LEFT, RIGHT, UP, DOWN }
    private MoveType _moveType = MoveType.DOWN;
    private Vector3 _targetPos;
    /// <summary>
    /// Cleared for the whole straight run and set again only when Operation finds a blocked cell,
    /// which is what lets InvokeOperation choose a new direction.
    /// </summary>
    private bool isCanMove = true;
    /// <summary>
    /// True while the sprite is sliding between cells; ResetEffectPos moves smoke only while it is
    /// set, and Move checks it after the run to decide whether to play the stop effect.
    /// </summary>
    private bool isMoveing;
    /// <summary>
    /// Units per second; cells are one unit apart, so at 15 a single step lasts about 1/15 s.
    /// </summary>
    private float moveSpeed = 15f;
    /// <summary>
    /// The value moveSpeed is reset to whenever a run stops.
    /// </summary>
    private float pt_moveSpeed = 15f;
    private Vector3 vec_move;
    /// <summary>
    /// Grid row of the character; larger rows sit lower on screen because the world y is
    /// y_change_num minus high.
    /// </summary>
    [HideInInspector]
    public int high;
    /// <summary>
    /// Grid column; used directly as the world x position.
    /// </summary>
    [HideInInspector]
    public int wide;
    /// <summary>
    /// Row and column offset (-1, 0 or 1) of the current direction, set by ChangeMoveConfigs and
    /// added to high and wide when a step is taken.
    /// </summary>
    private int highChangeIndex;
    private int wideChangeIndex;

    private GameObject item_gameObject;
    private SpriteRenderer spriteRenderer;
    private List<Sprite> animationSprites = new List<Sprite>();
    private List<Sprite> move_leftSprites = new List<Sprite>();
    private List<Sprite> move_rightSprites = new List<Sprite>();
    private List<Sprite> move_upSprites = new List<Sprite>();
    private List<Sprite> move_downSprites = new List<Sprite>();

    private GameObject effectList;
    /// <summary>
    /// Smoke emitters under the shared EffectList object; the one on the side behind the character
    /// plays, so moving up uses the bottom one and moving down the top one.
    /// </summary>
    private GameObject smokeWhite_L, smokeWhite_R, smokeWhite_B, smokeWhite_T;

    /// <summary>
    /// Selects which EffectListN object in the scene this character drives, so each character needs
    /// its own list.
    /// </summary>
    private int effectIndex;
    /// <summary>
    /// Next frame to show; it is kept across direction changes and wrapped to 0 by
    /// PlayAnimationInvoke.
    /// </summary>
    private int ani_sprite_index;
    private int ranIndex;
    /// <summary>
    /// Loop flag for Move: 0 while sliding, set to 1 to end the loop.
    /// </summary>
    private float p_t;
    /// <summary>
    /// Must run before anything else, because it finds the child objects and smoke emitters every
    /// other method uses; the step timer starts at once with no delay.
    /// </summary>
    public void InitState(int _high, int _wide, int _mapType,int _effectIndex) {
        high = _high;
        wide = _wide;
        mapType = _mapType;
        effectIndex = _effectIndex;
        item_gameObject = transform.Find("item").gameObject;
        LoadAnimationSprite();
        PlayAnimation();


        // GameObject.Find searches active objects by name; for example, effect index 2 looks for
        // EffectList2.
        effectList = GameObject.Find("EffectList" + effectIndex).gameObject;
        smokeWhite_L = effectList.transform.Find("SmokeWhite_L").gameObject;
        smokeWhite_R = effectList.transform.Find("SmokeWhite_R").gameObject;
        smokeWhite_B = effectList.transform.Find("SmokeWhite_B").gameObject;
        smokeWhite_T = effectList.transform.Find("SmokeWhite_T").gameObject;

        InvokeRepeating("InvokeOperation", 0f, 0.5f);
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the set number is 1 to 8; for example, 3
    /// gives paths like Image/Player/1003/L1003_0.
    /// </summary>
    private void LoadAnimationSprite() {
        int ran_sprite = Random.Range(1, 9);
        string path_one = "Image/Player/100" + ran_sprite + "/";
        string path_two = "100" + ran_sprite + "_";
        // Together with the next loop, each list holds frames 0,1,2,2,1, a back-and-forth walk
        // cycle of five entries before it wraps.
        for (int i = 0; i < 3; i++)
        {
            move_leftSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "L" + path_two + i));
            move_rightSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "R" + path_two + i));
            move_upSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "U" + path_two + i));
            move_downSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "D" + path_two + i));
        }
        for (int i = 2; i > 0; i--)
        {
            move_leftSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "L" + path_two + i));
            move_rightSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "R" + path_two + i));
            move_upSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "U" + path_two + i));
            move_downSprites.Add(Singleton<BaseConfigs>.GetInstance().ResLoadSprite(path_one + "D" + path_two + i));
        }
    }
    /// <summary>
    /// Cancelling first keeps a single frame timer running, even though this is called on every
    /// step decision.
    /// </summary>
    public void PlayAnimation() {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
        CancelInvoke("PlayAnimationInvoke");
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
            default:
                break;
        }
        InvokeRepeating("PlayAnimationInvoke", 0f, 0.15f);
    }
    /// <summary>
    /// Frames freeze while the game is paused or the player is dead; the index check also covers a
    /// shorter list after a direction change.
    /// </summary>
    private void PlayAnimationInvoke() {
        if (Singleton<BaseConfigs>.GetInstance().isPlayerDie || Singleton<BaseConfigs>.GetInstance().isPause) {
            return;
        }
        if (ani_sprite_index >= animationSprites.Count)
        {
            ani_sprite_index = 0;
        }
        spriteRenderer.sprite = animationSprites[ani_sprite_index];
        ani_sprite_index++;
    }
    /// <summary>
    /// Hides the stop effect, moves the matching smoke onto the character, plays it and stops the
    /// other three.
    /// </summary>
    private void PlayEffect() {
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
            default:
                break;
        }
    }    
    /// <summary>
    /// Does nothing unless a step is in progress, so the smoke stays where it was once the
    /// character stops.
    /// </summary>
    private void ResetEffectPos()
    {
        if (isMoveing)
        {
            if (_moveType == MoveType.LEFT)
            {
                smokeWhite_L.transform.position = transform.position ;
            }
            else if (_moveType == MoveType.RIGHT)
            {
                smokeWhite_R.transform.position = transform.position ;
            }
            else if (_moveType == MoveType.UP)
            {
                smokeWhite_B.transform.position = transform.position ;
            }
            else if (_moveType == MoveType.DOWN)
            {
                smokeWhite_T.transform.position = transform.position ;
            }
        }
    }

    #region 处理运动
    /// <summary>
    /// Each of the four directions has an equal chance; a blocked choice just waits for the next
    /// tick, 0.5 s later.
    /// </summary>
    private void InvokeOperation() {
        if (!isCanMove)
        {
            return;
        }
        ranIndex = Random.Range(0, 4);
        switch (ranIndex)
        {
            case 0:
                _moveType = MoveType.UP;
                ChangeMoveConfigs(-1, 0);
                Operation();
                break;
            case 1:
                _moveType = MoveType.DOWN;
                ChangeMoveConfigs(1, 0);
                Operation();
                break;
            case 2:
                _moveType = MoveType.LEFT;
                ChangeMoveConfigs(0, -1);
                Operation();
                break;
            case 3:
                _moveType = MoveType.RIGHT;
                ChangeMoveConfigs(0, 1);
                Operation();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Restarts the frame loop with the new direction's frames and snaps the transform to the exact
    /// cell, removing any drift left from the last slide.
    /// </summary>
    private void ChangeMoveConfigs(int _highchange,int _widechange) {
        PlayAnimation();
        highChangeIndex = _highchange;
        wideChangeIndex = _widechange;
        transform.position = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - high, 0);
    }
    /// <summary>
    /// 开始准备动作
    /// </summary>
    private void Operation() {
        // On player death this returns before any flag changes, so a run in progress is not
        // continued.
        if (Singleton<BaseConfigs>.GetInstance().isPlayerDie) {
            return;
        }
        switch (_moveType)
        {
            case MoveType.LEFT:
                vec_move = Vector3.left;
                break;
            case MoveType.RIGHT:
                vec_move = Vector3.right;
                break;
            case MoveType.UP:
                vec_move = Vector3.up;
                break;
            case MoveType.DOWN:
                vec_move = Vector3.down;
                break;
            default:
                break;
        }
        // Reads the cell one step ahead; for example, at row 4, column 6 moving LEFT it reads
        // mapArray[4][5].
        int _mapC = Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex];
        // A 5001 cell blocks the step: the run ends and the timer may pick a new direction.
        if (_mapC == BaseConfigs.MAPTYPE_WALL)
        {
            moveSpeed = pt_moveSpeed;
            isCanMove = true;
            isMoveing = false;
            return;
        }

        isCanMove = false;
        isMoveing = true;
        // The cell indices advance before Move starts, so Move's target is the new cell.
        UpdateMapHW();
        StartCoroutine(Move());
    }
    private void UpdateMapHW() {
        high += highChangeIndex;
        wide += wideChangeIndex;
    }
    /// <summary>
    /// Translates each frame by vec_move scaled by speed and frame time, and ends once the position
    /// reaches or passes the target along the moving axis; for example, moving right from x 3 to 4
    /// at 15 units per second and 60 fps, it advances 0.25 per frame and stops on the fourth frame.
    /// </summary>
    private IEnumerator Move() {
        PlayEffect();
        p_t = 0;
        _targetPos = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - high, 0);
        while (p_t < 1f)
        {
            // On player death the loop still does this frame's translate and check, then exits.
            if (Singleton<BaseConfigs>.GetInstance().isPlayerDie) {
                p_t = 1f;
            }
            transform.Translate(vec_move * Time.deltaTime * moveSpeed);
            ResetEffectPos();
            if (_moveType == MoveType.LEFT)
            {
                if (this.transform.position.x <= _targetPos.x)
                {
                    p_t = 1f;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.RIGHT)
            {
                if (this.transform.position.x >= _targetPos.x)
                {
                    p_t = 1f;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.UP)
            {
                if (this.transform.position.y >= _targetPos.y)
                {
                    p_t = 1f;
                    ResetAfterMovePos();
                }
            }
            else if (_moveType == MoveType.DOWN)
            {
                if (this.transform.position.y <= _targetPos.y)
                {
                    p_t = 1f;
                    ResetAfterMovePos();
                }
            }
            yield return null;
        }
        // Tries the next cell in the same direction; if it is open a new Move starts, otherwise
        // isMoveing becomes false and the stop effect below plays.
        Operation();
        if (!isMoveing)
        {
            transform.Find("CuteDeath").gameObject.SetActive(true);
            transform.Find("CuteDeath").GetComponentInChildren<ParticleSystem>().Play();
            transform.Find("item").localEulerAngles = new Vector3(0,0,0);
            _moveType = MoveType.DEFAULT; 
        }
    }
    /// <summary>
    /// Uses the already advanced high and wide, so it checks the cell beyond the target: when that
    /// cell is 5000 the sprite is not snapped and the smoke keeps playing, and the next step starts
    /// from the overshoot position.
    /// </summary>
    private void ResetAfterMovePos()
    {
        if (Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex] == BaseConfigs.MAPTYPE_NONE) {
            return;
        }
        this.transform.position = _targetPos;
        smokeWhite_L.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_R.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_B.GetComponentInChildren<ParticleSystem>().Stop();
        smokeWhite_T.GetComponentInChildren<ParticleSystem>().Stop();
    }
    #endregion
    /// <summary>
    /// Stops both the frame timer and the step timer.
    /// </summary>
    private void OnDisable() {
        CancelInvoke();
    }
    private void OnDestroy() {
        CancelInvoke();
    }
}
