using System.Windows.Markup;

namespace System.Activities
{
    public abstract class Argument
    {
        internal string Name;

        /// <summary>
        /// "[Name]" for an argument or variable in scope, or a literal.
        /// </summary>
        public string Expression { get; set; }

        internal bool IsIn
        {
            get { return GetType().GetGenericTypeDefinition() == typeof(InArgument<>); }
        }

        internal Type ArgumentType
        {
            get { return GetType().GetGenericArguments()[0]; }
        }

        /// <summary>
        /// The name in brackets, or null for a literal.
        /// </summary>
        internal string Reference
        {
            get
            {
                return Expression != null && Expression.StartsWith("[") && Expression.EndsWith("]") ? Expression.Substring(1, Expression.Length - 2) : null;
            }
        }

        internal object Evaluate(Scope scope)
        {
            return Convert(Reference == null ? Expression : scope.Get(Reference));
        }

        internal object Convert(object value)
        {
            if (value == null)
            {
                return ArgumentType.IsValueType ? Activator.CreateInstance(ArgumentType) : null;
            }
            return System.Convert.ChangeType(value, ArgumentType);
        }
    }

    [ContentProperty("Expression")]
    public class InArgument<T> : Argument
    {
    }

    [ContentProperty("Expression")]
    public class OutArgument<T> : Argument
    {
        public void Set(CodeActivityContext context, T value)
        {
            context.Scope[Name] = value;
        }
    }

    /// <summary>
    /// A named value of a sequence; it holds null until it is set, and each argument that reads it
    /// converts it to its own type.
    /// </summary>
    public class Variable
    {
        public string Name { get; set; }
    }
}
