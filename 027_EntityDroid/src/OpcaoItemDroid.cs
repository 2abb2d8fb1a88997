/*
 * Turns an item action into a menu entry. The constructor that takes an OpcaoItem stores the
 * member's number as Codigo and its Description text as Descricao. The parameterless constructor
 * leaves zero and an empty string.
 */
using EntityDroid.Util;
using System.ComponentModel;

namespace EntityDroid
{
    public class OpcaoItemDroid
    {
        public enum OpcaoItem
        {
            [Description("- Cancelar")]
            Cancelar = 1,       
            
            [Description("- Lançar Combinado")]
            EditarCombinado = 2,

            [Description("- Complemento")]
            ComplementoItem = 3,

            [Description("- Repetir Item")]
            RepetirItem = 4,

            [Description("- Alterar Quantidade")]
            AlterarQtde = 5,
        }
        
        public int Codigo { get; set; }

        public string Descricao { get; set; }

        public OpcaoItemDroid()
        {
            Codigo = 0;
            Descricao = string.Empty;
        }

        public OpcaoItemDroid(OpcaoItem opcaoItem)
        {
            Codigo = (int)opcaoItem;
            // Reads the Description attribute, so Cancelar becomes Codigo 1 with Descricao "-
            // Cancelar".
            Descricao = opcaoItem.toStringDescription();
        }
    }
}
