/// <summary>
/// Pairs a file name with its JSON text in one value.
/// </summary>
public struct JsonAndFileName
{
    public string fileName;
    public string json;
}
