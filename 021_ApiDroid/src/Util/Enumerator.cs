/*
 * Groups menu option enums as nested types. MENU_OPCOES_ITEM numbers its members 1 to 5
 * explicitly, while MENU_CONFIG and MENU_OPCOES_ADICIONAL take implicit values starting at 0.
 */
namespace ApiDroid.Util {
    public class Enumerator {
        #region Enum de Configuração
        public enum MENU_CONFIG {
            CONFIG_DB,
            MANUTENCAO
        }

        public enum MENU_OPCOES_ITEM {
            CANCELAR_ITEM = 1,
            EditarCombinados = 2,
            ComplementoItem = 3,
            RepitirItem = 4,
            AlterarQtde = 5,
        }

        public enum MENU_OPCOES_ADICIONAL {
            CANCELAR_ITEM
        }

        #endregion
    }
}
