/*
 * Sends an HTTP GET to a local movie service for the film with key 1, asking for JSON, and prints
 * the raw response body.
 */
using System;
using System.Net;

namespace GetMovieCSharp
{
  class Program
  {
    static void Main(string[] args)
    {
      HttpWebRequest req = (HttpWebRequest)WebRequest.Create(@"http://localhost/Chapter9/MovieService.svc/Films(1)");
      req.Method = "GET";

      req.Accept = "application/json";

      // GetResponse throws a WebException on an error status code, so nothing gets printed then.
      HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();

      using (System.IO.StreamReader reader = new System.IO.StreamReader(rsp.GetResponseStream()))
      {
        Console.WriteLine(reader.ReadToEnd());
      }

      Console.ReadKey();
    }
  }
}
