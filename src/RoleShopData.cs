/*
 * Plain data record of one role (kart) row of the role shop table.
 */
using UnityEngine;

public class RoleShopData {

    public int id;
    public string name;
    public string skill_display;
    public int skill_freeShield;
    public int skill_magnet;
    public int skill_goldCoin_num;
    public string tuoWei_spriteName;
    public int unlock_type;
    public int unlock_consume;
    public string unlock_display;
    public int unlock_level;

}
