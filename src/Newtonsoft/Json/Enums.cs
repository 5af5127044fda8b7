/*
 * Option enums for the Json.NET serializer settings, and the interface that reports a line number
 * and position when line information is available.
 */
namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default,
        AllowNonPublicDefaultConstructor
    }

    [System.Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        /// <summary>
        /// IgnoreAndPopulate is 3, the bitwise OR of Ignore (1) and Populate (2), so either flag
        /// can be tested on it.
        /// </summary>
        IgnoreAndPopulate = 3
    }

    public enum Formatting
    {
        None,
        Indented
    }

    public interface IJsonLineInfo
    {
        bool HasLineInfo();
        int LineNumber { get; }
        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut,
        OptIn
    }

    public enum MissingMemberHandling
    {
        Ignore,
        Error
    }

    public enum NullValueHandling
    {
        Include,
        Ignore
    }

    public enum ObjectCreationHandling
    {
        Auto,
        Reuse,
        Replace
    }

    [System.Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        /// <summary>
        /// All is 3, which is Objects (1) combined with Arrays (2).
        /// </summary>
        All = 3
    }

    public enum ReferenceLoopHandling
    {
        Error,
        Ignore,
        Serialize
    }

    public enum Required
    {
        Default,
        AllowNull,
        Always
    }

    [System.Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        /// <summary>
        /// All is 3, combining only Objects and Arrays; Auto is the separate bit 4, so testing All
        /// for the Auto flag gives false.
        /// </summary>
        All = 3
    }
}
