// Stand-in for Word's interop types (Microsoft.Office.Interop.Word), which NuGet does not serve here:
// only the members that 006_Chapter03COMandDLR calls. Word itself is a host program and is not rebuilt.
namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        bool Visible { get; set; }

        Documents Documents { get; }
    }

    public interface Documents
    {
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    public interface Document
    {
        void Activate();
    }
}
