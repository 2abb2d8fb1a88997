/*
 * Builds an administrative menu entry from either of two option enumerations. It stores the
 * member's integer as Codigo and its Description text as Descricao. The parameterless constructor
 * gives zero and an empty string.
 */
using EntityDroid.Enumerators;
using EntityDroid.Enumerators.PagBankPosEnumerators;
using EntityDroid.Util;

namespace EntityDroid
{
    public class OpcaoMenuAdministrativoDroid
    {
        public int Codigo { get; set; }
        
        public string Descricao { get; set; }

        public OpcaoMenuAdministrativoDroid()
        {
            Codigo = 0;
            Descricao = string.Empty;
        }

        public OpcaoMenuAdministrativoDroid(OpcoesMenuAdministrativoEnumerator opcaoItem)
        {
            // toInt unboxes the member's raw constant value as an int.
            Codigo = opcaoItem.toInt();
            Descricao = opcaoItem.toStringDescription();
        }
        
        public OpcaoMenuAdministrativoDroid(OpcoesMenuAdministrativoPagBankEnumerator opcaoItem)
        {
            Codigo = opcaoItem.toInt();
            Descricao = opcaoItem.toStringDescription();
        }
    }
}
