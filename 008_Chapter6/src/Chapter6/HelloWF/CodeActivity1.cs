using System.Activities;

namespace Chapter6.HelloWF
{
    /// <summary>
    /// Reads Text but produces no output and has no other effect.
    /// </summary>
    public sealed class CodeActivity1 : CodeActivity
    {
        // Define an activity input argument of type string
        public InArgument<string> Text { get; set; }

        // If your activity returns a value, derive from CodeActivity<TResult> 
        // and return the value from the Execute method.
        protected override void Execute(CodeActivityContext context)
        {
            // Obtain the runtime value of the Text input argument
            string text = context.GetValue(this.Text);
            
        }
    }
}
