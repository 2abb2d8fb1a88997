/*
 * Holds one card or Pix transaction as a serializable entity. It keeps identifiers, acquirer data,
 * the text of each request, status, response and confirmation file for the sale and for its
 * cancellation, and audit fields for the machines that saved and changed the record. The
 * constructor sets every string field except TextoVisorPos to empty, every Guid to Guid.Empty and
 * every date to Tool.getDefaultDateTime(). That lets readers such as isPixShipayPendente test
 * strings with isEmpty without null checks. The ModeloTEF predicates compare the stored int with
 * an enum member converted by toInt, and setTextoVisorPos builds the terminal text from the sale
 * or cash register it is given.
 */
using System.Collections.Generic;
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The card (TEF) transaction of a payment of a sale: the acquirer's data and the exchanged request and response files.
    /// </summary>
    [Serializable]
    public class Movimento_TEF
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Starts as Guid.Empty; it ties this transaction to the financial movement (the payment)
        /// it belongs to.
        /// </summary>
        public Guid Movimento_Financeiro__Ide { get; set; }
        public string Status_TEF { get; set; }
        public string Rede_Adquirente { get; set; }
        public int Tipo_Transacao { get; set; }
        public string NSU { get; set; }
        public string Codigo_Autorizacao { get; set; }
        public int Tipo_Parcelamento { get; set; }
        public int Qtd_Parcelas { get; set; }
        public DateTime Data_Comprovante { get; set; }
        public DateTime Data_Pre_Datado { get; set; }
        public string NSU_Original { get; set; }
        public DateTime Data_Rede_Original { get; set; }
        public string Codigo_Controle { get; set; }
        public int Versao_Interface { get; set; }
        public string Versao_MibeVio { get; set; }
        /// <summary>
        /// The ten Arq_ fields split into five for the sale and five for its cancellation, in the
        /// same order of request, status, response, confirmation and confirmation status. An empty
        /// Arq_Confirmacao_Venda is what isPixShipayPendente reads as not yet confirmed.
        /// </summary>
        public string Arq_Solicitacao_Venda { get; set; }
        public string Arq_Status_Venda { get; set; }
        public string Arq_Resposta_Venda { get; set; }
        public string Arq_Confirmacao_Venda { get; set; }
        public string Arq_Status_Confirmacao_Venda { get; set; }
        public string Arq_Solicitacao_Cancelamento { get; set; }
        public string Arq_Status_Cancelamento { get; set; }
        public string Arq_Resposta_Cancelamento { get; set; }
        public string Arq_Confirmacao_Cancelamento { get; set; }
        public string Arq_Status_Confirmacao_Cancelamento { get; set; }
        /// <summary>
        /// Save_Machine_Name and Save_Machine_Mac hold the machine that saved the record. The
        /// Machine_*_Alteracao pair, with Data_Alteracao, holds the one that last changed it.
        /// </summary>
        public string Save_Machine_Name { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public DateTime Data_Alteracao { get; set; }
        /// <summary>
        /// Starts as Registro.Status.Ativo converted with toInt, not as 0.
        /// </summary>
        public int Status { get; set; }
        public Guid TokenBridge { get; set; }
        /// <summary>
        /// Holds an Enumerators.Tef.ModeloTef member as an int and starts at 0. The is...
        /// predicates below compare it with toInt of a single member each.
        /// </summary>
        public int ModeloTEF { get; set; }
        public string CodigoReferenciaLocal { get; set; }
        public string PosIdOrder { get; set; }

        /// <summary>
        /// The receipt copies (lines) read back from the terminal's files: null until they are
        /// loaded for printing.
        /// </summary>
        public List<string> Via_Unica_Comprovante { get; set; }
        public List<string> Via_Reduzida_Comprovante { get; set; }
        public List<string> Via_Cliente_Comprovante { get; set; }
        public List<string> Via_Estabelecimento_Comprovante { get; set; }

        /// <summary>
        /// How many receipt copies the current printing pass has printed.
        /// </summary>
        public int ImpressoVias { get; set; }

        /// <summary>
        /// A Pix through Shipay whose payment has not been confirmed yet.
        /// </summary>
        public bool isPixShipayPendente() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PixShipay.toInt()) && Arq_Confirmacao_Venda.isEmpty();

        /// <summary>The model the transaction was made with (as the branch's isTef... checks read it).</summary>
        public bool isPixShipay() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PixShipay.toInt());
        /// <summary>
        /// Each predicate is true only when ModeloTEF equals the int of that one member.
        /// </summary>
        public bool isTefPosIntegrado() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PosIntegrado.toInt());
        public bool isTefPayGoApi() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PayGoApi.toInt());
        /// <summary>
        /// Compares against ModeloTef.SiTefDll, despite the method's own name.
        /// </summary>
        public bool isSkyTefDll() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.SiTefDll.toInt());
        public bool isDestaxaDll() => ModeloTEF.Equals(Enumerators.Tef.ModeloTef.DestaxaDll.toInt());

        /// <summary>
        /// The text the POS terminal shows for the payment: the saved sale's sequence (outside the
        /// bridge sync), or the cash register when it is paid without a sale.
        /// </summary>
        public string TextoVisorPos { get; set; }
        /// <summary>
        /// Checks the sale first. A sale with a non-empty Ide, while the login is not in bridge
        /// sync, with Sequencia 15 gives "Recebimento 15". Otherwise a cash register with a
        /// non-zero Codigo of 3 gives "Recebimento caixa 3". With neither, the text is plain
        /// "Recebimento". A null argument just falls through to the next case.
        /// </summary>
        public void setTextoVisorPos(Movimento movimento, Caixa caixa) =>
            TextoVisorPos = movimento != null && movimento.Ide.isNotEmpty() && !Login.get.IsSyncBridge ? $"Recebimento {movimento.Sequencia}"
                          : caixa != null && caixa.Codigo.isNotZero() ? $"Recebimento caixa {caixa.Codigo}" : "Recebimento";

        /// <summary>
        /// Leaves TextoVisorPos null, ImpressoVias at 0 and the four receipt lists null, so
        /// printing code must load the lists before reading them.
        /// </summary>
        public Movimento_TEF()
        {
            Ide = Guid.Empty;
            Id = 0;
            Movimento_Financeiro__Ide = Guid.Empty;
            Status_TEF = string.Empty;
            Rede_Adquirente = string.Empty;
            Tipo_Transacao = 0;
            NSU = string.Empty;
            Codigo_Autorizacao = string.Empty;
            Tipo_Parcelamento = 0;
            Qtd_Parcelas = 0;
            Data_Comprovante = Tool.getDefaultDateTime();
            Data_Pre_Datado = Tool.getDefaultDateTime();
            NSU_Original = string.Empty;
            Data_Rede_Original = Tool.getDefaultDateTime();
            Codigo_Controle = string.Empty;
            Versao_Interface = 0;
            Versao_MibeVio = string.Empty;
            Arq_Solicitacao_Venda = string.Empty;
            Arq_Status_Venda = string.Empty;
            Arq_Resposta_Venda = string.Empty;
            Arq_Confirmacao_Venda = string.Empty;
            Arq_Status_Confirmacao_Venda = string.Empty;
            Arq_Solicitacao_Cancelamento = string.Empty;
            Arq_Status_Cancelamento = string.Empty;
            Arq_Resposta_Cancelamento = string.Empty;
            Arq_Confirmacao_Cancelamento = string.Empty;
            Arq_Status_Confirmacao_Cancelamento = string.Empty;
            Save_Machine_Name = string.Empty;
            Save_Machine_Mac = string.Empty;
            Machine_Name_Alteracao = string.Empty;
            Machine_Mac_Alteracao = string.Empty;
            Data_Alteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            TokenBridge = Guid.Empty;
            ModeloTEF = 0;
            CodigoReferenciaLocal = string.Empty;
            PosIdOrder = string.Empty;
        }
    }
}
