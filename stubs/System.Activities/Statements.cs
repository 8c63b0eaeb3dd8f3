/*
 * Runs activities by direct nested calls through a Scope, with no workflow runtime.
 */
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace System.Activities.Statements
{
    /// <summary>
    /// Runs its activities in turn in the enclosing scope, with its variables added.
    /// </summary>
    [ContentProperty("Activities")]
    public sealed class Sequence : Activity
    {
        public Collection<Activity> Activities { get; } = new Collection<Activity>();

        public Collection<Variable> Variables { get; } = new Collection<Variable>();

        internal override void Run(Scope parent)
        {
            Scope scope = new Scope(parent);
            foreach (Variable variable in Variables)
            {
                scope[variable.Name] = null;
            }
            foreach (Activity activity in Activities)
            {
                activity.Run(scope);
            }
        }
    }

    /// <summary>
    /// Unlike System.Activities, this If has no Else branch.
    /// </summary>
    public sealed class If : Activity
    {
        public InArgument<bool> Condition { get; set; }

        public Activity Then { get; set; }

        internal override void Run(Scope parent)
        {
            if ((bool)Condition.Evaluate(parent) && Then != null)
            {
                Then.Run(parent);
            }
        }
    }

    [ContentProperty("Text")]
    public sealed class WriteLine : CodeActivity
    {
        public InArgument<string> Text { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            System.Console.WriteLine(context.GetValue(Text));
        }
    }
}
