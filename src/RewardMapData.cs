/*
 * Plain data record of one reward map: passed, reward taken again, and which map it is.
 */
using UnityEngine;

public class RewardMapData {

    public int id;
    public int isPass;
    public int isAgainGetReward;
    public int rewardMapId;

}
