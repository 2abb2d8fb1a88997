/*
 * Defines a reason record and the enum that classifies where it applies. Tipo is stored as a plain
 * int, so it holds a TIPO_CANCELAMENTO value cast to int, and nothing checks that it names a
 * defined member. The constructor gives each field a default: no type (0, NENHUM), an empty Ide,
 * an empty Nome, not inactive and an active Status, so Nome is never null on a new reason.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A reason the user picks when cancelling, discounting or deleting; Tipo says where it is offered.
    /// </summary>
    [Serializable]
    public class MotivoCancelamento
    {
        /// <summary>
        /// Where a reason is offered (stored in Tipo). NFCE (7) is read as every kind: listed by it,
        /// every reason not deleted, inactive ones too (the reasons' register, MotivoView); existsByTipo(7),
        /// any active reason; TODOS is a filter value no reason holds.
        /// </summary>
        public enum TIPO_CANCELAMENTO
        {
            [System.ComponentModel.Description("Todos")] TODOS = -1,
            [System.ComponentModel.Description("Nenhum")] NENHUM = 0,
            [System.ComponentModel.Description("Cancelamento de movimento")] MOVIMENTO = 1,
            [System.ComponentModel.Description("Cancelamento de item")] ITEM = 2,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] DESCONTO_ACRESCIMO = 3,
            [System.ComponentModel.Description("Desconto/acréscimo no item")] DESCONTO_ACRESCIMO_ITEM = 4,
            [System.ComponentModel.Description("Desefetivação")] DESEFETIVACAO = 5,
            [System.ComponentModel.Description("Devolução")] DEVOLUCAO = 6,
            [System.ComponentModel.Description("Cancelamento de nota")] NFCE = 7,
            [System.ComponentModel.Description("Ordem de serviço")] ORDEM_SERVICO = 8,
            [System.ComponentModel.Description("Autorização de permissão")] AUTORIZACAO_PERMISSAO = 9,
            // The names callers also use for these values.
            [System.ComponentModel.Description("Nenhum")] SEM_MOTIVO = NENHUM,
            /// <summary>
            /// Each alias shares its target's number and repeats its Description text, so a
            /// description lookup gives the same text whichever name a value resolves to.
            /// Converting a stored int back to the enum may yield any of the names with that
            /// number, so compare by value, not by name.
            /// </summary>
            [System.ComponentModel.Description("Cancelamento de movimento")] Movimento = MOVIMENTO,
            [System.ComponentModel.Description("Cancelamento de movimento")] MovimentoEfetivado = MOVIMENTO,
            [System.ComponentModel.Description("Cancelamento de movimento")] SAIDA = MOVIMENTO,
            [System.ComponentModel.Description("Cancelamento de movimento")] CANCELAR = MOVIMENTO,
            [System.ComponentModel.Description("Cancelamento de movimento")] CUPOM_FISCAL = MOVIMENTO,
            [System.ComponentModel.Description("Cancelamento de movimento")] CANCELAMENTO_DELIVERY = MOVIMENTO,
            /// <summary>
            /// CANCELAMENTO_MESA maps to AUTORIZACAO_PERMISSAO (9), not to a cancellation type such
            /// as MOVIMENTO or ITEM.
            /// </summary>
            [System.ComponentModel.Description("Autorização de permissão")] CANCELAMENTO_MESA = AUTORIZACAO_PERMISSAO,
            [System.ComponentModel.Description("Cancelamento de item")] CANCELAMENTO_ITEM = ITEM,
            [System.ComponentModel.Description("Cancelamento de item")] MOTIVO_CANCELAMENTO = ITEM,
            [System.ComponentModel.Description("Cancelamento de item")] EXCLUSAO_DE_ITENS = ITEM,
            [System.ComponentModel.Description("Cancelamento de item")] CARDAPIO_INSUMO = ITEM,
            [System.ComponentModel.Description("Cancelamento de item")] PDV = ITEM,
            [System.ComponentModel.Description("Cancelamento de item")] linha = ITEM,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] DESCONTOMOVIMENTO = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] MOTIVO_DESCONTO_ACRESCIMO_VENDA = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] CancelarDesAc = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] DESCONTOS = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] DESCONTOS_MENSAIS_E_DIARIOS = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo no item")] ITEM_BALCAO = DESCONTO_ACRESCIMO_ITEM,
            [System.ComponentModel.Description("Desconto/acréscimo no item")] DESCONTOITEM = DESCONTO_ACRESCIMO_ITEM,
            /// <summary>
            /// DESCONTO_ITENS maps to the sale-level DESCONTO_ACRESCIMO (3), not to the item-level
            /// DESCONTO_ACRESCIMO_ITEM (4).
            /// </summary>
            [System.ComponentModel.Description("Desconto/acréscimo na venda")] DESCONTO_ITENS = DESCONTO_ACRESCIMO,
            [System.ComponentModel.Description("Desconto/acréscimo no item")] MOTIVO_DESCONTO_ACRESCIMO_ITEM = DESCONTO_ACRESCIMO_ITEM,
            [System.ComponentModel.Description("Desefetivação")] MOTIVO_DESFETIVACAO = DESEFETIVACAO,
            [System.ComponentModel.Description("Devolução")] MOTIVO_DEVOLUCAO = DEVOLUCAO,
            /// <summary>
            /// CANCELAR_NOTA is 5 (DESEFETIVACAO), not 7 (NFCE), even though NFCE carries the
            /// note-cancellation description.
            /// </summary>
            [System.ComponentModel.Description("Desefetivação")] CANCELAR_NOTA = DESEFETIVACAO
        }

        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Tipo is an int rather than the enum, so compare it with a TIPO_CANCELAMENTO value cast
        /// to int; for example, MOVIMENTO is 1.
        /// </summary>
        public int Tipo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public MotivoCancelamento()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            Tipo = 0;
            Inativo = false;
            // DataAlteracao starts at Tool.getDefaultDateTime(), not the current time; nothing in
            // this class updates it.
            DataAlteracao = Tool.getDefaultDateTime();
            // Status and Inativo are separate fields: Status starts as the int of
            // Registro.Status.Ativo while Inativo starts false, and nothing here keeps the two in
            // step when either changes.
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
