/*
 * Serializable record linking a parent Guid to a child Guid. It defaults to empty Guids, the Tool
 * default date and the open status.
 */
using System;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity {
    [Serializable]
    public class Financeiro_Caixa_Link {
        public Guid Ide { get; set; }
        /// <summary>
        /// Filho/Essa transferencia foi causada
        /// </summary>
        public Guid Ide_Filho { get; set; }
        /// <summary>
        /// Pai/Essa transferencia foi a causa
        /// </summary>
        public Guid Ide_Pai { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public bool SaveWeb { get; set; }

        public Financeiro_Caixa_Link() {
            Ide = Guid.Empty;
            Ide_Filho = Guid.Empty;
            Ide_Pai = Guid.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Aberto.toInt();

            SaveWeb = false;
        }

        /// <summary>
        /// Leaves Ide as Guid.Empty and fills only the pair: the first argument becomes Ide_Pai and
        /// the second Ide_Filho, so swapping the arguments reverses the relation.
        /// </summary>
        public static Financeiro_Caixa_Link createRelacionamentoEntrega(Guid movimentoProdutoEntrega, Guid movimentoProdutoGerado) {
            Financeiro_Caixa_Link c = new Financeiro_Caixa_Link();
            c.Ide_Pai = movimentoProdutoEntrega;
            c.Ide_Filho = movimentoProdutoGerado;
            return c;
        }
    }
}
