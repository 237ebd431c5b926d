// Stands in for PureMVC (replacement): facade singleton, commands by name, mediators with notification interests, notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Core;
using PureMVC.Interfaces;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
    }

    public interface ICommand
    {
        void Execute(INotification notification);
    }

    public interface INotifier
    {
        void SendNotification(string notificationName, object body = null, string type = null);
    }

    public interface IMediator
    {
        string MediatorName { get; }
        object ViewComponent { get; set; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface IFacade : INotifier
    {
        void RegisterCommand(string notificationName, Type commandType);
        void RemoveCommand(string notificationName);
        bool HasCommand(string notificationName);
        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);
        void NotifyObservers(INotification notification);
    }
}

namespace PureMVC.Core
{
    /// <summary>Keeps the mediators and, per notification name, who hears it.</summary>
    public class View
    {
        private sealed class Observer
        {
            public object Context;
            public Action<INotification> Notify;
        }

        private readonly Dictionary<string, List<Observer>> observers = new Dictionary<string, List<Observer>>();
        private readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();

        public void RegisterObserver(string notificationName, object context, Action<INotification> notify)
        {
            if (!observers.TryGetValue(notificationName, out var list)) observers[notificationName] = list = new List<Observer>();
            list.Add(new Observer { Context = context, Notify = notify });
        }

        public void RemoveObserver(string notificationName, object context)
        {
            if (!observers.TryGetValue(notificationName, out var list)) return;
            list.RemoveAll(o => ReferenceEquals(o.Context, context));
            if (list.Count == 0) observers.Remove(notificationName);
        }

        /// <summary>Delivers to the observers registered when the notification is sent; a mediator
        /// removed meanwhile is skipped, one registered meanwhile hears the next notification.</summary>
        public void NotifyObservers(INotification notification)
        {
            if (!observers.TryGetValue(notification.Name, out var list)) return;
            foreach (var o in list.ToArray())
            {
                // A mediator removed while this notification is being delivered is skipped in this
                // stub; PureMVC notifies every observer in the copy it takes before delivering.
                if (o.Context is IMediator m && !(mediators.TryGetValue(m.MediatorName, out var current) && ReferenceEquals(current, m)))
                    continue;
                o.Notify(notification);
            }
        }

        public void RegisterMediator(IMediator mediator)
        {
            if (mediators.ContainsKey(mediator.MediatorName)) return;
            mediators[mediator.MediatorName] = mediator;
            var interests = mediator.ListNotificationInterests();
            if (interests != null)
                foreach (var name in interests.Distinct()) RegisterObserver(name, mediator, mediator.HandleNotification);
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            return mediatorName != null && mediators.TryGetValue(mediatorName, out var m) ? m : null;
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            var mediator = RetrieveMediator(mediatorName);
            if (mediator == null) return null;
            mediators.Remove(mediatorName);
            foreach (var name in observers.Keys.ToArray()) RemoveObserver(name, mediator);
            mediator.OnRemove();
            return mediator;
        }

        public bool HasMediator(string mediatorName) { return RetrieveMediator(mediatorName) != null; }
    }

    /// <summary>Maps notification names to command types; each notification runs a new command.</summary>
    public class Controller
    {
        private readonly View view;
        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();

        public Controller(View view) { this.view = view; }

        /// <summary>
        /// In this stub a registered type that is not an ICommand makes the cast below throw;
        /// PureMVC's controller runs the new instance only when it is an ICommand and otherwise
        /// does nothing.
        /// </summary>
        public void ExecuteCommand(INotification notification)
        {
            if (!commands.TryGetValue(notification.Name, out var type)) return;
            ((ICommand)Activator.CreateInstance(type)).Execute(notification);
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            if (!commands.ContainsKey(notificationName)) view.RegisterObserver(notificationName, this, ExecuteCommand);
            commands[notificationName] = commandType;
        }

        public bool HasCommand(string notificationName) { return commands.ContainsKey(notificationName); }

        public void RemoveCommand(string notificationName)
        {
            if (commands.Remove(notificationName)) view.RemoveObserver(notificationName, this);
        }
    }
}

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }
        public object Body { get; set; }
        public string Type { get; set; }

        public override string ToString() { return "Notification " + Name + " (" + (Body ?? "null") + ", " + (Type ?? "null") + ")"; }
    }

    public class Facade : IFacade
    {
        protected static Facade m_instance;
        protected View m_view;
        protected Controller m_controller;

        /// <summary>The facade in use; a plain Facade is made when none is set.</summary>
        public static Facade Instance
        {
            get
            {
                if (m_instance == null) m_instance = new Facade();
                return m_instance;
            }
        }

        protected Facade() { InitializeFacade(); }

        protected virtual void InitializeFacade()
        {
            InitializeModel();
            InitializeController();
            InitializeView();
        }

        /// <summary>
        /// This stub has no model, so the facade cannot register or look up proxies, unlike
        /// PureMVC, whose facade keeps proxies in its Model.
        /// </summary>
        protected virtual void InitializeModel() { }

        protected virtual void InitializeController()
        {
            if (m_view == null) m_view = new View();
            if (m_controller == null) m_controller = new Controller(m_view);
        }

        protected virtual void InitializeView()
        {
            if (m_view == null) m_view = new View();
        }

        private Controller Commands { get { if (m_controller == null) InitializeController(); return m_controller; } }
        private View Observers { get { if (m_view == null) InitializeView(); return m_view; } }

        public void RegisterCommand(string notificationName, Type commandType) { Commands.RegisterCommand(notificationName, commandType); }
        public void RemoveCommand(string notificationName) { Commands.RemoveCommand(notificationName); }
        public bool HasCommand(string notificationName) { return Commands.HasCommand(notificationName); }

        public void RegisterMediator(IMediator mediator) { Observers.RegisterMediator(mediator); }
        public IMediator RetrieveMediator(string mediatorName) { return Observers.RetrieveMediator(mediatorName); }
        public IMediator RemoveMediator(string mediatorName) { return Observers.RemoveMediator(mediatorName); }
        public bool HasMediator(string mediatorName) { return Observers.HasMediator(mediatorName); }

        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            NotifyObservers(new Notification(notificationName, body, type));
        }

        public virtual void NotifyObservers(INotification notification) { Observers.NotifyObservers(notification); }
    }

    public class Notifier : INotifier
    {
        /// <summary>Typed Facade, so that both Facade.Instance and Facade.RegisterMediator(...) read
        /// well inside commands and mediators.</summary>
        protected Facade Facade { get { return Facade.Instance; } }

        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            Facade.SendNotification(notificationName, body, type);
        }
    }

    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification) { }
    }

    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";
        protected string m_mediatorName;
        protected object m_viewComponent;

        public Mediator() : this(NAME, null) { }
        public Mediator(string mediatorName) : this(mediatorName, null) { }
        public Mediator(string mediatorName, object viewComponent)
        {
            m_mediatorName = mediatorName ?? NAME;
            m_viewComponent = viewComponent;
        }

        public virtual string MediatorName { get { return m_mediatorName; } }
        public virtual object ViewComponent { get { return m_viewComponent; } set { m_viewComponent = value; } }

        public virtual IList<string> ListNotificationInterests() { return new List<string>(); }
        public virtual void HandleNotification(INotification notification) { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }
}
