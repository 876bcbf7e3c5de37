// Stand-in for Prism (Prism.Core): Prism.Mvvm.BindableBase, Prism.Commands.DelegateCommand,
// Prism.Events (IEventAggregator, PubSubEvent), Prism.Ioc and Prism.Modularity.
// Only what this project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// Raises the event on the calling thread; Prism posts it to the synchronization context
        /// captured at construction when it is raised from another context.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        public abstract void Execute(object parameter);
        public abstract bool CanExecute(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action execute;
        public DelegateCommand(Action execute) { this.execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        public override void Execute(object parameter) => execute();
        public override bool CanExecute(object parameter) => true;
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> execute; readonly Func<T, bool> canExecute;
        /// <summary>
        /// Accepts any T here; Prism's constructor throws InvalidCastException when T is a value
        /// type that is not Nullable.
        /// </summary>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }
        static T Arg(object parameter) => parameter == null ? default(T) : (T)parameter;
        public override void Execute(object parameter) => execute(Arg(parameter));
        public override bool CanExecute(object parameter) => canExecute(Arg(parameter));
    }
}

namespace Prism.Events
{
    /// <summary>
    /// Empty here; Prism's token is IDisposable, and disposing it unsubscribes.
    /// </summary>
    public sealed class SubscriptionToken { }

    public abstract class EventBase { }

    /// <summary>An event with a payload: Publish calls every subscriber, on the publisher's thread.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Actions are held by strong reference, which keeps subscribers alive as long as the
        /// event; Prism's Subscribe(action) keeps only a weak reference by default.
        /// </summary>
        readonly List<(SubscriptionToken Token, Action<TPayload> Action)> subscribers = new List<(SubscriptionToken, Action<TPayload>)>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            var token = new SubscriptionToken();
            lock (subscribers) subscribers.Add((token, action ?? throw new ArgumentNullException(nameof(action))));
            return token;
        }

        public void Publish(TPayload payload)
        {
            (SubscriptionToken, Action<TPayload> Action)[] now;
            lock (subscribers) now = subscribers.ToArray();
            foreach (var s in now) s.Action(payload);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Keeps one instance of each event type.</summary>
    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var e)) events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }
}

// Namespaces that this project imports without calling into them.
namespace Prism.Ioc { internal static class IocNamespace { } }
namespace Prism.Modularity { internal static class ModularityNamespace { } }
