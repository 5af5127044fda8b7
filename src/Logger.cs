using UnityEngine;
using SimpleJSON;

/// <summary>
/// Turns each call into a JSON record (what happened, the run's name, the action id, the data, the time)
/// and hands it to the adapter.
/// </summary>
public class Logger : ILogger {
	public IAdapter adapter = new NullAdapter();
	private string runName = string.Empty;

	public void BeginRun(string name, JSONClass data){
		runName = name;
		Send("BeginRun", -1, data);
	}

	public void EndRun(JSONClass data){
		Send("EndRun", -1, data);
	}

	public void TakeAction(int actionId, JSONClass data){
		Send("TakeAction", actionId, data);
	}

	private void Send(string what, int actionId, JSONClass data){
		JSONClass record = new JSONClass();
		record.Add("event", what);
		record.Add("run", runName);
		if (actionId >= 0) {
			record.Add("action", actionId.ToString());
		}
		if (data != null) {
			record.Add("data", data);
		}
		record.Add("time", Time.time.ToString(System.Globalization.CultureInfo.InvariantCulture));
		adapter.Handle(record);
	}
}
