// Stand-in for the CAD host's action framework: the add-in's modules and actions, their calling
// context, and the action manager that finds actions by name. Actions come from the add-in's
// assembly by reflection (the built-in action "EplApiModuleAction" with "register" = assembly
// path) or are the host's own built-in actions (HostActions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadato.EplApi.ApplicationFramework
{
    /// <summary>An add-in module; the host calls these when it loads, starts and ends it.</summary>
    public interface IQuariLio
    {
        bool OnRegister(ref bool bLoadOnStart);
        bool OnUnregister();
        bool OnInit();
        bool OnInitGui();
        bool OnExit();
    }

    /// <summary>An action of the add-in, registered under the name that OnRegister gives.</summary>
    public interface IEplAction
    {
        bool OnRegister(ref string Name, ref int Ordinal);
        void GetActionProperties(ref ActionProperties actionProperties);
        bool Execute(ActionCallingContext actionCallingContext);
    }

    public class ActionProperties
    {
        public string Description { get; set; }
    }

    /// <summary>The named text parameters an action is called with, in the order they were added.</summary>
    public class ActionCallingContext
    {
        private readonly List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

        public void AddParameter(string name, string value)
        {
            _parameters.Add(new KeyValuePair<string, string>(name, value));
        }

        public string[] GetParameters()
        {
            return _parameters.Select(p => p.Key).ToArray();
        }

        public int GetParameterCount()
        {
            return _parameters.Count;
        }

        /// <summary>Gives the first value of the parameter; false (and value unchanged) when it is missing.</summary>
        public bool GetParameter(string name, ref string value)
        {
            foreach (var parameter in _parameters)
            {
                if (parameter.Key != name) continue;
                value = parameter.Value;
                return true;
            }
            return false;
        }
    }

    /// <summary>An action as the host runs it: a registered add-in action or a built-in one.</summary>
    public class Action
    {
        private readonly Func<ActionCallingContext, bool> _execute;

        internal Action(Func<ActionCallingContext, bool> execute)
        {
            _execute = execute;
        }

        public bool Execute(ActionCallingContext ctx)
        {
            return _execute(ctx ?? new ActionCallingContext());
        }
    }

    public class ActionManager
    {
        internal static readonly Dictionary<string, IEplAction> Registered = new Dictionary<string, IEplAction>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers an add-in action under the name its OnRegister gives (a later one of the same name replaces it).</summary>
        public static string Register(IEplAction action)
        {
            string name = null;
            int ordinal = 0;
            action.OnRegister(ref name, ref ordinal);
            Registered[name] = action;
            return name;
        }

        /// <summary>The registered action of that name, else the host's built-in one, else null.</summary>
        public Action FindAction(string name)
        {
            IEplAction action;
            if (Registered.TryGetValue(name, out action)) return new Action(action.Execute);
            var builtIn = HostActions.Find(name);
            return builtIn == null ? null : new Action(builtIn);
        }
    }

    /// <summary>Runs an action by name, as the host's command line does; false when there is none.</summary>
    public class CommandLineInterpreter
    {
        public bool Execute(string name, ActionCallingContext ctx)
        {
            var action = new ActionManager().FindAction(name);
            return action != null && action.Execute(ctx);
        }
    }

    public interface IEventParameter
    {
    }

    public delegate void QuadatoEventHandler(IEventParameter iEventParameter);

    /// <summary>Listens to one named host event; the host raises it with Raise.</summary>
    public class EventHandler
    {
        private static readonly List<EventHandler> Handlers = new List<EventHandler>();
        private string _eventName;

        public event QuadatoEventHandler QuadatoEvent;

        public void SetEvent(string eventName)
        {
            _eventName = eventName;
            lock (Handlers) Handlers.Add(this);
        }

        /// <summary>The host's side: raises the named event (e.g. "onMainStart") on every handler set to it.</summary>
        public static void Raise(string eventName)
        {
            EventHandler[] handlers;
            lock (Handlers) handlers = Handlers.Where(h => h._eventName == eventName).ToArray();
            foreach (var handler in handlers)
            {
                var quadatoEvent = handler.QuadatoEvent;
                if (quadatoEvent != null) quadatoEvent(null);
            }
        }
    }
}
