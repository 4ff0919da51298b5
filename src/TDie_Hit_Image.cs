/*
 * Exposes the most recently awoken instance through Instance so fight code can hide it. OnDestroy
 * clears the reference.
 */
using UnityEngine;

//* 致命一擊的畫面（戰鬥開始與結束時隱藏）
public class TDie_Hit_Image : MonoBehaviour
{
	private static TDie_Hit_Image FInstance;

	void Awake()
	{
		FInstance = this;
	}

	void OnDestroy()
	{
		FInstance = null;
	}

	public static TDie_Hit_Image Instance
	{
		get
		{
			return FInstance;
		}
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}
}
