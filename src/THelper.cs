/*
 * Static helpers shared across scenes: name-based object lookup, settings saved in PlayerPrefs,
 * sound and music playback through MusicManager, and small formatting utilities. Each volume
 * combines an on/off flag with a slider value, and playback reads that combined value when it
 * plays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

//* 共用工具：物件搜尋、音樂音效、設定、日期、裝置
public static class THelper {
	static AudioSource FSound_AudioSource = null;

	//* ---------------------------------------------------------------
	//* 物件搜尋

	public static GameObject Get_GameObject(string _name, bool _include_inactive = false) {
		// Root objects are checked first so that an inactive root can be returned when
		// _include_inactive is set; the GameObject.Find fallback only finds active objects.
		foreach (GameObject _root in SceneManager.GetActiveScene().GetRootGameObjects()) {
			if (_root.name == _name && (_include_inactive || _root.activeInHierarchy)) {
				return _root;
			}
		}
		return GameObject.Find(_name);
	}

	//* 由子物件一路往下找（含隱藏的子物件）
	public static GameObject GetChild_GameObject(GameObject _parent, string _name, bool _include_inactive = true) {
		if (_parent == null) {
			return null;
		}
		// Searches depth-first through every level below _parent, not only its direct children.
		Transform _found = Find_Child(_parent.transform, _name, _include_inactive);
		if (_found == null) {
			// Falls back to Transform.Find, which also accepts a slash-separated path such as
			// "Panel/Button".
			_found = _parent.transform.Find(_name);
		}
		return (_found == null) ? null : _found.gameObject;
	}

	static Transform Find_Child(Transform _parent, string _name, bool _include_inactive) {
		foreach (Transform _child in _parent) {
			// Skipping an inactive child also skips its whole subtree.
			if (!_include_inactive && !_child.gameObject.activeSelf) {
				continue;
			}
			if (_child.name == _name) {
				return _child;
			}
			Transform _found = Find_Child(_child, _name, _include_inactive);
			if (_found != null) {
				return _found;
			}
		}
		return null;
	}

	public static T GetChild_Component<T>(GameObject _parent, string _name, bool _include_inactive = true) {
		GameObject _go = GetChild_GameObject(_parent, _name, _include_inactive);
		return (_go == null) ? default(T) : _go.GetComponent<T>();
	}

	//* ---------------------------------------------------------------
	//* 設定

	public static bool Music_Flag {
		// A missing key defaults to on (1). The sliders default to 1.0 and the frame rate defaults
		// to 30.
		get { return PlayerPrefs.GetInt("Music_Flag", 1) != 0; }
		set {
			PlayerPrefs.SetInt("Music_Flag", value ? 1 : 0);
			// Pushes the new effective volume at once so that toggling affects music already
			// playing; sound effects need no push because PlaySound reads Sound_Volume on each
			// call.
			MusicManager.setVolume(Music_Volume);
		}
	}
	public static bool Sound_Flag {
		get { return PlayerPrefs.GetInt("Sound_Flag", 1) != 0; }
		set { PlayerPrefs.SetInt("Sound_Flag", value ? 1 : 0); }
	}
	public static float Music_Silder_Volume {
		get { return PlayerPrefs.GetFloat("Music_Silder_Volume", 1f); }
		set { PlayerPrefs.SetFloat("Music_Silder_Volume", value); }
	}
	public static float Sound_Silder_Volume {
		get { return PlayerPrefs.GetFloat("Sound_Silder_Volume", 1f); }
		set { PlayerPrefs.SetFloat("Sound_Silder_Volume", value); }
	}
	public static float Music_Volume {
		// The effective volume is the slider value when the flag is on, else 0; with the flag off
		// and the slider at 0.7 it is 0.
		get { return Music_Flag ? Music_Silder_Volume : 0f; }
	}
	public static float Sound_Volume {
		get { return Sound_Flag ? Sound_Silder_Volume : 0f; }
	}
	public static int Screen_FrameRate {
		get { return PlayerPrefs.GetInt("Screen_FrameRate", 30); }
		set {
			PlayerPrefs.SetInt("Screen_FrameRate", value);
			// The frame rate is applied only when set, not when read.
			Application.targetFrameRate = value;
		}
	}

	//* 由登入取得
	public static bool Remove_AD_Flag { get; set; }
	/// <summary>
	/// Unlike the settings above, these two are not saved to PlayerPrefs and start false on each
	/// launch.
	/// </summary>
	public static bool AnyTime_Save_Flag { get; set; }

	//* ---------------------------------------------------------------
	//* 音效

	public static void PlaySound(AudioClip _clip) {
		if (_clip == null || Sound_Flag == false) {
			return;
		}
		// Created on first use and kept through scene loads, then reused for every effect;
		// PlayOneShot lets effects overlap.
		if (FSound_AudioSource == null) {
			GameObject _go = new GameObject("Sound_AudioSource");
			GameObject.DontDestroyOnLoad(_go);
			FSound_AudioSource = _go.AddComponent<AudioSource>();
		}
		FSound_AudioSource.PlayOneShot(_clip, Sound_Volume);
	}

	//* 音樂：同一首已在播放則不重播
	public static void PlayMusic(string _res, float _fade_out = 0.5f, float _fade_in = 0.5f, bool _loop = true) {
		PlayMusic(Resources.Load<AudioClip>(_res), _fade_out, _fade_in, _loop);
	}
	public static void PlayMusic(AudioClip _clip, float _fade_out = 0.5f, float _fade_in = 0.5f, bool _loop = true) {
		// Skips the restart only when the same clip is current and still playing. A null clip
		// reaches Force_PlayMusic, which ignores it and leaves the current music alone.
		if (_clip != null && MusicManager.currentClip == _clip && MusicManager.getMusicPlayer().GetComponent<AudioSource>().isPlaying) {
			return;
		}
		Force_PlayMusic(_clip, _fade_out, _fade_in, _loop);
	}
	public static void Force_PlayMusic(string _res, float _fade_out, float _fade_in = 0f, bool _loop = true) {
		Force_PlayMusic(Resources.Load<AudioClip>(_res), _fade_out, _fade_in, _loop);
	}
	static void Force_PlayMusic(AudioClip _clip, float _fade_out, float _fade_in, bool _loop) {
		if (_clip == null) {
			return;
		}
		// Pushes the current effective volume before starting the new clip.
		MusicManager.setVolume(Music_Volume);
		MusicManager.play(_clip, _fade_out, _fade_in, _loop);
	}
	public static void StopMusic() {
		MusicManager.stop(0);
	}
	public static void PauseMusic() {
		MusicManager.pause();
	}
	public static void UnpauseMusic() {
		MusicManager.unpause();
	}
	public static bool isPauseMusic() {
		return MusicManager.isPaused;
	}

	//* ---------------------------------------------------------------
	//* AdMob 廣告外掛不在此版本：沒有廣告可顯示，橫幅不出現，也不佔高度

	public static void AdMob_Banner_Hiden() {
	}
	public static void ShowBanner(bool _show) {
	}
	public static float AD_Height {
		get { return 0f; }
	}

	//* ---------------------------------------------------------------
	//* 日期、名次、雜項

	public static string Print_DateTime(string _datetime) {
		DateTime _dt;
		// Only the exact "yyyy-MM-dd HH:mm:ss" form is reformatted, dropping the seconds and using
		// slashes. Any other input is returned unchanged, and null becomes an empty string.
		if (DateTime.TryParseExact(_datetime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _dt)) {
			return _dt.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
		}
		return _datetime ?? string.Empty;
	}

	public static string Print_Rank(int _rank) {
		return string.Format("No.{0}", _rank);
	}

	public static string MD5Hash(string _str) {
		using (MD5 _md5 = MD5.Create()) {
			// Null is hashed as the empty string, and the 16-byte digest becomes 32 lowercase hex
			// characters.
			byte[] _hash = _md5.ComputeHash(Encoding.UTF8.GetBytes(_str ?? string.Empty));
			StringBuilder _sb = new StringBuilder();
			foreach (byte _b in _hash) {
				_sb.Append(_b.ToString("x2"));
			}
			return _sb.ToString();
		}
	}

	public static string Get_Device_ID() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static void Exit() {
		Application.Quit();
	}
}
