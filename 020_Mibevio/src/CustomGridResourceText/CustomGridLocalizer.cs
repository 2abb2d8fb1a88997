/*
 * Makes the grid's new-item row show a Portuguese prompt. Every other grid string is left to the
 * base resource localizer.
 */
using DevExpress.Xpf.Grid;

namespace CustomGridResourceText {
    public class CustomGridLocalizer : GridControlResXLocalizer {
        public override string GetLocalizedString(GridControlStringId id) {
            switch (id) {
                case GridControlStringId.NewItemRowText:
                    return "Clique aqui para adicionar uma nova linha";
            }

            return base.GetLocalizedString(id);
        }
    }
}
