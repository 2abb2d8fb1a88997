// Stand-in for DevExpress (DevExpress.Xpf.Editors and DevExpress.Xpf.Grid): the editor and grid
// localizers, which hold the strings the code replaces.
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Editors
{
    public enum EditorStringId { LookUpSearch, LookUpEditSearch, LookUpEdit_NullText, LookUpFilterPrompt, PopupEditorLookUpSearch, PopupSearchTextBoxText, SearchControl_FindButtonContent, FilterControlSearchText }

    public class EditorLocalizer : XtraLocalizer<EditorStringId> { }
}

namespace DevExpress.Xpf.Grid
{
    public enum GridControlStringId { NewItemRowText }

    public class GridControlLocalizer : XtraLocalizer<GridControlStringId> { }

    public class GridControlResXLocalizer : XtraResXLocalizer<GridControlStringId> { }
}
