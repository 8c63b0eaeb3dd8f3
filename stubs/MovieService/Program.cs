// Stand-in for the movie data service that 005_GetMovieCSharp calls. It answers GET Films(N) with
// film N of Films.txt (lines of FilmID,Title, read again on each request) as JSON, or 404 when there
// is no film N, and serves until it is stopped.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace MovieService
{
    class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:80/Chapter9/MovieService.svc/");
            listener.Start();
            Console.WriteLine("Listening");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Match id = Regex.Match(context.Request.Url.AbsolutePath, @"/Films\((\d+)\)$");
                string[] film = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Films.txt"))
                    .Select(line => line.Split(new[] { ',' }, 2))
                    .FirstOrDefault(fields => id.Success && fields[0] == id.Groups[1].Value);
                if (film == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(new { FilmID = int.Parse(film[0]), Title = film[1] }));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }
    }
}
