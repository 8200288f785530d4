/*
 * Plain data record pairing an id with an integer times count.
 */
using UnityEngine;

public class LevelGiveData{
    public int id;
    public int times;
}
