using UnityEngine;
using System.Collections.Generic;

//* 戰鬥管理
public class TFights_Manger : MonoBehaviour {
	static TFights_Manger FInstance = null;
	public static TFights_Manger Instance {
		get {
			return FInstance;
		}
	}

	//* 特效（索引為特效編號）
	public GameObject[] FX_prefab_ary;

	//* 敵人消失特效的音效
	public AudioClip DesintegrationFX_AudioClip;
	public AudioClip BlackHole_AudioClip;
	public AudioClip Blood_AudioClip;
	public AudioClip DestroyedFX_AudioClip;
	public AudioClip Fire_AudioClip;
	public AudioClip Frozen_AudioClip;
	public AudioClip Ice_AudioClip;
	public AudioClip Liquid_AudioClip;
	public AudioClip Liquify_AudioClip;
	public AudioClip PixelDie_AudioClip;
	public AudioClip PlasmaRainbow_AudioClip;
	public AudioClip SandFX_AudioClip;
	public AudioClip Slim_AudioClip;
	public AudioClip Smoke_AudioClip;
	public AudioClip StoneFX_AudioClip;
	public AudioClip Twist_AudioClip;
	public AudioClip WoodFX_AudioClip;

	//* 出場的敵人
	public List<TFights_Enemy> Fights_Enemy_List = new List<TFights_Enemy>();

	void Awake() {
		FInstance = this;
	}

	//* 敵人消失特效的音效
	public void Play_DesintegrationFX_AudioClip() {
		THelper.PlaySound(DesintegrationFX_AudioClip);
	}
	public void Play_BlackHole_AudioClip() {
		THelper.PlaySound(BlackHole_AudioClip);
	}
	public void Play_Blood_AudioClip() {
		THelper.PlaySound(Blood_AudioClip);
	}
	public void Play_DestroyedFX_AudioClip() {
		THelper.PlaySound(DestroyedFX_AudioClip);
	}
	public void Play_Fire_AudioClip() {
		THelper.PlaySound(Fire_AudioClip);
	}
	public void Play_Frozen_AudioClip() {
		THelper.PlaySound(Frozen_AudioClip);
	}
	public void Play_Ice_AudioClip() {
		THelper.PlaySound(Ice_AudioClip);
	}
	public void Play_Liquid_AudioClip() {
		THelper.PlaySound(Liquid_AudioClip);
	}
	public void Play_Liquify_AudioClip() {
		THelper.PlaySound(Liquify_AudioClip);
	}
	public void Play_PixelDie_AudioClip() {
		THelper.PlaySound(PixelDie_AudioClip);
	}
	public void Play_PlasmaRainbow_AudioClip() {
		THelper.PlaySound(PlasmaRainbow_AudioClip);
	}
	public void Play_SandFX_AudioClip() {
		THelper.PlaySound(SandFX_AudioClip);
	}
	public void Play_Slim_AudioClip() {
		THelper.PlaySound(Slim_AudioClip);
	}
	public void Play_Smoke_AudioClip() {
		THelper.PlaySound(Smoke_AudioClip);
	}
	public void Play_StoneFX_AudioClip() {
		THelper.PlaySound(StoneFX_AudioClip);
	}
	public void Play_Twist_AudioClip() {
		THelper.PlaySound(Twist_AudioClip);
	}
	public void Play_WoodFX_AudioClip() {
		THelper.PlaySound(WoodFX_AudioClip);
	}

	void OnDestroy() {
		FInstance = null;
	}
}
