/*
 * Console entry point that runs Workflow1 once, synchronously, with film, showing date and ticket
 * count as inputs, then waits for Enter.
 */
using System;
using System.Activities;

namespace Chapter6.HelloWF
{
    using System.Collections.Generic;

    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, object> inputs = new Dictionary<string, object>();

            // Keys are matched by name to Workflow1's input arguments.
            inputs.Add("FilmName", "Terminator");
            inputs.Add("ShowingDate", DateTime.Now.ToString());
            inputs.Add("NumberOfTickets", 3);

            WorkflowInvoker.Invoke(new Workflow1(), inputs);
            Console.ReadLine();
        }
    }
}
