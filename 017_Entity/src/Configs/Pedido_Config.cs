/*
 * Keeps one print layout for orders: a default layout id and a list of LayoutImpressaoField
 * entries. getFieldsPedido returns the names of either the order fields or the price fields, in
 * layout order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Configs
{
    public class Pedido_Config
    {
        public Guid IdeDefault { get; set; }
        public List<LayoutImpressaoField> Fields { get; set; }

        public String TELA = "PEDIDO";

        /// <summary>
        /// PEDIDO is 0 and PRECO is 1. FILIAL and TABELA_PRECO are aliases, so passing FILIAL to
        /// getFieldsPedido takes the PEDIDO branch.
        /// </summary>
        public enum TIPO_FIELD
        {
            // The names callers also use for these values.
            TABELA_PRECO = PRECO,
            // The branch columns are the "Pedido.N" ones (Pedido_1..Pedido_20 in the grid's data).
            FILIAL = PEDIDO,
            PEDIDO = 0,
            PRECO
        }

        public Pedido_Config()
        {
            IdeDefault = Guid.Empty;
            Fields = new List<LayoutImpressaoField>();
        }

        public void addFieldItem(LayoutImpressaoField obj)
        {
            // Validation runs before Add, so an item that fails it by throwing never reaches
            // Fields.
            obj.isValidItem();
            Fields.Add(obj);
        }

        public List<String> getFieldsPedido(TIPO_FIELD tipo)
        {
            switch (tipo)
            {
                case TIPO_FIELD.PEDIDO:
                    // Keeps names starting with "Pedido." whose status is not deleted, sorted by
                    // Linha then Posicao. For example, entries at (1,2) and (1,1) come out as
                    // (1,1), (1,2).
                    return Fields.Where(i => i.Nome.StartsWith("Pedido.") && i.Status.isNotApagado())
                                 .OrderBy(i => i.Linha)
                                 .ThenBy(i => i.Posicao)
                                 .Select(i => i.Nome)
                                 .ToList();
                case TIPO_FIELD.PRECO:
                    return Fields.Where(i => i.Nome.StartsWith("Precos.") && i.Status.isNotApagado())
                                 .OrderBy(i => i.Linha)
                                 .ThenBy(i => i.Posicao)
                                 .Select(i => i.Nome)
                                 .ToList();
            }

            // Reached only by an int cast to TIPO_FIELD outside 0 and 1.
            return new List<String>();
        }
    }
}
