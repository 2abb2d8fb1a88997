// Stand-in for mshtml (IHTMLDocument2): the browser document's dispatch interface, with the one
// command the screens send (print). Declared as the COM interface it names, so on Windows the
// cast from WebBrowser.Document answers and the command goes through the document; where there
// is no such browser the cast gives null.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
