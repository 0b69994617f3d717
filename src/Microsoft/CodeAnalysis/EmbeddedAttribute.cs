/*
 * Declares an empty internal sealed attribute type that carries no data.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
