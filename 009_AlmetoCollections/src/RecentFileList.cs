using System;
using System.Linq;

namespace Almeto.Collections
{
    public class RecentFileList : LimitedObservableCollection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            // A repeated path is moved to the last index, the newest, instead of being added twice,
            // so the cap drops it last; the requested index is ignored. Matching is exact and
            // case-sensitive.
            if (this.Contains(item))
            {
                MoveItem(IndexOf(item), Count - 1);
                return;
            }

            base.InsertItem(index, item);
        }
    }
}
