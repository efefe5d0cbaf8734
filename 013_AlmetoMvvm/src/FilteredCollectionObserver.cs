/*
 * Watches a notifying collection and reports only the changed items that appear in a filter list
 * for that kind of change. Filters are kept in four lists, one each for Add, Remove, Replace and
 * Move, and AddFilter fills them from the constructor or later. Each change override from the base
 * class passes the affected items and the matching list to AnalyzeAction. AnalyzeAction collects
 * the matches and calls OnFoundAction once per call when at least one item matched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Almeto.Mvvm
{
    public class FilteredCollectionObserver : CollectionObserverBase
    {
        List<object> AddFilters = new List<object>();
        List<object> RemoveFilters = new List<object>();
        List<object> ReplaceFilters = new List<object>();
        List<object> MoveFilters = new List<object>();
        public FilteredCollectionObserver(INotifyCollectionChanged collection, params CollectionObserverFilter[] filters)
            : base(collection)
        {
            foreach (var filter in filters)
            {
                AddFilter(filter);
            }
        }
        public Action<NotifyCollectionChangedAction, IEnumerable> OnFoundAction { get; set; }
        /// <summary>
        /// Only Add, Move, Remove and Replace filters are stored. For any other action, such as
        /// Reset, collection stays null and the filter's objects are dropped. Duplicate objects are
        /// kept as repeated entries.
        /// </summary>
        public void AddFilter(CollectionObserverFilter filter)
        {
            List<object> collection = null;

            switch (filter.Action)
            {
                case NotifyCollectionChangedAction.Add: collection = AddFilters; break;
                case NotifyCollectionChangedAction.Move: collection = MoveFilters; break;
                case NotifyCollectionChangedAction.Remove: collection = RemoveFilters; break;
                case NotifyCollectionChangedAction.Replace: collection = ReplaceFilters; break;
            }

            if (collection != null)
            {
                foreach (var obj in filter.Objects)
                {
                    collection.Add(obj);
                }
            }
        }
        protected override void OnAdd(IList addedItems, int startIndex)
        {
            AnalyzeAction(NotifyCollectionChangedAction.Add, addedItems, AddFilters);
        }
        protected override void OnMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            AnalyzeAction(NotifyCollectionChangedAction.Move, movedItems, MoveFilters);
        }
        protected override void OnRemove(IList removedItems, int startIndex)
        {
            AnalyzeAction(NotifyCollectionChangedAction.Remove, removedItems, RemoveFilters);
        }
        /// <summary>
        /// Old and new items are checked separately against the same Replace list. One replacement
        /// can therefore raise OnFoundAction twice: first for matching removed items, then for
        /// matching added ones.
        /// </summary>
        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            AnalyzeAction(NotifyCollectionChangedAction.Replace, oldItems, ReplaceFilters);
            AnalyzeAction(NotifyCollectionChangedAction.Replace, newItems, ReplaceFilters);
        }
        private void AnalyzeAction(NotifyCollectionChangedAction action, IList items, List<object> filters)
        {
            var list = new List<object>();
            foreach (var item in items)
            {
                // Contains compares with the items' Equals, so equality, not only identity,
                // decides a match.
                if (filters.Contains(item))
                {
                    list.Add(item);
                }
            }
            if (list.Count > 0)
            {
                OnFoundAction(action, list);
            }
        }
    }
}
