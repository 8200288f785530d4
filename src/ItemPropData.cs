/*
 * Plain field-only data record for one item prop, with no behaviour.
 */
using UnityEngine;

public class ItemPropData {
    
    public int id;
    public int number;
    public int isOnceBuy;
    public int isHave;

}
