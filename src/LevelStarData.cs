/*
 * Plain data record of per-level values, all stored as integers.
 */
using UnityEngine;

public class LevelStarData {
    
    public int id;
    public int isPass;
    public int starNum;
    public int isGetReward;

}
