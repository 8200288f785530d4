/*
 * Plain data record of the player's saved settings and counters.
 */
using UnityEngine;

public class PlayerConfigsData {

    public int level;
    public int role;
    public int newLevel;
    public int isPlaySound;
    public int isPlayVibrates;
    public int adsCoinsTimes;
    public int adsGiftTimes;
    public int coinsGiftTimes;
    public int adsShieldTimes;
    public int adsEnergyTimes;
    public long adsEnergyTimeStamp;
    public long adsGiftTimeStamp;
    public long lastTimeStamp;
    public int isNew;

}
