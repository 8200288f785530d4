/*
 * Plain data record of one row of the power-ups shop table.
 */
using UnityEngine;

public class PowerUpsShopData {

    public int id;
    public string name;
    public string icon;
    public string buy_type;
    public int max_number;
    public int ads_number;
    public int money_number;
    public string money_price;
    public int coins_number;
    public int coins_price;

}
