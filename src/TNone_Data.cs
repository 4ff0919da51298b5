/*
 * Empty data class with no fields and an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TNone_Data
{
    public TNone_Data()
    {

    }
}
