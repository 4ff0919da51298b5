/*
 * Plain record for a purchasable arms entry: id, name, gold.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TBuy_Arms
{
    public int Id;
    public string Name;
    public int Gold;

    public TBuy_Arms()
    {

    }
}
