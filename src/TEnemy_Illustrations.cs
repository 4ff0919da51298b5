/*
 * One scroller row holding three enemy ids; zero marks an empty slot.
 */
using UnityEngine;

public class TEnemy_Illustrations : Object 
{
	public int Id0;
	public int Id1;
	public int Id2;
}
