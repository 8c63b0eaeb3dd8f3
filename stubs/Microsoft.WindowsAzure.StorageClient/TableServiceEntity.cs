// Stand-in for TableServiceEntity of the old Windows Azure StorageClient library (WindowsAzure.Storage
// 1.7), which NuGet does not serve here. The served WindowsAzure.Storage's TableEntity does the real
// work of turning public properties into table columns and back.
using Microsoft.WindowsAzure.Storage.Table;

namespace Microsoft.WindowsAzure.StorageClient
{
    public abstract class TableServiceEntity : TableEntity
    {
    }
}
