// Stand-in for System.Activities (Windows Workflow Foundation 4), which neither Mono nor NuGet has
// here: a plain workflow runtime with only what 008_Chapter6's files and markup use. An argument's
// expression is "[Name]" for an argument or variable in scope, or a literal otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities")]
[assembly: XmlnsDefinition("clr-namespace:System.Activities.Statements;assembly=System.Activities", "System.Activities.Statements")]

namespace System.Activities
{
    public abstract class Activity
    {
        /// <summary>
        /// The body, which sees only this activity's own arguments.
        /// </summary>
        public Activity Implementation { get; set; }

        /// <summary>
        /// Evaluates the in-arguments in the parent's scope, runs, and hands the out-arguments back to
        /// the names that they are bound to there.
        /// </summary>
        internal virtual void Run(Scope parent)
        {
            List<Argument> arguments = Arguments();
            IDictionary<string, object> outputs = Run(arguments, arguments.Where(a => a.IsIn && a.Expression != null).ToDictionary(a => a.Name, a => a.Evaluate(parent)));
            foreach (Argument argument in arguments.Where(a => !a.IsIn && a.Reference != null))
            {
                parent.Set(argument.Reference, outputs[argument.Name]);
            }
        }

        /// <summary>
        /// Runs with the in-arguments' values by name and returns the out-arguments' values by name.
        /// </summary>
        internal IDictionary<string, object> Run(IDictionary<string, object> inputs)
        {
            return Run(Arguments(), inputs);
        }

        private IDictionary<string, object> Run(List<Argument> arguments, IDictionary<string, object> inputs)
        {
            string unknown = inputs.Keys.FirstOrDefault(name => !arguments.Any(a => a.IsIn && a.Name == name));
            if (unknown != null)
            {
                throw new ArgumentException("'" + unknown + "' is not an in-argument of " + GetType().Name + ".", "inputs");
            }
            Scope scope = new Scope(null);
            foreach (Argument argument in arguments)
            {
                object value;
                inputs.TryGetValue(argument.Name, out value);
                scope[argument.Name] = argument.Convert(value);
            }
            RunBody(scope);
            return arguments.Where(a => !a.IsIn).ToDictionary(a => a.Name, a => scope[a.Name]);
        }

        internal virtual void RunBody(Scope scope)
        {
            if (Implementation != null)
            {
                Implementation.Run(scope);
            }
        }

        /// <summary>
        /// The public argument properties, each named after its property and created when unset.
        /// </summary>
        private List<Argument> Arguments()
        {
            List<Argument> arguments = new List<Argument>();
            foreach (PropertyInfo property in GetType().GetProperties().Where(p => typeof(Argument).IsAssignableFrom(p.PropertyType)))
            {
                Argument argument = (Argument)property.GetValue(this, null);
                if (argument == null)
                {
                    argument = (Argument)Activator.CreateInstance(property.PropertyType);
                    property.SetValue(this, argument, null);
                }
                argument.Name = property.Name;
                arguments.Add(argument);
            }
            return arguments;
        }
    }

    public abstract class CodeActivity : Activity
    {
        protected abstract void Execute(CodeActivityContext context);

        internal override void RunBody(Scope scope)
        {
            Execute(new CodeActivityContext(scope));
        }
    }

    public class CodeActivityContext
    {
        internal readonly Scope Scope;

        internal CodeActivityContext(Scope scope)
        {
            Scope = scope;
        }

        public T GetValue<T>(InArgument<T> argument)
        {
            return (T)Scope[argument.Name];
        }
    }

    public static class WorkflowInvoker
    {
        /// <summary>
        /// Throws ArgumentException for an input whose key is not one of the activity's in-arguments.
        /// </summary>
        public static IDictionary<string, object> Invoke(Activity workflow, IDictionary<string, object> inputs)
        {
            return workflow.Run(inputs);
        }
    }

    /// <summary>
    /// Argument and variable values by name; a name that is not here is looked up in the parent.
    /// </summary>
    internal class Scope : Dictionary<string, object>
    {
        private readonly Scope parent;

        internal Scope(Scope parent)
        {
            this.parent = parent;
        }

        internal object Get(string name)
        {
            return Find(name)[name];
        }

        internal void Set(string name, object value)
        {
            Find(name)[name] = value;
        }

        private Scope Find(string name)
        {
            for (Scope scope = this; scope != null; scope = scope.parent)
            {
                if (scope.ContainsKey(name))
                {
                    return scope;
                }
            }
            throw new InvalidOperationException("'" + name + "' is not in scope.");
        }
    }
}
