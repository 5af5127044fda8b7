/*
 * Options for assigning schema ids, and the delegate that receives validation events.
 */
namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None,
        UseTypeName,
        UseAssemblyQualifiedName
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
