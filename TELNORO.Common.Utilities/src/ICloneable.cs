/*
 * Typed clone whose Clone returns TSource, hiding the object-returning System.ICloneable.Clone.
 */
using System;

namespace TELNORO.Common.Utilities
{
    public interface ICloneable<out TSource> : System.ICloneable
    {
        new TSource Clone();
    }
}
