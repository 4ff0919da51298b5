//* 所有要求與回應的基底：伺服器以這兩個欄位分派（服務、工作）
public class TBase_Cmd
{
	public string Service_Id;
	public string Job_Id;

	/// <summary>
	/// Both identifiers are stored exactly as given, with no null check.
	/// </summary>
	public TBase_Cmd(string _service_id, string _job_id)
	{
		Service_Id = _service_id;
		Job_Id = _job_id;
	}
}
