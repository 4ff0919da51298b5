using UnityEngine;

//* 地圖上可以調查的東西（Id 是事件編號）：Type 0 是擺設（大地圖上的不能調查）
public class TMapEvent : MonoBehaviour
{
	public int Id;
	public int Type;
}
