/*
 * Plain data record of one prize of the luck-draw table.
 */
using UnityEngine;

public class LuckDrawConfigData {

    public int id;
    public string icon;
    public int number;
    public int probability;
    public int give_type;
    public int give_id;

}
