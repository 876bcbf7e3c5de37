// Stand-in for Prism (Prism.Core): Prism.Mvvm.BindableBase, Prism.Commands.DelegateCommand,
// Prism.Events (IEventAggregator, PubSubEvent), Prism.Ioc and Prism.Modularity.
// Only what this project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName)) return false;
            onChanged?.Invoke();
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }
}

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        protected abstract void Execute(object parameter);
        protected abstract bool CanExecute(object parameter);
        void ICommand.Execute(object parameter) => Execute(parameter);
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action _execute; readonly Func<bool> _canExecute;
        public DelegateCommand(Action execute) : this(execute, () => true) { }
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }
        public void Execute() => _execute();
        public bool CanExecute() => _canExecute();
        protected override void Execute(object parameter) => Execute();
        protected override bool CanExecute(object parameter) => CanExecute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> _execute; readonly Func<T, bool> _canExecute;
        public DelegateCommand(Action<T> execute) : this(execute, _ => true) { }
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }
        public void Execute(T parameter) => _execute(parameter);
        public bool CanExecute(T parameter) => _canExecute(parameter);
        protected override void Execute(object parameter) => Execute(parameter == null ? default(T) : (T)parameter);
        protected override bool CanExecute(object parameter) => CanExecute(parameter == null ? default(T) : (T)parameter);
    }
}

namespace Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        readonly Guid _id = Guid.NewGuid();
        public bool Equals(SubscriptionToken other) => other != null && other._id == _id;
        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);
        public override int GetHashCode() => _id.GetHashCode();
    }

    public abstract class EventBase
    {
        internal SynchronizationContext Context;
        protected readonly List<(SubscriptionToken Token, ThreadOption Option, Delegate Action, Delegate Filter)> Subscriptions
            = new List<(SubscriptionToken, ThreadOption, Delegate, Delegate)>();

        protected SubscriptionToken Add(ThreadOption option, Delegate action, Delegate filter)
        {
            var token = new SubscriptionToken();
            lock (Subscriptions) Subscriptions.Add((token, option, action, filter));
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (Subscriptions) Subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        public bool Contains(SubscriptionToken token)
        {
            lock (Subscriptions) return Subscriptions.Exists(s => s.Token.Equals(token));
        }

        protected void Dispatch(ThreadOption option, Action call)
        {
            switch (option)
            {
                case ThreadOption.BackgroundThread: ThreadPool.QueueUserWorkItem(_ => call()); break;
                case ThreadOption.UIThread when Context != null && Context != SynchronizationContext.Current:
                    Context.Post(_ => call(), null); break;
                default: call(); break;
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
            => Add(threadOption, action ?? throw new ArgumentNullException(nameof(action)), filter);

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (Subscriptions) Subscriptions.RemoveAll(s => Equals(s.Action, subscriber));
        }

        public void Publish(TPayload payload)
        {
            (SubscriptionToken, ThreadOption Option, Delegate Action, Delegate Filter)[] subs;
            lock (Subscriptions) subs = Subscriptions.ToArray();
            foreach (var s in subs)
            {
                if (s.Filter is Predicate<TPayload> f && !f(payload)) continue;
                var a = (Action<TPayload>)s.Action;
                Dispatch(s.Option, () => a(payload));
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Add(threadOption, action ?? throw new ArgumentNullException(nameof(action)), null);
        public void Publish()
        {
            (SubscriptionToken, ThreadOption Option, Delegate Action, Delegate Filter)[] subs;
            lock (Subscriptions) subs = Subscriptions.ToArray();
            foreach (var s in subs) { var a = (Action)s.Action; Dispatch(s.Option, a); }
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        readonly SynchronizationContext _context = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                    _events[typeof(TEventType)] = e = new TEventType { Context = _context };
                return (TEventType)e;
            }
        }
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }
}

namespace Prism.Modularity
{
    public interface IModule
    {
        void OnInitialized(Prism.Ioc.IContainerProvider containerProvider);
    }
}
