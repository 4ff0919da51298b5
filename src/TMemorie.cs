/*
 * Loads the memory entries once from a resource INI file and looks them up by number.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDatas;

/// <summary>
/// One memory entry, where No is its section index.
/// </summary>
public class TMemorie {
    public int No;
    public string Name;
    public int  Flag;

    public TMemorie( int _no ) {
        No = _no;
    }
};

public class TMemories {
    private static TMemories FInstance;
	
    private readonly List<TMemorie> FItems;

    /// <summary>
    /// Reads sections "000", "001" and so on in order and stops at the first missing one, so
    /// numbering must have no gaps; Name falls back to the section key.
    /// </summary>
    public TMemories() {
        FItems = new List<TMemorie>();

        TextAsset _ta = Resources.Load<TextAsset>( "map/data/zh_TW/memories" );
        IniFile _ini = new IniFile();
        _ini.Load( _ta, false );
        for( int i=0; ; i++ ) {
            string _key = string.Format( "{0:000}", i );
            IniFile.IniSection _section = _ini.GetSection( _key );
            if( _section == null ) break;
            TMemorie _item = new TMemorie( i );
            _item.Name = _ini.GetValue_AsString( _key, "Name", _key );
            FItems.Add( _item );
            Debug.Log( i );
        }
    }

    /// <summary>
    /// Created lazily on first access, so the file is read only once.
    /// </summary>
    public static TMemories Instance {
        get{
            if( FInstance == null ){
                FInstance = new TMemories();
            }
            return FInstance;
        }
    }

    public List<TMemorie> Items { get{ return FItems; } }

    /// <summary>
    /// Linear search by No that returns null when no entry matches.
    /// </summary>
    public TMemorie Get_Data( int _no ) {
        TMemorie _item = null;
        for( int i=0; i<FItems.Count; i++ ){
            if( FItems[i].No == _no ){
                _item = FItems[i];
                break;
            }
        }
        return _item;
    }
}
