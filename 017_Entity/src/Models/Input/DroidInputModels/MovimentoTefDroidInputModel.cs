/*
 * Holds one TEF card transaction's data for data-contract serialization: identifiers, status, the
 * request, response and confirmation files for sale and cancellation, installments, authorization,
 * acquirer, NSU values and receipt copies. The constructor puts every member into a known non-null
 * state, so strings, lists and the date can be read without null checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Util;
using static Entity.Movimento_Financeiro;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public class MovimentoTefDroidInputModel
    {
        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public Guid Movimento_Financeiro__Ide { get; set; }

        [DataMember]
        public string PosIdOrder { get; set; }

        [DataMember]
        public string Status_TEF { get; set; }

        [DataMember]
        public string Arq_Solicitacao_Venda { get; set; }

        [DataMember]
        public string Arq_Resposta_Venda { get; set; }

        [DataMember]
        public string Arq_Solicitacao_Cancelamento { get; set; }

        [DataMember]
        public string Arq_Resposta_Cancelamento { get; set; }

        [DataMember]
        public int Qtd_Parcelas { get; set; }

        [DataMember]
        public string Codigo_Autorizacao { get; set; }

        [DataMember]
        public int ModeloTef { get; set; }

        [DataMember]
        public List<string> Via_Cliente_Comprovante { get; set; }

        [DataMember]
        public List<string> Via_Estabelecimento_Comprovante { get; set; }

        [DataMember]
        public int Tipo_Parcelamento { get; set; }

        [DataMember]
        public int Tipo_Transacao { get; set; }

        [DataMember]
        public string Rede_Adquirente { get; set; }

        [DataMember]
        public string NSU { get; set; }

        [DataMember]
        public string Codigo_Controle { get; set; }

        [DataMember]
        public string NSU_Original { get; set; }

        [DataMember]
        public DateTime Data_Comprovante { get; set; }

        [DataMember]
        public string Arq_Confirmacao_Venda { get; set; }

        [DataMember]
        public string Arq_Confirmacao_Cancelamento { get; set; }

        public MovimentoTefDroidInputModel()
        {
            Ide = Guid.Empty;
            Movimento_Financeiro__Ide = Guid.Empty;
            // A chained assignment gives all thirteen string members string.Empty.
            PosIdOrder =
            Status_TEF =
            Arq_Solicitacao_Venda =
            Arq_Resposta_Venda =
            Arq_Solicitacao_Cancelamento =
            Arq_Resposta_Cancelamento =
            Arq_Confirmacao_Venda =
            Arq_Confirmacao_Cancelamento =
            Rede_Adquirente =
            Codigo_Autorizacao =
            NSU =
            Codigo_Controle =
            NSU_Original = string.Empty;
            // All four integers start at 0, Qtd_Parcelas included, unlike
            // RecebimentoDroidInputModel.ParcelaQtde, which starts at 1.
            Tipo_Transacao =
            Tipo_Parcelamento =
            Qtd_Parcelas =
            ModeloTef = 0;
            // Both receipt copies start as separate empty lists, so lines can be added to them
            // directly.
            Via_Cliente_Comprovante = new List<string>();
            Via_Estabelecimento_Comprovante = new List<string>();
            // Data_Comprovante uses Tool.getDefaultDateTime instead of DateTime's default, the
            // same value RecebimentoDroidInputModel gives VencimentoFinanceiro.
            Data_Comprovante = Tool.getDefaultDateTime();
        }
    }
}
