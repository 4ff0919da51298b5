/*
 * Holds one event's id, heading text and flag for a tips list title row.
 */
using UnityEngine;

public class TTips_Title
{
    public int Id;
    public string Title;
    public int Flag;
};
