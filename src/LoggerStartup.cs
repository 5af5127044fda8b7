using UnityEngine;

/// <summary>
/// Holds the logger's adapter (a NullAdapter when none is set): Begin hands it to the logger and inits it,
/// End finishes it.
/// </summary>
public class LoggerStartup : MonoBehaviour {
	public BaseAdapter adapter;

	private IAdapter current;

	public void Begin(){
		current = adapter != null ? (IAdapter)adapter : new NullAdapter();
		((Logger)TheLogger.instance).adapter = current;
		current.Init();
	}

	public void End(){
		if (current != null) {
			current.Fini();
		}
	}
}
