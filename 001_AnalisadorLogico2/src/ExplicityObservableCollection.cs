using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace AnalisadorLogico2
{
	/// <summary>
	/// A list whose changes tell no one until RaiseCollectionChanged is called, which raises one
	/// Reset, so a page of points is drawn once.
	/// </summary>
	public class ExplicityObservableCollection<T> : Collection<T>, INotifyCollectionChanged
	{
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public void RaiseCollectionChanged()
		{
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
