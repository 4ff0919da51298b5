// Stand-in for the game's HTTP server: answers TSend_Cmd's form posts with zlib-compressed TWWW_Data JSON.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

// HTTP/1.1 over a TcpListener bound to 127.0.0.1 rather than HttpListener: the client keeps its URL
// (Host: api.server.example:3301), and HttpListener answers 404 to any host that its prefix does not name,
// while a wildcard prefix would listen on every interface.
public class GameServer {
	public const string PublicHost = "api.server.example";
	const string DateFormat = "yyyy-MM-dd HH:mm:ss";
	const int MaxBody = 64 * 1024 * 1024;
	const string NotSignedIn = "not signed in";

	class User {
		public int Id;
		public string NickName, Image_Url = "", Country = "tw", Login_DateTime = "";
		public string Binding_Account, Binding_UID, Device_Id, Session_Id;
		public int Played_Flag, GameStaff_Flag, Remove_AD_Flag, AnyTime_Save_Flag;
		public string Exp_Booster_DateTime = "";
		public int[] Illustrations = new int[64];
		public byte[] Picture;
		public int Picture_Version;
	}

	class Slot {
		public string Json, Update_DateTime;
	}

	class Record {
		public int UId, Level, Status, Spouse;
		public string Player_Name, Update_DateTime;
		public DateTime When;
		public long Seq;
	}

	class Request {
		public string Method, Path, Body_Type;
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] Body;
	}

	class Work {
		public Dictionary<string, string> Fields;
		public byte[] ImageData;
		public byte[] Reply;
		public ManualResetEventSlim Done = new ManualResetEventSlim();
	}

	delegate JsonObject Job(User user, JsonElement req, Work work, out string error);

	readonly Dictionary<string, (string Service, string Ret, Job Run)> FJobs;
	readonly object FLock = new object();
	readonly List<User> FUsers = new List<User>();
	readonly Dictionary<(int, int), Slot> FSlots = new Dictionary<(int, int), Slot>();
	readonly Dictionary<(int, int), int> FGold = new Dictionary<(int, int), int>();
	readonly List<Record> FRecords = new List<Record>();
	readonly HashSet<int> FAdmins = new HashSet<int>();
	readonly HashSet<TcpClient> FClients = new HashSet<TcpClient>();
	long FRecord_Seq;

	TcpListener FListener;
	BlockingCollection<Work> FQueue;
	Thread FAccept_Thread, FWork_Thread;
	int FPort;

	public GameServer(int port = 3301) {
		FPort = port;
		string ids = Environment.GetEnvironmentVariable("SERVER_ADMIN_IDS");
		if (!string.IsNullOrEmpty(ids)) {
			foreach (string s in ids.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
				if (int.TryParse(s, out int id)) {
					FAdmins.Add(id);
				}
			}
		}
		FJobs = new Dictionary<string, (string, string, Job)> {
			["TReq_Login"] = ("TClient_Service", "TRet_Login", Login),
			["TReq_Update_Login"] = ("TClient_Service", "TRet_Update_Login", Update_Login),
			["TReq_User_Data"] = ("TClient_Service", "TRet_User_Data", User_Data),
			["TReq_Update_ProFile"] = ("TClient_Service", "TRet_Update_ProFile", Update_ProFile),
			["TReq_LoadGame_Data"] = ("TLoadGame_Service", "TRet_LoadGame_Data", LoadGame_Data),
			["TReq_Load_GameData"] = ("TLoadGame_Service", "TRet_Load_GameData", Load_GameData),
			["TReq_Save_GameData"] = ("TLoadGame_Service", "TRet_Save_GameData", Save_GameData),
			["TReq_Del_GameData"] = ("TLoadGame_Service", "TRet_Del_GameData", Del_GameData),
			["TReq_Set_GameFlag"] = ("TLoadGame_Service", "TRet_Set_GameFlag", Set_GameFlag),
			["TReq_Finish_Game"] = ("TLoadGame_Service", "TRet_Finish_Game", Finish_Game),
			["TReq_Save_Gold"] = ("TLoadGame_Service", "TRet_Save_Gold", Save_Gold),
			["TReq_Load_Gold"] = ("TLoadGame_Service", "TRet_Load_Gold", Load_Gold),
			["TReq_Clear_Gold"] = ("TLoadGame_Service", "TRet_Clear_Gold", Clear_Gold),
			["TReq_Enemy_Illustrations_Flag"] = ("TLoadGame_Service", "TRet_Enemy_Illustrations_Flag", Enemy_Illustrations_Flag),
			["TReq_LeaderBoard_Datas"] = ("TLeaderBoard_Service", "TRet_LeaderBoard_Datas", LeaderBoard_Datas),
			["TReq_LeaderBoard_Data"] = ("TLeaderBoard_Service", "TRet_LeaderBoard_Data", LeaderBoard_Data),
			["TReq_Title_Data"] = ("TTitle_Service", "TRet_Title_Data", Title_Data),
		};
	}

	// The port listened on (the real one once started, also when 0 was asked for).
	public int Port => FPort;

	public string Prefix => "http://127.0.0.1:" + FPort + "/";

	public bool Running => FListener != null;

	public void Set_Admin(int id, bool admin = true) {
		lock (FLock) {
			if (admin) {
				FAdmins.Add(id);
			} else {
				FAdmins.Remove(id);
			}
		}
	}

	public void Start() {
		if (FListener != null) {
			return;
		}
		var listener = new TcpListener(IPAddress.Loopback, FPort);
		listener.Start();
		FPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		FListener = listener;
		FQueue = new BlockingCollection<Work>();
		var queue = FQueue;
		FWork_Thread = new Thread(() => Work_Loop(queue)) { IsBackground = true, Name = "GameServer work" };
		FWork_Thread.Start();
		FAccept_Thread = new Thread(() => Accept_Loop(listener, queue)) { IsBackground = true, Name = "GameServer accept" };
		FAccept_Thread.Start();
	}

	public void Stop() {
		if (FListener == null) {
			return;
		}
		FListener.Stop();
		FListener = null;
		FAccept_Thread.Join();
		lock (FClients) {
			foreach (TcpClient c in FClients) {
				c.Close();
			}
			FClients.Clear();
		}
		FQueue.CompleteAdding();
		FWork_Thread.Join();
		FQueue.Dispose();
		FQueue = null;
	}

	//==================================================================
	// Transport
	//==================================================================

	void Accept_Loop(TcpListener listener, BlockingCollection<Work> queue) {
		while (true) {
			TcpClient client;
			try {
				client = listener.AcceptTcpClient();
			} catch (SocketException) {
				return;
			} catch (ObjectDisposedException) {
				return;
			} catch (InvalidOperationException) {
				return;
			}
			lock (FClients) {
				FClients.Add(client);
			}
			new Thread(() => Serve(client, queue)) { IsBackground = true, Name = "GameServer connection" }.Start();
		}
	}

	void Work_Loop(BlockingCollection<Work> queue) {
		foreach (Work w in queue.GetConsumingEnumerable()) {
			try {
				w.Reply = Handle(w);
			} catch (Exception ex) {
				Console.Error.WriteLine("server: " + ex);
				w.Reply = Pack(false, "", "", "", new JsonObject { ["Error"] = true, ["Error_Message"] = ex.Message });
			}
			w.Done.Set();
		}
	}

	void Serve(TcpClient client, BlockingCollection<Work> queue) {
		try {
			client.ReceiveTimeout = 30000;
			client.SendTimeout = 30000;
			NetworkStream stream = client.GetStream();
			Request req = Read_Request(new BufferedStream(stream), stream);
			if (req == null) {
				return;
			}
			if (req.Method == "GET" || req.Method == "HEAD") {
				Serve_Get(stream, req);
				return;
			}
			if (req.Method != "POST") {
				Write_Response(stream, 405, "text/plain", Encoding.ASCII.GetBytes("method not allowed"), false);
				return;
			}
			var work = new Work();
			Parse_Form(req, work);
			try {
				queue.Add(work);
			} catch (InvalidOperationException) {
				return;
			}
			work.Done.Wait();
			Write_Response(stream, 200, "application/octet-stream", work.Reply, false);
		} catch (IOException) {
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		} catch (Exception ex) {
			Console.Error.WriteLine("server: " + ex);
		} finally {
			lock (FClients) {
				FClients.Remove(client);
			}
			client.Close();
		}
	}

	void Serve_Get(NetworkStream stream, Request req) {
		string path = req.Path;
		int q = path.IndexOf('?');
		if (q >= 0) {
			path = path.Substring(0, q);
		}
		byte[] picture = null;
		if (path.StartsWith("/profile/") && path.EndsWith(".png")) {
			string id = path.Substring("/profile/".Length, path.Length - "/profile/".Length - ".png".Length);
			if (int.TryParse(id, NumberStyles.None, CultureInfo.InvariantCulture, out int uid)) {
				lock (FLock) {
					picture = FUsers.FirstOrDefault(u => u.Id == uid)?.Picture;
				}
			}
		}
		if (picture != null) {
			Write_Response(stream, 200, "image/png", picture, req.Method == "HEAD");
		} else if (path == "/") {
			Write_Response(stream, 200, "text/plain", Encoding.ASCII.GetBytes("game server stand-in\n"), req.Method == "HEAD");
		} else {
			Write_Response(stream, 404, "text/plain", Encoding.ASCII.GetBytes("not found"), req.Method == "HEAD");
		}
	}

	static Request Read_Request(Stream stream, Stream output) {
		string line = Read_Line(stream);
		if (string.IsNullOrEmpty(line)) {
			return null;
		}
		string[] parts = line.Split(' ');
		if (parts.Length < 2) {
			return null;
		}
		var req = new Request { Method = parts[0].ToUpperInvariant(), Path = parts[1] };
		while (true) {
			string h = Read_Line(stream);
			if (h == null) {
				return null;
			}
			if (h.Length == 0) {
				break;
			}
			int colon = h.IndexOf(':');
			if (colon > 0) {
				req.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
			}
		}
		req.Headers.TryGetValue("Content-Type", out req.Body_Type);
		if (req.Headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase)) {
			byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
			output.Write(cont, 0, cont.Length);
		}
		if (req.Headers.TryGetValue("Transfer-Encoding", out string te) && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0) {
			var body = new MemoryStream();
			while (true) {
				string size_line = Read_Line(stream) ?? throw new IOException("cut chunk");
				int semi = size_line.IndexOf(';');
				int size = int.Parse(semi >= 0 ? size_line.Substring(0, semi) : size_line, NumberStyles.HexNumber);
				if (size == 0) {
					while (!string.IsNullOrEmpty(Read_Line(stream))) {
					}
					break;
				}
				if (body.Length + size > MaxBody) {
					throw new IOException("body too large");
				}
				body.Write(Read_Exact(stream, size));
				Read_Line(stream);
			}
			req.Body = body.ToArray();
		} else if (req.Headers.TryGetValue("Content-Length", out string len) && int.TryParse(len, out int n) && n > 0) {
			if (n > MaxBody) {
				throw new IOException("body too large");
			}
			req.Body = Read_Exact(stream, n);
		} else {
			req.Body = Array.Empty<byte>();
		}
		return req;
	}

	static string Read_Line(Stream stream) {
		var sb = new StringBuilder();
		while (true) {
			int b = stream.ReadByte();
			if (b < 0) {
				return sb.Length == 0 ? null : sb.ToString();
			}
			if (b == '\n') {
				break;
			}
			if (b != '\r') {
				sb.Append((char)b);
			}
			if (sb.Length > 65536) {
				throw new IOException("line too long");
			}
		}
		return sb.ToString();
	}

	static byte[] Read_Exact(Stream stream, int n) {
		byte[] buf = new byte[n];
		int got = 0;
		while (got < n) {
			int r = stream.Read(buf, got, n - got);
			if (r <= 0) {
				throw new IOException("cut body");
			}
			got += r;
		}
		return buf;
	}

	static void Write_Response(Stream stream, int status, string type, byte[] body, bool head_only) {
		string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
			+ "\r\nConnection: close\r\n\r\n";
		byte[] h = Encoding.ASCII.GetBytes(head);
		stream.Write(h, 0, h.Length);
		if (!head_only) {
			stream.Write(body, 0, body.Length);
		}
		stream.Flush();
	}

	// Fills work.Fields (text fields) and work.ImageData from an urlencoded or multipart body.
	static void Parse_Form(Request req, Work work) {
		work.Fields = new Dictionary<string, string>();
		string type = req.Body_Type ?? "";
		if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
			string boundary = Header_Param(type, "boundary");
			if (string.IsNullOrEmpty(boundary)) {
				return;
			}
			byte[] body = req.Body;
			byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
			int pos = Index_Of(body, delim, 0);
			while (pos >= 0) {
				int start = pos + delim.Length;
				if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') {
					break;
				}
				int next = Index_Of(body, delim, start);
				if (next < 0) {
					break;
				}
				Parse_Part(body, start, next, work);
				pos = next;
			}
		} else {
			string text = Encoding.UTF8.GetString(req.Body);
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
				string value = eq >= 0 ? WebUtility.UrlDecode(pair.Substring(eq + 1)) : "";
				work.Fields[name] = value;
			}
		}
	}

	static void Parse_Part(byte[] body, int start, int end, Work work) {
		// A part is: CRLF headers CRLF CRLF data CRLF, followed by the next delimiter.
		if (start + 1 < end && body[start] == '\r' && body[start + 1] == '\n') {
			start += 2;
		}
		int head_end = Index_Of(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
		if (head_end < 0 || head_end > end) {
			return;
		}
		string[] headers = Encoding.UTF8.GetString(body, start, head_end - start).Split("\r\n");
		int data_start = head_end + 4;
		int data_end = end;
		if (data_end - 2 >= data_start && body[data_end - 2] == '\r' && body[data_end - 1] == '\n') {
			data_end -= 2;
		}
		string name = null;
		foreach (string h in headers) {
			if (h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase)) {
				name = Header_Param(h, "name");
			}
		}
		if (name == null) {
			return;
		}
		byte[] data = new byte[data_end - data_start];
		Array.Copy(body, data_start, data, 0, data.Length);
		if (name == "ImageData") {
			work.ImageData = data;
		} else {
			work.Fields[name] = Encoding.UTF8.GetString(data);
		}
	}

	// The value of a "; key=value" parameter in a header, without quotes.
	static string Header_Param(string header, string key) {
		foreach (string p in header.Split(';')) {
			string s = p.Trim();
			int eq = s.IndexOf('=');
			if (eq > 0 && s.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase)) {
				string v = s.Substring(eq + 1).Trim();
				if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"') {
					v = v.Substring(1, v.Length - 2);
				}
				return v;
			}
		}
		return null;
	}

	static int Index_Of(byte[] data, byte[] pat, int from) {
		for (int i = from; i <= data.Length - pat.Length; i++) {
			int j = 0;
			while (j < pat.Length && data[i + j] == pat[j]) {
				j++;
			}
			if (j == pat.Length) {
				return i;
			}
		}
		return -1;
	}

	static byte[] Pack(bool error, string message, string service, string job, JsonObject cmd) {
		var reply = new JsonObject {
			["Error"] = error,
			["Error_Message"] = message ?? "",
			["Cmd_Id"] = service,
			["Job_Id"] = job,
			["Cmd"] = cmd,
		};
		byte[] json = Encoding.UTF8.GetBytes(reply.ToJsonString());
		var ms = new MemoryStream();
		using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) {
			z.Write(json, 0, json.Length);
		}
		return ms.ToArray();
	}

	static byte[] Inflate(byte[] data) {
		using var z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress);
		var ms = new MemoryStream();
		z.CopyTo(ms);
		return ms.ToArray();
	}

	//==================================================================
	// Commands (run one at a time on the work thread, in arrival order)
	//==================================================================

	byte[] Handle(Work work) {
		work.Fields.TryGetValue("Cmd", out string cmd_text);
		work.Fields.TryGetValue("Session_Id", out string session);
		JsonElement req;
		try {
			using JsonDocument doc = JsonDocument.Parse(string.IsNullOrEmpty(cmd_text) ? "{}" : cmd_text);
			req = doc.RootElement.Clone();
		} catch (JsonException) {
			Console.Error.WriteLine("server: Cmd is not JSON: " + cmd_text);
			return Pack(true, "bad Cmd", "", "", new JsonObject { ["Error"] = true, ["Error_Message"] = "bad Cmd" });
		}
		if (req.ValueKind != JsonValueKind.Object) {
			req = JsonDocument.Parse("{}").RootElement.Clone();
		}
		string service = Str(req, "Service_Id") ?? "";
		string job = Str(req, "Job_Id") ?? "";
		if (!FJobs.TryGetValue(job, out var entry) || (service != "" && service != entry.Service)) {
			Console.Error.WriteLine("server: unknown job " + service + "/" + job);
			string ret = job.StartsWith("TReq_") ? "TRet_" + job.Substring(5) : job;
			return Pack(true, "unknown job", service, ret, new JsonObject { ["Error"] = true, ["Error_Message"] = "unknown job" });
		}
		lock (FLock) {
			User user = null;
			if (job != "TReq_Login" && job != "TReq_Update_Login") {
				user = string.IsNullOrEmpty(session) ? null : FUsers.FirstOrDefault(u => u.Session_Id == session);
			}
			JsonObject cmd = entry.Run(user, req, work, out string error);
			if (error == NotSignedIn) {
				Console.Error.WriteLine("server: " + job + " with unknown session '" + session + "'");
			}
			return Pack(error != null, error ?? "", entry.Service, entry.Ret, cmd);
		}
	}

	static JsonObject Result(string error) {
		return new JsonObject { ["Error"] = error != null, ["Error_Message"] = error ?? "" };
	}

	static string Now() {
		return DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
	}

	JsonObject User_Json(User u, int id = 0) {
		if (u == null) {
			return new JsonObject { ["Id"] = id, ["NickName"] = "", ["Image_Url"] = "", ["Login_DateTime"] = "", ["Country"] = "tw" };
		}
		return new JsonObject {
			["Id"] = u.Id, ["NickName"] = u.NickName, ["Image_Url"] = u.Image_Url ?? "",
			["Login_DateTime"] = u.Login_DateTime, ["Country"] = u.Country,
		};
	}

	User Sign_In(JsonElement req) {
		string account = Str(req, "Binding_Account") ?? "";
		string uid = Str(req, "Binding_UID") ?? "";
		string device = Str(req, "Device_Id") ?? "";
		bool bound = account == "GooglePlayer" || account == "FacebookPlayer";
		User u = bound
			? FUsers.FirstOrDefault(x => x.Binding_Account == account && x.Binding_UID == uid)
			: FUsers.FirstOrDefault(x => x.Binding_Account == null && x.Device_Id == device);
		if (u == null) {
			int id = FUsers.Count + 1;
			u = new User { Id = id, NickName = "Player" + id };
			if (bound) {
				u.Binding_Account = account;
				u.Binding_UID = uid;
			}
			FUsers.Add(u);
		}
		u.Device_Id = device;
		if (bound) {
			string nick = Str(req, "Binding_NickName");
			string image = Str(req, "Binding_Image_Url");
			if (!string.IsNullOrEmpty(nick)) {
				u.NickName = nick;
			}
			if (!string.IsNullOrEmpty(image)) {
				u.Image_Url = image;
			}
		}
		u.Session_Id = Guid.NewGuid().ToString("N");
		u.Login_DateTime = Now();
		return u;
	}

	JsonObject Login(User _, JsonElement req, Work work, out string error) {
		error = null;
		User u = Sign_In(req);
		var flags = new JsonArray();
		foreach (int f in u.Illustrations) {
			flags.Add(f);
		}
		return new JsonObject {
			["Session_Id"] = u.Session_Id,
			["User_Data"] = User_Json(u),
			["Admin_Flag"] = FAdmins.Contains(u.Id) ? 1 : 0,
			["Played_Flag"] = u.Played_Flag,
			["GameStaff_Flag"] = u.GameStaff_Flag,
			["Remove_AD_Flag"] = u.Remove_AD_Flag,
			["Exp_Booster_DateTime"] = u.Exp_Booster_DateTime,
			["AnyTime_Save_Flag"] = u.AnyTime_Save_Flag,
			["Enemy_Illustrations_Flag_ary"] = flags,
		};
	}

	JsonObject Update_Login(User _, JsonElement req, Work work, out string error) {
		error = null;
		User u = Sign_In(req);
		return new JsonObject {
			["Session_Id"] = u.Session_Id,
			["User_Data"] = User_Json(u),
			["Owner_Chip"] = 0, ["Free_Chip"] = 0, ["KGame_Chip"] = 0, ["Foryu_Chip"] = 0,
			["KGame_Chip_Flag"] = false, ["Foryu_Chip_Flag"] = false,
			["Contacts_ary"] = new JsonArray(), ["Blocks_ary"] = new JsonArray(),
		};
	}

	JsonObject User_Data(User _, JsonElement req, Work work, out string error) {
		int id = Int(req, "UId");
		User u = FUsers.FirstOrDefault(x => x.Id == id);
		error = u == null ? "no such user" : null;
		return new JsonObject { ["User_Data"] = User_Json(u, id) };
	}

	JsonObject Update_ProFile(User u, JsonElement req, Work work, out string error) {
		error = null;
		if (u == null) {
			error = NotSignedIn;
			return new JsonObject { ["User_Data"] = User_Json(null) };
		}
		string nick = Str(req, "NickName");
		if (!string.IsNullOrEmpty(nick)) {
			u.NickName = nick;
		}
		if (work.ImageData != null && work.ImageData.Length > 0) {
			u.Picture = work.ImageData;
			u.Picture_Version++;
			u.Image_Url = "http://" + PublicHost + ":" + FPort + "/profile/" + u.Id + ".png?v=" + u.Picture_Version;
		}
		return new JsonObject { ["User_Data"] = User_Json(u) };
	}

	JsonObject LoadGame_Data(User u, JsonElement req, Work work, out string error) {
		error = u == null ? NotSignedIn : null;
		var list = new JsonArray();
		if (u != null) {
			foreach (var kv in FSlots.Where(kv => kv.Key.Item1 == u.Id).OrderBy(kv => kv.Key.Item2)) {
				list.Add(new JsonObject { ["Slot"] = kv.Key.Item2, ["Update_DateTime"] = kv.Value.Update_DateTime });
			}
		}
		return new JsonObject { ["Update_DateTime_ary"] = list };
	}

	JsonObject Load_GameData(User u, JsonElement req, Work work, out string error) {
		int slot = Int(req, "Slot");
		Slot s = null;
		if (u != null) {
			FSlots.TryGetValue((u.Id, slot), out s);
		}
		error = s == null ? "no data" : null;
		// TGameData.Decode reads Data without a null check and stores Player_Name and Update_DateTime as strings,
		// so a missing slot still gets an object with those set; the date is the client's "never saved" default.
		JsonObject data = s != null ? (JsonObject)JsonNode.Parse(s.Json) : new JsonObject { ["Player_Name"] = "" };
		return new JsonObject {
			["Slot"] = slot,
			["Data"] = data,
			["Update_DateTime"] = s?.Update_DateTime ?? "1991-10-25 00:00:00",
			["Error"] = s == null,
			["Error_Message"] = error ?? "",
		};
	}

	JsonObject Save_GameData(User u, JsonElement req, Work work, out string error) {
		error = null;
		if (u == null) {
			error = NotSignedIn;
		} else if (work.ImageData == null || work.ImageData.Length == 0) {
			error = "no ImageData";
		} else {
			string json;
			try {
				json = Encoding.UTF8.GetString(Inflate(work.ImageData));
			} catch (InvalidDataException) {
				json = Encoding.UTF8.GetString(work.ImageData);
			}
			try {
				if (JsonNode.Parse(json) is JsonObject) {
					string when = Str(req, "Update_DateTime");
					FSlots[(u.Id, Int(req, "Slot"))] = new Slot { Json = json, Update_DateTime = string.IsNullOrEmpty(when) ? Now() : when };
				} else {
					error = "game data is not an object";
				}
			} catch (JsonException) {
				error = "game data is not JSON";
			}
		}
		if (error != null) {
			Console.Error.WriteLine("server: Save_GameData: " + error);
		}
		return Result(error);
	}

	JsonObject Del_GameData(User u, JsonElement req, Work work, out string error) {
		error = u == null ? NotSignedIn : null;
		if (u != null) {
			FSlots.Remove((u.Id, Int(req, "Slot")));
		}
		return Result(error);
	}

	JsonObject Set_GameFlag(User u, JsonElement req, Work work, out string error) {
		error = null;
		string name = Str(req, "Name");
		int value = Int(req, "Value");
		if (u == null) {
			error = NotSignedIn;
		} else if (name == "Played_Flag") {
			u.Played_Flag = value;
		} else if (name == "GameStaff_Flag") {
			u.GameStaff_Flag = value;
		} else if (name == "Remove_AD_Flag") {
			u.Remove_AD_Flag = value;
		} else if (name == "AnyTime_Save_Flag") {
			u.AnyTime_Save_Flag = value;
		} else if (name == "Exp_Booster_DateTime") {
			// As TGameData.Add_Exp_Booster_DateTime: max(now, current end) + 7 days.
			DateTime now = DateTime.Now;
			DateTime end = DateTime.TryParseExact(u.Exp_Booster_DateTime, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime e)
				? e : now;
			if (end < now) {
				end = now;
			}
			u.Exp_Booster_DateTime = end.AddDays(7).ToString(DateFormat, CultureInfo.InvariantCulture);
		} else {
			error = "unknown flag " + name;
			Console.Error.WriteLine("server: Set_GameFlag: " + error);
		}
		return Result(error);
	}

	JsonObject Finish_Game(User u, JsonElement req, Work work, out string error) {
		error = null;
		if (u == null) {
			error = NotSignedIn;
			return Result(error);
		}
		int spouse = 0;
		if (req.TryGetProperty("FSpouse_Flag_ary", out JsonElement arr) && arr.ValueKind == JsonValueKind.Array) {
			int i = 0;
			foreach (JsonElement e in arr.EnumerateArray()) {
				if (i < 31 && Int(e) != 0) {
					spouse |= 1 << i;
				}
				i++;
			}
		}
		Record r = FRecords.FirstOrDefault(x => x.UId == u.Id);
		if (r == null) {
			r = new Record { UId = u.Id };
			FRecords.Add(r);
		}
		string when = Str(req, "Update_DateTime");
		if (string.IsNullOrEmpty(when)) {
			when = Now();
		}
		r.Level = Int(req, "Level");
		r.Status = Bool(req, "Martial_Flag") ? 1 : 0;
		r.Spouse = spouse;
		r.Player_Name = Str(req, "Player_Name") ?? u.NickName;
		r.Update_DateTime = when;
		r.When = DateTime.TryParseExact(when, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? t : DateTime.MaxValue;
		r.Seq = ++FRecord_Seq;
		return Result(null);
	}

	JsonObject Save_Gold(User u, JsonElement req, Work work, out string error) {
		error = u == null ? NotSignedIn : null;
		if (u != null) {
			var key = (u.Id, Int(req, "Slot"));
			FGold.TryGetValue(key, out int gold);
			FGold[key] = gold + Int(req, "Gold");
		}
		return Result(error);
	}

	JsonObject Load_Gold(User u, JsonElement req, Work work, out string error) {
		error = u == null ? NotSignedIn : null;
		int slot = Int(req, "Slot");
		int gold = 0;
		if (u != null) {
			FGold.TryGetValue((u.Id, slot), out gold);
		}
		return new JsonObject { ["Slot"] = slot, ["Gold"] = gold };
	}

	JsonObject Clear_Gold(User u, JsonElement req, Work work, out string error) {
		error = u == null ? NotSignedIn : null;
		if (u != null) {
			FGold.Remove((u.Id, Int(req, "Slot")));
		}
		return Result(error);
	}

	JsonObject Enemy_Illustrations_Flag(User u, JsonElement req, Work work, out string error) {
		error = null;
		int no = Int(req, "No");
		if (u == null) {
			error = NotSignedIn;
		} else if (no < 0 || no >= u.Illustrations.Length) {
			error = "bad No";
		} else {
			u.Illustrations[no] = 1;
		}
		return Result(error);
	}

	List<Record> Ranking() {
		return FRecords.OrderByDescending(r => r.Level).ThenBy(r => r.When).ThenBy(r => r.Seq).ToList();
	}

	JsonObject LeaderBoard_Datas(User u, JsonElement req, Work work, out string error) {
		error = null;
		List<Record> list = Ranking();
		int index = u == null ? -1 : list.FindIndex(r => r.UId == u.Id);
		Record own = index >= 0 ? list[index] : null;
		return new JsonObject {
			["Total_CC"] = list.Count,
			["Owner_Rank"] = index + 1,
			["Owner_Level"] = own?.Level ?? 0,
			["Owner_Status"] = own?.Status ?? 0,
			["Owner_Spouse"] = own?.Spouse ?? 0,
			["Owner_Player_Name"] = own?.Player_Name ?? "",
			["Owner_Rank_Update_DateTime"] = own?.Update_DateTime ?? "",
		};
	}

	JsonObject LeaderBoard_Data(User _, JsonElement req, Work work, out string error) {
		List<Record> list = Ranking();
		int index = Int(req, "Index");
		Record r = index >= 0 && index < list.Count ? list[index] : null;
		error = r == null ? "no such row" : null;
		User owner = r == null ? null : FUsers.FirstOrDefault(x => x.Id == r.UId);
		return new JsonObject {
			["Index"] = index,
			["UId"] = r?.UId ?? 0,
			["Player_Name"] = r?.Player_Name ?? "",
			["Rank"] = r == null ? 0 : index + 1,
			["Level"] = r?.Level ?? 0,
			["Status"] = r?.Status ?? 0,
			["Spouse"] = r?.Spouse ?? 0,
			["Image_Url"] = owner?.Image_Url ?? "",
			["Country"] = owner?.Country ?? "",
			["Update_DateTime"] = r?.Update_DateTime ?? "",
		};
	}

	JsonObject Title_Data(User _, JsonElement req, Work work, out string error) {
		error = null;
		return new JsonObject { ["LeaderBoard_CC"] = 0, ["Tangram_CC"] = 0, ["Retry_Tangram_CC"] = 0 };
	}

	//==================================================================
	// Reading request fields leniently
	//==================================================================

	static string Str(JsonElement obj, string name) {
		if (!obj.TryGetProperty(name, out JsonElement v)) {
			return null;
		}
		return v.ValueKind switch {
			JsonValueKind.String => v.GetString(),
			JsonValueKind.Null => null,
			_ => v.GetRawText(),
		};
	}

	static int Int(JsonElement obj, string name) {
		return obj.TryGetProperty(name, out JsonElement v) ? Int(v) : 0;
	}

	static int Int(JsonElement v) {
		switch (v.ValueKind) {
		case JsonValueKind.Number:
			if (v.TryGetInt32(out int i)) {
				return i;
			}
			return (int)v.GetDouble();
		case JsonValueKind.String:
			return int.TryParse(v.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int s) ? s : 0;
		case JsonValueKind.True:
			return 1;
		default:
			return 0;
		}
	}

	static bool Bool(JsonElement obj, string name) {
		if (!obj.TryGetProperty(name, out JsonElement v)) {
			return false;
		}
		if (v.ValueKind == JsonValueKind.String) {
			return bool.TryParse(v.GetString(), out bool b) ? b : Int(v) != 0;
		}
		return Int(v) != 0;
	}
}
