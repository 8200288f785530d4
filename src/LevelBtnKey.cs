/*
 * Holds a level button's key number and whether that level is a reward level.
 */
using UnityEngine;

/// <summary>
/// 地图按钮键
/// </summary>
public class LevelBtnKey : MonoBehaviour
{
    /// <summary>
    /// 键
    /// </summary>
    public int key_num;
    public bool isRewardLevel;

    
}
