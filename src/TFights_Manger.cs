/*
 * Runs a turn-based fight against up to three enemies. Show resets the result, turns the map off,
 * opens the fight UI and fills the enemy slots, and OnCoroutine_Start then opens the menu. Each
 * command handler wraps the player's action in OnCoroutine_Turn, which plays it, drops defeated
 * enemies, lets the survivors attack and reopens the menu, or hands off to OnCoroutine_Win or
 * OnCoroutine_Lose. Attacks write Hit_Point and Hit_FX into the target's data for TFights_Enemy to
 * apply. End_Fight turns the map back on and hides everything.
 */
using UnityEngine;
using System.Collections;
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

	//* 出場的敵人（索引為畫面上由左到右的位置；倒下的敵人會移出）
	public List<TFights_Enemy> Fights_Enemy_List = new List<TFights_Enemy>();

	//* 三個出場位置的敵人物件
	private TFights_Enemy[] FEnemy_ary = new TFights_Enemy[3];
	//* 本場出場的敵人編號
	private List<int> FEnemy_Id_List = new List<int>();

	/// <summary>
	/// Stays 0 during a fight. The end coroutines set it to 1, -1 or -2, and Show resets it.
	/// </summary>
	private int FWin_Status = 0;
	private bool FEscape_Flag;
	/// <summary>
	/// Decides in OnCoroutine_Lose between the game-over screen and returning to the map with at
	/// least 1 HP.
	/// </summary>
	private bool FGameOver_Flag;
	//* 選擇對象中的招式
	private TUsed_Moves FMoves;

	void Awake() {
		FInstance = this;

		for (int i = 0; i < FEnemy_ary.Length; i++) {
			// Slot i is the child named Fights_Enemy{i}, and i is also the screen position that
			// Show fills.
			FEnemy_ary[i] = THelper.GetChild_Component<TFights_Enemy>(gameObject, string.Format("Fights_Enemy{0}", i));
		}
	}

	//* 戰鬥畫面只在戰鬥中顯示（場景開始時連同自己一起隱藏；
	//* TFights_Plane 隱藏後它的 Start 要到戰鬥時才執行，所以遊戲結束畫面也在這裡隱藏）
	void Start() {
		TGameOver_Image.Instance.Hiden();
		Hiden();
	}

	//* 戰鬥結果（>0：勝利、-1：戰敗、-2：逃走、0：戰鬥中）
	public int Win_Status {
		get {
			return FWin_Status;
		}
	}

	//* 開始戰鬥（敵人編號 0 為空位）
	public void Show(int _bg_no, int _bgm_no, int _enemy_no0, int _enemy_no1, int _enemy_no2, bool _escape_flag, bool _gameover_flag = true, int _return_id = 0) {
		FEscape_Flag = _escape_flag;
		FGameOver_Flag = _gameover_flag;
		FWin_Status = 0;
		FMoves = null;

		gameObject.SetActive(true);
		TMap_Manger.Instance.Map_Off();

		THelper.PlayMusic(string.Format("bgm/fight{0}", _bgm_no));
		TFights_BackGround.Instance.Show(_bg_no);
		TFights_Plane.Instance.Show();
		TFights_Text_Image.Instance.Show();
		TFights_Enemy_Image.Instance.Reset();
		TDie_Hit_Image.Instance.Hiden();

		FEnemy_Id_List.Clear();
		// Ids of zero or below are skipped and the rest are packed to the front. Ids (0, 7, 3)
		// give [7, 3], which fills slots 0 and 1 and hides slot 2.
		int[] _no_ary = { _enemy_no0, _enemy_no1, _enemy_no2 };
		for (int i = 0; i < _no_ary.Length; i++) {
			if (_no_ary[i] > 0) {
				FEnemy_Id_List.Add(_no_ary[i]);
			}
		}

		//* 先排好名單，敵人依名單的數量與位置登場
		Fights_Enemy_List.Clear();
		for (int i = 0; i < FEnemy_Id_List.Count; i++) {
			Fights_Enemy_List.Add(FEnemy_ary[i]);
		}
		for (int i = 0; i < FEnemy_ary.Length; i++) {
			if (i < FEnemy_Id_List.Count) {
				FEnemy_ary[i].Show(New_Enemy_Data(FEnemy_Id_List[i]));
				// Text 0 announces the name of each enemy that appears.
				Add_Text(0, FEnemy_ary[i].Data.Name);
			} else {
				FEnemy_ary[i].Hiden();
			}
		}

		// The menu is not shown until this coroutine's 1 s delay has passed and the enemies are
		// idle.
		StartCoroutine(OnCoroutine_Start());
	}

	//* 結束戰鬥畫面
	public void Hiden() {
		TFights_Menu_Image.Instance.Hiden();
		TFights_Enemy_Image.Instance.Hiden();
		TFights_Items_Image.Instance.Hiden();
		TFights_Text_Image.Instance.Hiden();
		TFights_BackGround.Instance.Hiden();
		TFights_Plane.Instance.Hiden();
		TFights_LevelUp_SpriteRenderer.Instance.Hiden();
		TDie_Hit_Image.Instance.Hiden();

		for (int i = 0; i < FEnemy_ary.Length; i++) {
			FEnemy_ary[i].Hiden();
		}
		// Clearing the list after hiding leaves no stale targets for the next fight.
		Fights_Enemy_List.Clear();

		gameObject.SetActive(false);
	}

	//* 敵人資料（由 TGameData 的表格）
	TFights_Enemy_Data New_Enemy_Data(int _id) {
		TGameData _gd = TGameData.Instance;
		TFights_Enemy_Data _data = new TFights_Enemy_Data();
		_data.Id = _id;
		_data.Name = TText_Datas.Instance.Get_Enemy_Name(_id);
		// The HP rate scales the base max HP and the result is truncated. Base 75 with rate 0.5
		// gives 37.
		_data.Max_HP = (int)(_gd.Get_Enemy_Max_HP(_id) * _gd.Get_Enemy_HP_Rate(_id));
		_data.HP = _data.Max_HP;
		_data.Attack = _gd.Get_Enemy_Attack(_id);
		_data.Defense = _gd.Get_Enemy_Defense(_id);
		_data.Speed = _gd.Get_Enemy_Speed(_id);
		_data.Poisoning = _gd.Get_Enemy_Poisoning(_id);
		// Item5_CC and Item6_CC are the percent chances that OnCoroutine_Player_Throw rolls
		// against.
		_data.Item5_CC = _gd.Get_Enemy_Item5(_id);
		_data.Item6_CC = _gd.Get_Enemy_Item6(_id);
		return _data;
	}

	//* ---------------------------------------------------------------
	//* 計算

	//* 傷害：攻擊力² /（攻擊力 + 防禦力）× 特效倍率，上下 10%，至少 1
	int Get_Damage(int _attack, int _defense, int _fx) {
		// Attack 30 against defense 10 gives 900 / 40 = 22.5. With an FX rate of 1.0 and the 0.9
		// to 1.1 roll that is 20.25 to 24.75, truncated to 20 to 24. Max(1, ...) keeps the divisor
		// from reaching zero.
		float _point = (float)_attack * _attack / Mathf.Max(1, _attack + _defense) * TGameData.Instance.Get_Attack_FX_Rate(_fx) * Random.Range(0.9f, 1.1f);
		// The floor of 1 means a landed hit always does damage, which keeps Hit_Point 0 free to
		// mean a miss.
		return Mathf.Max(1, (int)_point);
	}

	//* 落空：機率 10% × 對方速度 / 己方速度（0~50%）
	bool Is_Miss(int _speed, int _target_speed) {
		// Uses integer math. Speed 20 against target speed 30 gives 10 * 30 / 20 = 15 percent, and
		// a result above 50 is clamped to 50. A speed of 0 counts as 1.
		int _rate = Mathf.Clamp(10 * _target_speed / Mathf.Max(1, _speed), 0, 50);
		// The integer Random.Range excludes its upper bound and returns 0 to 99, so _rate works as
		// a percent.
		return Random.Range(0, 100) < _rate;
	}

	void Add_Text(int _no, string _str0 = null, string _str1 = null, string _str2 = null) {
		// Looks up fight text _no and passes up to three substitution strings.
		TFights_Text_Image.Instance.Add_Text(false, TText_Datas.Instance.Get_Fight_Text(_no), _str0, _str1, _str2);
	}

	//* 無法使用：錯誤音效、訊息，回到選單
	void Refuse(int _no, string _str0 = null) {
		THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);
		Add_Text(_no, _str0);
		// A refused command uses no turn. The menu reopens after 0.5 s.
		StartCoroutine(OnCoroutine_Menu(0.5f));
	}

	//* ---------------------------------------------------------------
	//* 流程

	IEnumerator OnCoroutine_Start() {
		//* 敵人登場
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < Fights_Enemy_List.Count; i++) {
			Fights_Enemy_List[i].Show_Idle();
		}
		TFights_Menu_Image.Instance.Show();
	}

	//* 選單按下後隱藏自己，所以下一格以後再顯示
	IEnumerator OnCoroutine_Menu(float _delay) {
		yield return new WaitForSeconds(_delay);
		TFights_Menu_Image.Instance.Show();
	}

	//* 一回合：主角行動，接著存活的敵人依序攻擊
	IEnumerator OnCoroutine_Turn(IEnumerator _player_action) {
		TGameData _gd = TGameData.Instance;

		// The player's action runs to completion, including the wait for hit animations, before
		// defeated enemies are checked.
		yield return StartCoroutine(_player_action);

		//* 倒下的敵人移出名單，其餘的移到新位置
		List<TFights_Enemy> _die_list = new List<TFights_Enemy>();
		for (int i = 0; i < Fights_Enemy_List.Count; i++) {
			// Defeated enemies are collected first and removed afterwards, so the list is never
			// changed while this loop walks it.
			if (Fights_Enemy_List[i].Data.HP <= 0) {
				_die_list.Add(Fights_Enemy_List[i]);
				Add_Text(3, Fights_Enemy_List[i].Data.Name);
			}
		}
		if (_die_list.Count > 0) {
			for (int i = 0; i < _die_list.Count; i++) {
				Fights_Enemy_List.Remove(_die_list[i]);
			}
			for (int i = 0; i < Fights_Enemy_List.Count; i++) {
				Fights_Enemy_List[i].Show_Change_Locate();
			}
			// This half-second pause happens only when at least one enemy fell.
			yield return new WaitForSeconds(0.5f);
		}

		if (Fights_Enemy_List.Count == 0) {
			yield return StartCoroutine(OnCoroutine_Win());
			yield break;
		}

		for (int i = 0; i < Fights_Enemy_List.Count; i++) {
			TFights_Enemy _enemy = Fights_Enemy_List[i];
			TFights_Enemy_Data _data = _enemy.Data;

			_data.Hit_FX = _gd.Get_Enemy_FX(_data.Id);
			// The player's speed is the target speed here, so a faster player makes enemies miss
			// more often.
			if (Is_Miss(_data.Speed, _gd.Get_Player_Speed())) {
				_data.Hit_Point = 0;
				Add_Text(2, _data.Name, _gd.Player_Name);
			} else {
				_data.Hit_Point = Get_Damage(_data.Attack, _gd.Get_Player_Dfense(), _data.Hit_FX);
				Add_Text(1, _data.Name, _gd.Player_Name, _data.Hit_Point.ToString());
			}

			//* 扣血由 TFights_Enemy 做
			_enemy.Show_Fight();
			yield return new WaitForSeconds(1f);
			_enemy.Show_Idle();

			// Poison lands only on a hit, from an enemy that has poison, against a player not
			// already poisoned. Poisoning doubles as the percent chance, so 30 means a 30 percent
			// roll that sets the player's poison to 30.
			if (_data.Hit_Point > 0 && _data.Poisoning > 0 && _gd.Poisoning == 0 && Random.Range(0, 100) < _data.Poisoning) {
				_gd.Poisoning = _data.Poisoning;
				TBlood_Image.Instance.Show();
				Add_Text(9, _gd.Player_Name);
			}

			// HP is checked after every enemy, so the remaining enemies do not attack once the
			// player is down.
			if (_gd.HP <= 0) {
				yield return StartCoroutine(OnCoroutine_Lose());
				yield break;
			}
		}

		// The menu reopens only if the player survived every attack this turn.
		TFights_Menu_Image.Instance.Show();
	}

	//* 主角攻擊（招式編號 0 為普通攻擊）
	IEnumerator OnCoroutine_Player_Hit(List<TFights_Enemy> _targets, int _moves_id) {
		TGameData _gd = TGameData.Instance;

		if (_moves_id > 0) {
			Add_Text(4, _gd.Player_Name, TText_Datas.Instance.Get_Moves_Name(_moves_id));
		}

		for (int i = 0; i < _targets.Count; i++) {
			TFights_Enemy_Data _data = _targets[i].Data;

			if (_moves_id > 0) {
				// Move FX ids are offset by 4, so move 3 uses FX 7. Moves never miss, and the
				// move's attack is added to the player's.
				_data.Hit_FX = 4 + _moves_id;
				_data.Hit_Point = Get_Damage(_gd.Get_Player_Attack() + _gd.Get_Moves_Attack(_moves_id), _data.Defense, _data.Hit_FX);
			} else {
				// A normal attack picks a random FX from 1 to 18, so its damage rate varies with
				// the FX as well.
				_data.Hit_FX = Random.Range(1, 19);
				_data.Hit_Point = Is_Miss(_gd.Get_Player_Speed(), _data.Speed) ? 0 : Get_Damage(_gd.Get_Player_Attack(), _data.Defense, _data.Hit_FX);
			}

			if (_data.Hit_Point == 0) {
				Add_Text(2, _gd.Player_Name, _data.Name);
			} else {
				Add_Text(1, _gd.Player_Name, _data.Name, _data.Hit_Point.ToString());
			}

			//* 扣血由 TFights_Enemy 做
			_targets[i].Show_Hit();
		}

		yield return StartCoroutine(OnCoroutine_Wait_Hit(_targets));
	}

	//* 擲出物品 5、6：依敵人的機率（%）打倒對方，否則落空
	IEnumerator OnCoroutine_Player_Throw(int _item_no, TFights_Enemy _enemy) {
		TGameData _gd = TGameData.Instance;
		TFights_Enemy_Data _data = _enemy.Data;

		Add_Text(20, _gd.Player_Name, TText_Datas.Instance.Get_Item_Name(_item_no), _data.Name);

		int _cc = (_item_no == 5) ? _data.Item5_CC : _data.Item6_CC;
		_data.Hit_FX = (_item_no == 5) ? 10 : 14;
		// On success the hit equals the enemy's remaining HP, which defeats it exactly. A CC of 40
		// means rolls 0 to 39 succeed.
		_data.Hit_Point = (Random.Range(0, 100) < _cc) ? _data.HP : 0;
		if (_data.Hit_Point == 0) {
			Add_Text(2, _gd.Player_Name, _data.Name);
		} else {
			Add_Text(1, _gd.Player_Name, _data.Name, _data.Hit_Point.ToString());
		}
		_enemy.Show_Hit();

		yield return StartCoroutine(OnCoroutine_Wait_Hit(new List<TFights_Enemy> { _enemy }));
	}

	//* 等被擊動畫，倒下的敵人等消失特效結束
	IEnumerator OnCoroutine_Wait_Hit(List<TFights_Enemy> _targets) {
		yield return null;
		for (int i = 0; i < _targets.Count; i++) {
			while (_targets[i].Hit_Flag || (_targets[i].Data.HP <= 0 && _targets[i].gameObject.activeSelf)) {
				yield return null;
			}
		}
	}

	//* 對主角自己的效果（招式 1、3、4、12，物品 1、2、3、4、10、23）
	IEnumerator OnCoroutine_Player_Self(string _name, int _hp_rate, bool _antidote, bool _add_mp) {
		TGameData _gd = TGameData.Instance;
		string _player_name = _gd.Player_Name;

		Add_Text(4, _player_name, _name);

		//* 恢復 HP（1/_hp_rate，1 為全部）
		if (_hp_rate > 0) {
			// At full HP, text 21 is shown and no healing is applied.
			if (_gd.HP >= _gd.Max_HP) {
				Add_Text(21, _player_name);
			} else {
				int _hp = _gd.HP;
				// An _hp_rate of 3 restores a third of max HP, so max 100 gives +33. The result is
				// capped at Max_HP, and the message shows the amount actually gained.
				_gd.HP += (int)(_gd.Max_HP / (float)_hp_rate);
				if (_gd.HP > _gd.Max_HP) {
					_gd.HP = _gd.Max_HP;
				}
				Add_Text(5, _player_name, (_gd.HP - _hp).ToString());
			}
		}

		if (_antidote) {
			if (_gd.Poisoning == 0) {
				Add_Text(22, _player_name);
			} else {
				Add_Text(6, _player_name);
			}
			// Poison is cleared in both cases; only the message (22 or 6) differs.
			_gd.Poisoning = 0;
			TBlood_Image.Instance.Hiden(false);
		}

		if (_add_mp) {
			// The roll gives 10 to 19. The bonus is kept in Adject_MP so it survives when max MP
			// is recomputed from the level, and MP is refilled to the new max.
			int _add = Random.Range(10, 20);
			_gd.Adject_MP += _add;
			_gd.Max_MP = _gd.Get_Level_MP(_gd.Level) + _gd.Adject_MP;
			_gd.MP = _gd.Max_MP;
			Add_Text(19, _player_name, _add.ToString());
		}

		TFights_Plane.Instance.Update_Status_Bar(false);
		yield return new WaitForSeconds(1f);
	}

	IEnumerator OnCoroutine_Escape() {
		Add_Text(14, TGameData.Instance.Player_Name);
		yield return new WaitForSeconds(1f);
		// Win_Status stays 0 through the 1 s message and becomes -2 just before End_Fight.
		FWin_Status = -2;
		End_Fight();
	}

	//* 勝利：經驗（經驗加倍期間 ×2）、金錢、升級、圖鑑
	IEnumerator OnCoroutine_Win() {
		TGameData _gd = TGameData.Instance;
		FWin_Status = 1;

		int _exp = 0;
		int _gold = 0;
		// Rewards come from FEnemy_Id_List, the full roster at the start, so every enemy that
		// appeared counts once, duplicates included.
		for (int i = 0; i < FEnemy_Id_List.Count; i++) {
			_exp += _gd.Get_Enemy_Exp(FEnemy_Id_List[i]);
			_gold += _gd.Get_Enemy_Gold(FEnemy_Id_List[i]);
			_gd.Set_Enemy_Illustrations_Flag(FEnemy_Id_List[i], true);
		}

		Add_Text(10);
		if (_gd.Exp_Booster_Day > 0) {
			// Only experience is doubled; gold is not.
			_exp *= 2;
			Add_Text(12);
		}
		_gd.Exp += _exp;
		_gd.Gold += _gold;
		Add_Text(11, _exp.ToString(), _gold.ToString());

		int _level = _gd.Level;
		// The loop can raise several levels at once and stops at 99. Each step compares the
		// accumulated Exp with the threshold for the next level.
		while (_gd.Level < 99 && _gd.Exp >= _gd.Get_Level_Exp(_gd.Level + 1)) {
			_gd.Level_Up(_gd.Level + 1);
		}
		if (_gd.Level > _level) {
			TFights_LevelUp_SpriteRenderer.Instance.Show();
			Add_Text(13, _gd.Player_Name, ((int)_gd.Level).ToString());
			TFights_Plane.Instance.Update_Status_Bar(false);
		}

		yield return new WaitForSeconds(3f);
		End_Fight();
	}

	//* 戰敗：遊戲結束畫面；劇情容許戰敗時回到地圖繼續
	IEnumerator OnCoroutine_Lose() {
		TGameData _gd = TGameData.Instance;
		FWin_Status = -1;

		Add_Text(16, _gd.Player_Name);
		yield return new WaitForSeconds(1.5f);

		if (FGameOver_Flag) {
			//* 與地圖上的遊戲結束相同：解毒（重試讀取存檔時不會再顯示中毒）
			TBlood_Image.Instance.Hiden(false);
			_gd.Poisoning = 0;
			// End_Fight is not called on this path, so Win_Status stays -1 and this code does not
			// hide the fight screen.
			TGameOver_Image.Instance.Show();
		} else {
			if (_gd.HP < 1) {
				// HP is raised to 1 so the player does not return to the map with zero HP.
				_gd.HP = 1;
			}
			End_Fight();
		}
	}

	void End_Fight() {
		// The map is switched back on before the fight UI is hidden.
		TMap_Manger.Instance.Map_On();
		Hiden();
	}

	//* ---------------------------------------------------------------
	//* 主角的指令

	//* 攻擊（-1：只有一個敵人，或全體攻擊）
	public void OnPlayer_Select_Fight_Enemy(int _idx) {
		List<TFights_Enemy> _targets = new List<TFights_Enemy>();
		// A negative index under the Fight_All menu costs move 11's MP and targets every enemy. A
		// negative index in any other case targets the first enemy.
		if (_idx < 0 && TFights_Menu_Image.Instance.Menu_Id == TFights_Menu_Image.TMenu_Id.Fight_All) {
			TGameData.Instance.MP -= TGameData.Instance.Get_Moves_MP(11);
			TFights_Plane.Instance.Update_Status_Bar(false);
			// The enemies are copied into a separate list, so removals in OnCoroutine_Turn do not
			// change who is being attacked.
			_targets.AddRange(Fights_Enemy_List);
		} else {
			_targets.Add(Fights_Enemy_List[Mathf.Max(0, _idx)]);
		}
		StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Hit(_targets, 0)));
	}

	public void OnPlayer_Select_Fight_Enemy_Cancel() {
		TFights_Menu_Image.Instance.Show();
	}

	public void OnPlayer_Moves(TUsed_Moves _moves) {
		TGameData _gd = TGameData.Instance;
		// MP is checked before anything is spent. On a shortage, text 7 is shown and the menu
		// returns.
		if (_gd.MP < _gd.Get_Moves_MP(_moves.Id)) {
			Refuse(7, _moves.Name);
			return;
		}

		switch (_moves.Id) {
		case 1:
		case 3:
		case 4:
		case 12:
			_gd.MP -= _gd.Get_Moves_MP(_moves.Id);
			// The heal divisor is 3 for move 1 (a third), 2 for move 3 (half) and 1 for move 12
			// (full). Move 4 passes 0, so it only cures poison.
			StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Self(_moves.Name, (_moves.Id == 1) ? 3 : (_moves.Id == 3) ? 2 : (_moves.Id == 12) ? 1 : 0, _moves.Id == 4, false)));
			break;

		case 11:
			//* 與選單的全體攻擊相同
			_gd.MP -= _gd.Get_Moves_MP(_moves.Id);
			TFights_Plane.Instance.Update_Status_Bar(false);
			// Move 11 runs as a normal attack (move id 0) on every enemy, so each enemy can dodge
			// it.
			StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Hit(new List<TFights_Enemy>(Fights_Enemy_List), 0)));
			break;

		default:
			if (_gd.Get_Moves_All_Enemy(_moves.Id)) {
				_gd.MP -= _gd.Get_Moves_MP(_moves.Id);
				TFights_Plane.Instance.Update_Status_Bar(false);
				StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Hit(new List<TFights_Enemy>(Fights_Enemy_List), _moves.Id)));
			} else if (Fights_Enemy_List.Count > 1) {
				FMoves = _moves;
				TFights_Enemy_Image.Instance.Show("Moves");
			} else {
				FMoves = _moves;
				OnPlayer_Select_Moves_Enemy(0);
			}
			break;
		}
	}

	public void OnPlayer_Select_Moves_Enemy(int _idx) {
		// MP is charged at selection, so cancelling the picker costs nothing.
		TGameData.Instance.MP -= TGameData.Instance.Get_Moves_MP(FMoves.Id);
		TFights_Plane.Instance.Update_Status_Bar(false);
		StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Hit(new List<TFights_Enemy> { Fights_Enemy_List[_idx] }, FMoves.Id)));
	}

	public void OnPlayer_Select_Moves_Enemy_Cancel() {
		TFights_Items_Image.Instance.Show("Used_Moves");
	}

	//* 物品：恢復類與地圖相同；5、6 擲向一個敵人
	public void OnPlayer_Used_Item(TUsed_Item _item) {
		TGameData _gd = TGameData.Instance;
		switch (_item.Id) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 10:
			_gd.Add_Item_CC(_item.Id, -1);
			// One item is consumed first. The heal divisor is 3 for item 1, 2 for item 3 and 1
			// (full) for item 4; item 2 only cures poison, and item 10 adds MP.
			StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Self(_item.Name, (_item.Id == 1) ? 3 : (_item.Id == 3) ? 2 : (_item.Id == 4) ? 1 : 0, _item.Id == 2, _item.Id == 10)));
			break;

		case 23:
			// Item 23 cures poison without consuming the item.
			StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Self(_item.Name, 0, true, false)));
			break;

		case 5:
		case 6:
			if (Fights_Enemy_List.Count > 1) {
				TFights_Enemy_Image.Instance.Show((_item.Id == 5) ? "Item5" : "Item6");
			} else {
				Throw_Item(_item.Id, 0);
			}
			break;

		default:
			// Any other item is refused and uses no turn.
			Refuse(8, _item.Name);
			break;
		}
	}

	void Throw_Item(int _item_no, int _idx) {
		// The item is consumed when it is thrown, after any target selection.
		TGameData.Instance.Add_Item_CC(_item_no, -1);
		StartCoroutine(OnCoroutine_Turn(OnCoroutine_Player_Throw(_item_no, Fights_Enemy_List[_idx])));
	}

	public void OnPlayer_Select_Item5_Enemy(int _idx) {
		Throw_Item(5, _idx);
	}

	public void OnPlayer_Select_Item6_Enemy(int _idx) {
		Throw_Item(6, _idx);
	}

	public void OnPlayer_Select_Item5_Enemy_Cancel() {
		TFights_Items_Image.Instance.Show("Used_Item");
	}

	public void OnPlayer_Select_Item6_Enemy_Cancel() {
		TFights_Items_Image.Instance.Show("Used_Item");
	}

	//* 換武器、防具（不算一回合）
	public void OnPlayer_Used_Arms(TUsed_Arms _arms) {
		TGameData _gd = TGameData.Instance;
		// Choosing the item already equipped changes nothing but still returns to the menu.
		if (_gd.Used_Arms != _arms.Id) {
			int _pv = _gd.Used_Arms;
			int _pp = _gd.Get_Player_Attack();
			_gd.Used_Arms = _arms.Id;
			// _pp becomes the attack difference: going from 20 to 26 shows "+6", a drop shows a
			// negative number such as "-3", and no change shows "0".
			_pp = _gd.Get_Player_Attack() - _pp;
			string _ps = (_pp > 0) ? "+" + _pp.ToString() : _pp.ToString();
			// Id 0 means unequipping, so the message names the previously equipped item _pv
			// instead.
			if (_arms.Id == 0) {
				Add_Text(18, _gd.Player_Name, TText_Datas.Instance.Get_Arms_Name(_pv), _ps);
			} else {
				Add_Text(17, _gd.Player_Name, _arms.Name, _ps);
			}
		}
		// Changing equipment does not pass a turn, so the enemies do not act.
		StartCoroutine(OnCoroutine_Menu(0.5f));
	}

	public void OnPlayer_Used_Armor(TUsed_Armor _armor) {
		TGameData _gd = TGameData.Instance;
		if (_gd.Used_Armor != _armor.Id) {
			int _pv = _gd.Used_Armor;
			int _pp = _gd.Get_Player_Dfense();
			_gd.Used_Armor = _armor.Id;
			_pp = _gd.Get_Player_Dfense() - _pp;
			string _ps = (_pp > 0) ? "+" + _pp.ToString() : _pp.ToString();
			if (_armor.Id == 0) {
				Add_Text(18, _gd.Player_Name, TText_Datas.Instance.Get_Arms_Name(_pv), _ps);
			} else {
				Add_Text(17, _gd.Player_Name, _armor.Name, _ps);
			}
		}
		StartCoroutine(OnCoroutine_Menu(0.5f));
	}

	//* 逃走（呼叫端不允許時拒絕）
	public void OnPlayer_Escape() {
		// When escape is not allowed, text 15 is shown and the menu returns.
		if (FEscape_Flag) {
			StartCoroutine(OnCoroutine_Escape());
		} else {
			Refuse(15);
		}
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
		// Clearing the static reference keeps Instance from returning a destroyed object.
		FInstance = null;
	}
}
