/*
 * Marker attribute with no members, applied to NullableAttribute below.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
