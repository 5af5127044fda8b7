/// <summary>
/// The action ids that ExampleLogger records.
/// </summary>
public static class LogActionType {
	public const int Move = 0;
	public const int PickItem = 1;
	public const int PutItem = 2;
	public const int EditItem = 3;
	public const int DeleteItem = 4;
}
