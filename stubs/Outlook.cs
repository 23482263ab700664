// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which no registry
// serves: only the type that AddinModule names.
namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application { }
}
