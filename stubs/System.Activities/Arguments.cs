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

        internal abstract bool IsIn { get; }

        internal abstract Type ArgumentType { get; }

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
        internal override bool IsIn
        {
            get { return true; }
        }

        internal override Type ArgumentType
        {
            get { return typeof(T); }
        }
    }

    [ContentProperty("Expression")]
    public class OutArgument<T> : Argument
    {
        internal override bool IsIn
        {
            get { return false; }
        }

        internal override Type ArgumentType
        {
            get { return typeof(T); }
        }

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
