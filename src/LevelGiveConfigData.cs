/*
 * Plain data record of one level gift row, keyed by the level it is offered on.
 */
using UnityEngine;

public class LevelGiveConfigData {

    public int id;
    public int reward_type;
    public int role_id;
    public int consume_type;
    public int shield_number;
    public int coins_number;
    public int gain_number;
    public string display;

}
