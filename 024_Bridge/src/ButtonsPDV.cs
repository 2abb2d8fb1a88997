/*
 * Holds a button's description, shortcut and image URI text, all starting as empty strings rather
 * than null.
 */
namespace Bridge
{
    public class ButtonsPDV
    {
        public string Descricao { get; set; }

        public string Shortcut { get; set; }

        public string getUriImagemTipo { get; set; }

        public ButtonsPDV()
        {
            Descricao = string.Empty;
            Shortcut = string.Empty;
            getUriImagemTipo = string.Empty;
        }
    }
}
