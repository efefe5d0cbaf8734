/*
 * Runs an asynchronous task for each Execute call and queues the runs so each starts only after
 * every earlier one has finished. Execute wraps ExecuteCommandTask in a StackItem, enqueues it and
 * lets ExecuteTaskStack wait its turn. CanExecute is false while a run is in progress, unless
 * Stackable is set, or while any command in CommandParallelBlackList is running. Changes to
 * IsExecuting, to Stackable and to that running count raise CanExecuteChanged. The black-listed
 * commands are watched through a CollectionItemObserver that gives each one a PropertyObserver on
 * IsExecuting.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Almeto.Mvvm
{
    public abstract class AsyncCommandBase : CommandBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Sends each property set to RaisePropertyChanged and then calls the given change
        /// callback.
        /// </summary>
        protected PropertyNotifier PropertyNotifier;

        private CollectionItemObserver<ObservableCollection<AsyncCommandBase>, AsyncCommandBase> _blackListObserver;
        /// <summary>
        /// Goes up by one for each reported change of a black-listed command's IsExecuting to true
        /// and down by one for each change to false.
        /// </summary>
        private int _blackListIsExecutingCount;
        /// <summary>
        /// Pending runs in the order Execute was called, so the head is always the oldest run that
        /// has not finished.
        /// </summary>
        private ConcurrentQueue<StackItem> _tasks;

        public AsyncCommandBase()
        {
            CommandParallelBlackList = new ObservableCollection<AsyncCommandBase>();
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
            // Built after CommandParallelBlackList is assigned, so it watches that same collection
            // instance.
            _blackListObserver = new CollectionItemObserver<ObservableCollection<AsyncCommandBase>, AsyncCommandBase>(CommandParallelBlackList, BlackListItemObserverFactory);
            _tasks = new ConcurrentQueue<StackItem>();
        }

        private bool _stackable;
        public bool Stackable
        {
            get { return _stackable; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _stackable, value, OnStackableChanged); }
        }

        private void OnStackableChanged(bool oldValue, bool newValue)
        {
            // A running command becomes available, or stops being available, when Stackable
            // changes, so bound controls must query CanExecute again.
            this.RaiseCanExecuteChanged();
        }

        private bool _isExecuting;
        public bool IsExecuting
        {
            get { return _isExecuting; }
            protected set { PropertyNotifier.SetAndRaiseIfNecessary(ref _isExecuting, value, OnIsExecutingChanged); }
        }

        /// <summary>
        /// An override that skips the base call stops CanExecuteChanged from being raised when a
        /// run starts or ends.
        /// </summary>
        protected virtual void OnIsExecutingChanged(bool oldValue, bool newValue)
        {
            RaiseCanExecuteChanged();
        }

        public ObservableCollection<AsyncCommandBase> CommandParallelBlackList { get; private set; }

        /// <summary>
        /// Not running and nothing black-listed running gives true. Running with Stackable false
        /// gives false. Running with Stackable true gives true, and the extra run waits in the
        /// queue.
        /// </summary>
        public override bool CanExecute(object parameter) => _blackListIsExecutingCount == 0 &&
            (!IsExecuting || Stackable);

        public sealed override async void Execute(object parameter)
        {
            // The lambda defers the call, so the run starts only when ExecuteTaskStack reaches
            // this item, not here.
            var item = new StackItem(() => ExecuteCommandTask(parameter));
            // Enqueued before awaiting, so an Execute call that comes later finds this item ahead
            // of its own.
            _tasks.Enqueue(item);
            await ExecuteTaskStack(item);
        }

        private async Task ExecuteTaskStack(StackItem currentItem)
        {
            // Waits for the runs queued before this one, in order, then starts and waits for its
            // own. A run is started by the first caller that reaches it, later callers await that
            // same task. Each caller then takes one item off the head: every earlier run has
            // finished by then, so only finished runs leave the queue, once each.
            foreach (var item in _tasks)
            {
                await item.Task;
                if (item == currentItem)
                    break;
            }
            _tasks.TryDequeue(out _);
        }

        /// <summary>
        /// The returned task may be null, which is treated as already finished.
        /// </summary>
        protected abstract Task GetTask(object parameter);

        /// <summary>
        /// Called after every run, with the caught exception or null, and before IsExecuting is set
        /// back to false.
        /// </summary>
        protected virtual void OnFinish(object parameter, Task task, Exception error)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public void AddToBlacklist(AsyncCommandBase command, params AsyncCommandBase[] extraCommands)
        {
            CommandParallelBlackList.Add(command);
            foreach (var cmd in extraCommands)
            {
                CommandParallelBlackList.Add(cmd);
            }
        }

        /// <summary>
        /// Errors from the awaited task are handed to OnFinish instead of being rethrown, which
        /// keeps them out of the async void Execute, and so are errors thrown by GetTask itself. A
        /// null task counts as finished at once.
        /// </summary>
        public async Task ExecuteCommandTask(object parameter)
        {
            // Set before GetTask is called, so CanExecute already reflects the run while the task
            // is being created.
            IsExecuting = true;
            Exception error = null;
            Task task = null;
            try
            {
                task = this.GetTask(parameter);
                if (task != null)
                {
                    await task;
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            OnFinish(parameter, task, error);
            IsExecuting = false;
        }

        private PropertyObserver<AsyncCommandBase> BlackListItemObserverFactory(AsyncCommandBase item)
        {
            var result = new PropertyObserver<AsyncCommandBase>(item);
            result.RegisterHandler(n => n.IsExecuting, OnBlackListItemIsExecutingChanged);
            return result;
        }

        /// <summary>
        /// Raises only when the count crosses zero. For example, 0→1 raises, 1→2 and 2→1 do not,
        /// and 1→0 raises.
        /// </summary>
        private void OnBlackListItemIsExecutingChanged(AsyncCommandBase item)
        {
            var oldAllowed = _blackListIsExecutingCount == 0;
            if (item.IsExecuting)
            {
                _blackListIsExecutingCount++;
            }
            else
            {
                _blackListIsExecutingCount--;
            }
            if (oldAllowed && _blackListIsExecutingCount != 0 ||
                !oldAllowed && _blackListIsExecutingCount == 0)
            {
                this.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Starts its task lazily, only once. The lock makes sure only the first caller invokes the
        /// getter, and every later caller gets the same Task back.
        /// </summary>
        private class StackItem
        {
            private readonly Func<Task> _taskGetter;
            private Task _task;
            private bool _taskResolved;
            private object _syncObj;

            public StackItem(Func<Task> taskGetter)
            {
                _taskGetter = taskGetter;
                _task = null;
                _taskResolved = false;
                _syncObj = new object();
            }

            public Task Task
            {
                get
                {
                    lock (_syncObj)
                    {
                        if (!_taskResolved)
                        {
                            _task = _taskGetter();
                            _taskResolved = true;
                        }
                        return _task;
                    }
                }
            }
        }
    }
}
