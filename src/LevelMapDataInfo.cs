/*
 * Plain data record holding a map id and a jagged integer grid.
 */
using UnityEngine;

public class LevelMapDataInfo {
    public int id;
    public int[][] itemList;
}
