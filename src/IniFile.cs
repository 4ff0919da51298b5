/*
 * Parses INI text from a Unity TextAsset into a map of section name to key/value pairs, then
 * answers lookups with a default supplied by the caller. Load clears the earlier contents, strips
 * a leading BOM and walks the lines in order, with Add_Section creating or reusing the current
 * section. GetValue_AsString goes through GetSection, so a missing section, a missing key or a
 * null argument all return the default. Both levels use ordinal comparison, so names must match
 * exactly, case included.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// INI ファイル（TextAsset から読み込む）
//   [Section]      セクション
//   Key=Value      キーと値（最初の '=' で分ける。前後の空白は取り除く）
//   ; コメント      行頭（空白の後）が ';' か '#' の行はコメント
// セクション名とキー名は大文字と小文字を区別する。
public class IniFile
{
    // セクション
    public class IniSection
    {
        // キーと値
        internal readonly Dictionary<string, string> FValues;

        internal IniSection ()
        {
            // The ordinal comparer makes "Key" and "key" two separate entries.
            FValues = new Dictionary<string, string> (System.StringComparer.Ordinal);
        }
    }

    // セクション一覧
    private readonly Dictionary<string, IniSection> FSections;

    public IniFile ()
    {
        FSections = new Dictionary<string, IniSection> (System.StringComparer.Ordinal);
    }

    // 読み込み（今までの内容を消してから読み込む。呼び出し側はみな _merge == false）
    //   _ta が null の場合は何も読み込まない（空のファイルと同じ）
    public void Load (TextAsset _ta, bool _merge)
    {
        // The _merge argument is never read, so every call replaces the previous contents, even
        // when _ta is null.
        FSections.Clear ();
        if (_ta == null)
        {
            return;
        }
        string _text = _ta.text;
        if (string.IsNullOrEmpty (_text) == true)
        {
            return;
        }
        // BOM
        if (_text[0] == '\uFEFF')
        {
            // The mark is removed before parsing so that it does not become the first character of
            // the first line's section name or key.
            _text = _text.Substring (1);
        }

        // セクションの前のキーは名前の無いセクションに入れる
        IniSection _section = null;
        using (StringReader _reader = new StringReader (_text))
        {
            string _line;
            while ((_line = _reader.ReadLine ()) != null)
            {
                _line = _line.Trim ();
                if (_line.Length == 0)
                {
                    continue;
                }
                // コメント
                if (_line[0] == ';' || _line[0] == '#')
                {
                    continue;
                }
                // セクション
                if (_line[0] == '[')
                {
                    int _end = _line.IndexOf (']');
                    // A '[' line with no ']' falls through to key parsing, so "[a=1" stores key
                    // "[a" with value "1". "[]" gives _end = 1 and selects the section named
                    // string.Empty.
                    if (_end > 0)
                    {
                        // Text after ']' is ignored, so "[ Map3 ] x" opens section "Map3".
                        string _name = _line.Substring (1, _end - 1).Trim ();
                        _section = Add_Section (_name);
                        continue;
                    }
                }
                // キー=値
                int _eq = _line.IndexOf ('=');
                // _eq == 0 means the line starts with '=' and has no key. Lines with no '=' at all
                // are skipped as well.
                if (_eq <= 0)
                {
                    continue;
                }
                string _key = _line.Substring (0, _eq).Trim ();
                if (_key.Length == 0)
                {
                    continue;
                }
                // Only the first '=' splits the line, so "a=b=c" stores key "a" with value "b=c".
                string _value = _line.Substring (_eq + 1).Trim ();
                if (_section == null)
                {
                    // Keys that come before any header go into the section named string.Empty, the
                    // same one a "[]" header selects.
                    _section = Add_Section (string.Empty);
                }
                // The indexer overwrites, so a repeated key keeps its last value. A repeated
                // section header reopens the existing section through Add_Section instead of
                // replacing it.
                _section.FValues[_key] = _value;
            }
        }
    }

    // セクションを取得する（無い場合は null）
    public IniSection GetSection (string _section)
    {
        if (_section == null)
        {
            return null;
        }
        IniSection _result;
        if (FSections.TryGetValue (_section, out _result) == true)
        {
            return _result;
        }
        return null;
    }

    // 値を文字列で取得する（セクションかキーが無い場合は _default）
    public string GetValue_AsString (string _section, string _key, string _default)
    {
        IniSection _sect = GetSection (_section);
        if (_sect == null || _key == null)
        {
            return _default;
        }
        string _value;
        if (_sect.FValues.TryGetValue (_key, out _value) == true)
        {
            return _value;
        }
        return _default;
    }

    // セクションを追加する（既にある場合はそれを返す）
    private IniSection Add_Section (string _name)
    {
        IniSection _result;
        if (FSections.TryGetValue (_name, out _result) == false)
        {
            _result = new IniSection ();
            FSections.Add (_name, _result);
        }
        return _result;
    }
}
