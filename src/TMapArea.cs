using UnityEngine;

//* 地圖上的區域（觸發劇情、奇遇、毒氣、跳躍點、船、草叢）：Type 是 TData.TArea.AreaType 的值
public class TMapArea : MonoBehaviour
{
	public int Id;
	public int Type;

	//* 收起來（劇情開始後不再觸發，重建地圖時依資料再出現）
	public void Hiden()
	{
		gameObject.SetActive( false );
	}
}
