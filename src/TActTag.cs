using UnityEngine;

//* 傳送點：主角碰到就移到 MoveTo_MapNo 地圖的 MoveTo_TagId 標記，面向 MoveTo_RpgDir
public class TActTag : MonoBehaviour
{
	public int MoveTo_MapNo;
	public int MoveTo_TagId;
	public int MoveTo_RpgDir;
}
