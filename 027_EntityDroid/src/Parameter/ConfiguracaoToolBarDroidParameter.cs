/*
 * Configures a screen's toolbar with a title, a search keyboard type and placeholder, and the
 * buttons to show. The constructor requires the keyboard type. It starts with an empty title, an
 * empty button list and a default placeholder text.
 */
using EntityDroid.Enumerators.ToolBarEnumerators;
using System.Collections.Generic;

namespace EntityDroid.Parameter
{
    public class ConfiguracaoToolBarDroidParameter
    {
        /// <summary>
        /// Titulo da tela
        /// </summary>
        public string Title { get; set; }

        public int TypeKeyBoardPesquisa { get; set; }

        public string PlaceHolderTxtPesquisa { get; set; }

        public List<BtnToolBarEnumerator> Buttons { get; set; }

        public ConfiguracaoToolBarDroidParameter(int typeKeyBoard)
        {
            Title = string.Empty;

            TypeKeyBoardPesquisa = typeKeyBoard;

            PlaceHolderTxtPesquisa = "Pesquisar...";

            Buttons = new List<BtnToolBarEnumerator>();
        }
    }
}
