/*
 * Copies a MovimentoTefDroid into a request object in one of two shapes. fillForAddFinanceiro
 * carries the sale-side data: request and response files, receipts, NSU, authorization code and
 * status. fillForRemoveMovimentoFinanceiro carries only the identifiers and the cancellation
 * files. Unlike the other requests, this class does not derive from BaseEntity and declares no
 * device fields.
 */
using EntityDroid;
using System;
using System.Collections.Generic;

namespace ApiDroid.Requests
{
public class MovimentoTefRequest
{
    public Guid Ide { get; set; }

    public Guid Movimento_Financeiro__Ide { get; set; }

    public string Status_TEF { get; set; }

    public string PosIdOrder { get; set; }

    public int Qtd_Parcelas { get; set; }

    public string Arq_Solicitacao_Venda { get; set; }

    public string Arq_Resposta_Venda { get; set; }

    public string Arq_Solicitacao_Cancelamento { get; set; }

    public string Arq_Resposta_Cancelamento { get; set; }

    public string Codigo_Autorizacao { get; set; }
    public int ModeloTef { get; set; }

    public List<string> Via_Cliente_Comprovante { get; set; }
    public List<string> Via_Estabelecimento_Comprovante { get; set; }
    public int Tipo_Parcelamento { get; set; }
    public int Tipo_Transacao { get; set; }
    public string Rede_Adquirente { get; set; }
    public string NSU { get; set; }
    public string Codigo_Controle { get; set; }
    public string NSU_Original { get; set; }
    public DateTime Data_Comprovante { get; set; }
    public string Arq_Confirmacao_Venda { get; set; }
    public string Arq_Confirmacao_Cancelamento { get; set; }
    /// <summary>
    /// ModeloTef is taken from the shared ConnectionWSCore.get.ModeloDroid at call time, not from
    /// movimentoTef. The receipt lists are assigned by reference, so later changes to them on
    /// movimentoTef show in this request. Movimento_Financeiro__Ide and the cancellation fields
    /// stay unset, and a null movimentoTef throws NullReferenceException.
    /// </summary>
    public static MovimentoTefRequest fillForAddFinanceiro(MovimentoTefDroid movimentoTef)
    {
        return new MovimentoTefRequest()
        {
            Ide = movimentoTef.Ide,
            PosIdOrder = movimentoTef.PosIdOrder,
            Qtd_Parcelas = movimentoTef.Qtd_Parcelas,
            Arq_Resposta_Venda = movimentoTef.Arq_Resposta_Venda,
            Arq_Solicitacao_Venda = movimentoTef.Arq_Solicitacao_Venda,            
            Codigo_Autorizacao = movimentoTef.Codigo_Autorizacao,
            ModeloTef = ConnectionWSCore.get.ModeloDroid,
            Via_Cliente_Comprovante = movimentoTef.Via_Cliente_Comprovante,
            Via_Estabelecimento_Comprovante = movimentoTef.Via_Estabelecimento_Comprovante,
            Tipo_Parcelamento = movimentoTef.Tipo_Parcelamento,
            Tipo_Transacao = movimentoTef.Tipo_Transacao,
            Rede_Adquirente = movimentoTef.Rede_Adquirente,
            NSU = movimentoTef.NSU,
            Codigo_Controle = movimentoTef.Codigo_Controle,
            NSU_Original = movimentoTef.NSU_Original,
            Data_Comprovante = movimentoTef.Data_Comprovante,
            Arq_Confirmacao_Venda = movimentoTef.Arq_Confirmacao_Venda,
            Status_TEF = movimentoTef.Status_TEF,            
        };

    }


    /// <summary>
    /// Only Ide and PosIdOrder identify the transaction here. Every sale field, ModeloTef and
    /// Movimento_Financeiro__Ide keep their defaults.
    /// </summary>
    public static MovimentoTefRequest fillForRemoveMovimentoFinanceiro(MovimentoTefDroid movimentoTef)
    {
        return new MovimentoTefRequest()
        {
            Ide = movimentoTef.Ide,
            PosIdOrder = movimentoTef.PosIdOrder,            
            Arq_Solicitacao_Cancelamento = movimentoTef.Arq_Solicitacao_Cancelamento,
            Arq_Resposta_Cancelamento = movimentoTef.Arq_Resposta_Cancelamento,
            Arq_Confirmacao_Cancelamento = movimentoTef.Arq_Confirmacao_Cancelamento,
        };

    }

}
}
