using SimpleJSON;

/// <summary>
/// Records runs and the actions taken in them; data may be null.
/// </summary>
public interface ILogger {
	void BeginRun(string name, JSONClass data);
	void EndRun(JSONClass data);
	void TakeAction(int actionId, JSONClass data);
}
