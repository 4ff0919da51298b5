/*
 * Caches TUser records by Id in a singleton list, together with fields for the owning user.
 * Get_From_WWW returns a known user or, on a miss, adds an empty placeholder, asks TClient for the
 * user's data and returns null; Decode_Data later fills that same record from the server reply.
 * Get_User_Key builds per-owner key strings.
 */
using System.Collections.Generic;


public class TUser
{
	public int Id;

	public string NickName ;
	public string Image_Url = string.Empty;

	public string Country ;
	public string Login_DateTime ;

	public bool Error;
	public int Flag;
}

public class TUsers
{
	static TUsers FInstance;
	public static TUsers Instance
	{
		get{
			if (FInstance == null){
				FInstance = new TUsers();
			}
			return FInstance;
		}
	}

	readonly List<TUser> FItems;
	public TUsers()
	{
		FItems = new List<TUser>();
	}

	public void Clear(){
		FItems.Clear();
	}
	
	/// <summary>
	/// Linear search returning the first record with a matching Id, or null.
	/// </summary>
	public TUser Get(int _id){
		TUser _self = null;
		for (int i=0; i<FItems.Count; i++){
			_self = FItems[i];
			if (_self.Id == _id){
				break;
			}
			// Reset so the result is null when the loop ends without a match.
			_self = null;
		}
		return _self;
	}
	
	public TUser Get_From_WWW(int _id){
		// Id 0 means no user and is never requested.
		if (_id == 0){
			return null;
		}
		
		TUser _self = Get(_id);
		if (_self == null){
			_self = new TUser();
			_self.Id = _id;
			// The placeholder is added before the request, so later calls while the reply is
			// pending return it with empty fields instead of requesting again.
			FItems.Add(_self);
			TClient.Instance.Req_User_Data(_id);
			return null;
		}
		else{
			return _self;
		}
	}
	
	public TUser Add(int _id){
		TUser _self = Get(_id);
		if (_self != null){
			return _self;
		}
		
		_self = new TUser();
		_self.Id = _id;
		FItems.Add(_self);
		
		return _self;
	}
	
	public TUser Decode_Data(TClient.TCmd_User_Data _data)
	{
		// Add reuses any placeholder, so the record callers already hold is updated in place.
		TUser _self = Add(_data.Id);
		
		_self.NickName = _data.NickName;
		_self.Image_Url = _data.Image_Url;
		
		_self.Country = _data.Country;
		_self.Login_DateTime = _data.Login_DateTime;
		
		return _self;
	}

	
	public bool VIP ;
	public TUser Owner ;

	public int Owner_Rank = 0;
	public int Owner_Level = 0;
	public int Owner_Status = 0;
	public int Owner_Spouse = 0;
	public string Owner_Player_Name = null;
	public string Owner_Rank_Update_DateTime = null;

	public string Get_User_Key(string _key){
		int _id = (Owner == null) ? 0 : Owner.Id;
		// Owner Id 42 with key "Coins" gives "User_42_Coins"; with no Owner it gives
		// "User_0_Coins".
		return string.Format("User_{0}_{1}", _id, _key);
	}
}
