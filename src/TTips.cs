/*
 * Holds one event's id and description text for a tips list row.
 */
using UnityEngine;

public class TTips
{
    public int Id;
    public string Doc;
};
