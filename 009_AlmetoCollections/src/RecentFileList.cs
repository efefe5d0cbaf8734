using System;
using System.Linq;

namespace Almeto.Collections
{
    public class RecentFileList : LimitedObservableCollection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            // A repeated path is moved to index 0 instead of being added twice, and the requested
            // index is ignored. Matching is exact and case-sensitive.
            if (this.Contains(item))
            {
                MoveItem(IndexOf(item), 0);
                return;
            }

            base.InsertItem(index, item);
        }
    }
}
