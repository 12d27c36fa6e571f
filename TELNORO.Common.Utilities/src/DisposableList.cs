/*
 * Groups disposable objects in a list so that one Dispose call releases them all, in list order.
 */
using System;
using System.Collections.Generic;

namespace TELNORO.Common.Utilities
{
    public class DisposableList : List<IDisposable>, IDisposable
    {
        #region Constructors

        public DisposableList() : base() { }

        public DisposableList(IEnumerable<IDisposable> collection) : base(collection) { }

        public DisposableList(int capacity) : base(capacity) { }

        #endregion

        #region Disposable Implemention

        /// <summary>
        /// Null entries are skipped and items stay in the list afterwards; an exception from one
        /// item stops the loop, so later items are not disposed.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.Dispose();
                }
            }
        }

        #endregion
    }
}
