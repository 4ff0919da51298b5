/*
 * Plain record for an arms sale entry: id, name, gold, count.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TSale_Arms
{
    public int Id;
    public string Name;
    public int Gold;
    public int Count;

    public TSale_Arms()
    {

    }
}
