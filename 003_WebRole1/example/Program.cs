using System;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using WebRole1;

namespace WebRole1.Example
{
    /// <summary>
    /// Saves the films given as FilmID and Title pairs to the table "Films" of the development
    /// storage account, then reads each back by its keys and prints it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            CloudTable table = CloudStorageAccount.DevelopmentStorageAccount.CreateCloudTableClient().GetTableReference("Films");
            table.CreateIfNotExists();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Film film = new Film { PartitionKey = "Films", RowKey = args[i], FilmID = int.Parse(args[i]), Title = args[i + 1] };
                table.Execute(TableOperation.InsertOrReplace(film));
            }
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Film film = (Film)table.Execute(TableOperation.Retrieve<Film>("Films", args[i])).Result;
                Console.WriteLine(film.FilmID + " " + film.Title);
            }
        }
    }
}
