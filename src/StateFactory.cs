/// <summary>
/// Hands out state node indices: the index is incremented first, then returned.
/// </summary>
public static class StateFactory {
	public static int index;

	public static int ReturnAndIncrementIndex(){
		index++;
		return index;
	}
}
