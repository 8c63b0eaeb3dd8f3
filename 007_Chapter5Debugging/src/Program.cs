/*
 * Starts several thread-pool tasks that sleep for about eight minutes each, so long-lived tasks
 * stay running while the program waits for a key.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Chapter5.Debugging
{
    class Program
    {
        static void Main(string[] args)
        {
            Task t = Task.Factory.StartNew(() => startAnotherTask());
            Task t2 = Task.Factory.StartNew(() => startAnotherTask());
            Task t3 = Task.Factory.StartNew(() => doSomething());
            // Keeps Main from returning, since the process would end the background pool threads
            // running the tasks.
            Console.ReadKey();
        }

        static void startAnotherTask()
        {
            // The nested task is not attached, so this outer task finishes at once while the inner
            // one keeps sleeping.
            Task t1 = Task.Factory.StartNew(() => doSomethingElse());
        }

        static void doSomething()
        {
            Thread.Sleep(500000);
        }

        static void doSomethingElse()
        {
            Thread.Sleep(500000);
        }

    }

}
