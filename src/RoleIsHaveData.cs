/*
 * Plain data record of one role: owned or not, and its collected chips.
 */
using UnityEngine;

public class RoleIsHaveData {

    public int id;
    public int isHave;
    public int chips;

}
