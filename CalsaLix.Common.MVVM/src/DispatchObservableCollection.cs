using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// Provides an ObservableCollection that dispatches all its calls to another Dispatcher thread, which can be used by the UI to populate Dispatcher thread bounded ObservableCollections.
	/// Extremely useful for binding a collection from a ViewModel to a UI view.
	/// </summary>
	/// <typeparam name="TItem"></typeparam>
	public class DispatchObservableCollection<TItem> : ObservableCollection<TItem>
	{
		public DispatchObservableCollection()
		{
			// nothing
		}

		/// <summary>
		/// Constructs a new DispatchObservableCollection for the given DispatchObservableCollection for the given source ObservableCollection
		/// </summary>
		/// <param name="source"></param>
		public DispatchObservableCollection(ObservableCollection<TItem> source)
		{
			_source = source;
			_source.CollectionChanged += SourceCollectionChanged;
			this.AddRange(source);
		}

		/// <summary>
		/// Handles the source ObservableCollection's CollectionChanged callback and properly maps to the DispatchObservableCollection.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch(e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					Insert(e.NewStartingIndex, (TItem)e.NewItems[0]);
					break;

				case NotifyCollectionChangedAction.Move:
					Move(e.OldStartingIndex, e.NewStartingIndex);
					break;

				case NotifyCollectionChangedAction.Remove:
					RemoveAt(e.OldStartingIndex);
					break;

				case NotifyCollectionChangedAction.Replace:
					this[e.NewStartingIndex] = (TItem)e.NewItems[0];
					break;

				case NotifyCollectionChangedAction.Reset:
					Clear();
					break;
			}
		}

		public override event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Handles dispatching our CollectionChanged calls properly, as instructed by the MSDN documentation.
		/// 
		/// For more insight, see http://msdn.microsoft.com/en-us/library/ms748365.aspx#DispatchingChangedNotificationstoPropertiesandCollectionsonaUIThread
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			using(BlockReentrancy())
			{
				NotifyCollectionChangedEventHandler handler = CollectionChanged;

				if(handler == null)
				{
					return;
				}

				Delegate[] delegates;

				delegates = handler.GetInvocationList();
				foreach(Delegate d in delegates)
				{
					NotifyCollectionChangedEventHandler collectionHandler = (NotifyCollectionChangedEventHandler)d;
					DispatcherObject dispObject = collectionHandler.Target as DispatcherObject;

					if(dispObject != null && !dispObject.CheckAccess())
					{
						dispObject.Dispatcher.Invoke(DispatcherPriority.DataBind, collectionHandler, this, e);
						continue;
					}

					collectionHandler(this, e);
				}
			}
		}

		private ObservableCollection<TItem> _source;
	}
}
