using UnityEngine;

/// <summary>
/// Fields are set without checks, so nothing here keeps HP within Max_HP or MP within Max_MP.
/// </summary>
public class TFights_Enemy_Data {
	public int     Id;             // 編號
	
	public int     Level;          // 等級
	public string  Name;           // 名稱
	
	public int     Max_HP;         // 最大HP
	public int     HP;             // 現在HP
	public int     Max_MP;         // 最大MP
	public int     MP;             // 現在MP
	
	public int     Attack;         // 攻擊力
	public int     Defense;        // 防禦力
	public int     Speed;          // 速度
	
	/// <summary>
	/// A higher value gives a shorter interval; the average 3.0 gives 1.0/3.0, about 0.33.
	/// </summary>
	public float   Fight_Speed;   	// 攻撃速度（平均値:3.0、時間==1.0/値）
	
	public int     Moves_No;		// 擁有行動判斷次數
	
	public int     Poisoning;      // 毒
	public int     Hit_Point;      // 被擊點 0:Body1、1:Body2、2:Body3、3:Body4、4:Full
	public int     Hit_FX;         // 被擊特效（0：Vertical_1、1：Outreach、2：Vertical_4、3：Cross_1、4：Cross_4）
	public bool    Die_Hit;        // 死亡時也喊出被擊特效
	public int     Item5_CC;       // 偷竊項目 第5順位 機率 0~100
	public int     Item6_CC;       // 偷竊項目 第6順位 機率 0~100
};
