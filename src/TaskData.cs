/*
 * Plain data record of one task row.
 */
using UnityEngine;

public class TaskData {

    public int id;
    public string displayInformation;
    public int bonusValue;
    public int quantityRequired;

}
