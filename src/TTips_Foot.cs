/*
 * Holds one event's id and map name for a tips list footer row.
 */
using UnityEngine;

public class TTips_Foot
{
    public int Id;
    public string Map_Name;
};
