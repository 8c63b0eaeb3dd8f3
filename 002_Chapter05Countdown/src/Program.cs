using System;
using System.Threading;

namespace Chapter05.Countdown
{
  class Program
  {
    // Initialisieren Sie mit einem Wert von 2, was bedeutet, dass vor dem 
    // Signalisieren zweimal eine Dekrementoperation ausgeführt werden muss.
    static CountdownEvent CountDown = new CountdownEvent(2);

    static void Main(string[] args)
    {
      ThreadPool.QueueUserWorkItem(CountDownDeduct);
      // The initial count of 2 must match the number of queued Signal calls; fewer signals leave
      // Wait blocked forever, and a third Signal throws because the count cannot go below zero.
      ThreadPool.QueueUserWorkItem(CountDownDeduct);

      // Blocks for about five seconds, until both workers have signalled.
      CountDown.Wait();
      Console.WriteLine("Completed");
      Console.ReadKey();
    }

    // Warten Sie 5 Sekunden. Geben Sie dann eine Meldung aus, und subtrahieren Sie 1 vom Wert des
    // Zählers in der *CountdownEvent*-Instanz, indem Sie die Methode *Signal* aufrufen.
    private static void CountDownDeduct(Object StateInfo)
    {
      Thread.Sleep(5000);
      Console.WriteLine("Deducting 1 from countdown");
      CountDown.Signal();
    }
  }
}
