/*
 * Defines a Windows Azure table entity, adding FilmID and Title to the partition key, row key and
 * timestamp it inherits from TableServiceEntity.
 */
using System.Web;
using System.Data.Services.Client;
using Microsoft.WindowsAzure.StorageClient;
namespace WebRole1
{ public class Film : TableServiceEntity
{
    int filmId;
    /// <summary>
    /// Stores any int unchecked, including zero or negatives.
    /// </summary>
    public int FilmID
    {
        get
        {
            return filmId;
        }
        set
        {
            filmId = value;
        }
    }
    string title;
    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }
} }
