/*
 * Reply shapes for records of the Mercos account: products, prices, customers with contacts,
 * orders with items and grade quantities, and users. Most derive from BaseResponseMercos and so
 * carry IdMercos. Every constructor that holds a list starts it empty, so readers can loop over
 * emails, phones, contacts, items or grades without a null check unless something later assigns
 * null. MovimentoResponse alone has logic: two checks on its status fields decide whether an order
 * can still be invoiced.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace ApiMercos.Responses
{
    /// <summary>
    /// Every reply: the id of a record just created (empty otherwise).
    /// </summary>
    public class BaseResponseMercos
    {
        /// <summary>
        /// Starts as an empty string rather than null, so callers can test it with string checks
        /// and need no null guard.
        /// </summary>
        public string IdMercos { get; set; }

        public BaseResponseMercos()
        {
            IdMercos = string.Empty;
        }
    }

    public class ClasseResponse : BaseResponseMercos
    {
    }

    public class ProdutoResponse : BaseResponseMercos
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nome { get; set; }
        public decimal preco_tabela { get; set; }
        public bool excluido { get; set; }
    }

    /// <summary>
    /// A product's price in a price table.
    /// </summary>
    public class ProdutoPrecoResponse : BaseResponseMercos
    {
        public int id { get; set; }
        public int produto_id { get; set; }
        public int tabela_id { get; set; }
        public decimal preco { get; set; }
        public bool excluido { get; set; }
    }

    public class ClienteResponse : BaseResponseMercos
    {
        public int id { get; set; }
        public string razao_social { get; set; }
        public string nome_fantasia { get; set; }
        /// <summary>
        /// F (person) or J (company).
        /// </summary>
        public string tipo { get; set; }
        public string cnpj { get; set; }
        public string inscricao_estadual { get; set; }
        public string rua { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string cep { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public string observacao { get; set; }
        public bool excluido { get; set; }
        public List<EmailMercos> emails { get; set; }
        public List<TelefoneMercos> telefones { get; set; }
        public List<ContatoResponse> contatos { get; set; }

        public ClienteResponse()
        {
            // Empty lists, not null, so a customer with no e-mails, phones or contacts can be
            // enumerated at once.
            emails = new List<EmailMercos>();
            telefones = new List<TelefoneMercos>();
            contatos = new List<ContatoResponse>();
        }
    }

    /// <summary>
    /// Not derived from BaseResponseMercos, so a contact has no IdMercos of its own; it appears
    /// only inside a customer's contatos list.
    /// </summary>
    public class ContatoResponse
    {
        public string nome { get; set; }
        public bool excluido { get; set; }
        public List<EmailMercos> emails { get; set; }
        public List<TelefoneMercos> telefones { get; set; }

        public ContatoResponse()
        {
            emails = new List<EmailMercos>();
            telefones = new List<TelefoneMercos>();
        }
    }

    public class EmailMercos
    {
        public string email { get; set; }
    }

    public class TelefoneMercos
    {
        public string numero { get; set; }
    }

    /// <summary>
    /// An order taken by a sales rep; status 2 is waiting to be invoiced, 0 cancelled.
    /// </summary>
    public class MovimentoResponse : BaseResponseMercos
    {
        /// <summary>
        /// Compared only with status_faturamento; status itself is checked against the request
        /// enum's cancelled value instead.
        /// </summary>
        public const int FATURADO = 2;

        public int id { get; set; }
        public int numero { get; set; }
        public int cliente_id { get; set; }
        public int criador_id { get; set; }
        public int transportadora_id { get; set; }
        public int filialDemander { get; set; }
        public DateTime data_emissao { get; set; }
        public DateTime data_criacao { get; set; }
        public decimal total { get; set; }
        public decimal valor_frete { get; set; }
        public string condicao_pagamento { get; set; }
        public string observacoes { get; set; }
        public int status { get; set; }
        /// <summary>
        /// Equal to FATURADO (2) means the order is already invoiced. For example,
        /// status_faturamento 2 makes isNotFaturadoAndCancelado false whatever status holds, while
        /// 1 leaves the answer to isNotCancelado.
        /// </summary>
        public int status_faturamento { get; set; }
        public List<ItemMovimentoResponse> itens { get; set; }

        public MovimentoResponse()
        {
            itens = new List<ItemMovimentoResponse>();
        }

        /// <summary>
        /// The cancelled code comes from MovimentoRequest.STATUS_PEDIDO_MERCOS through toInt, so
        /// replies and requests share one number; changing that enum value changes which orders
        /// count as cancelled here and in isNotFaturadoAndCancelado.
        /// </summary>
        public bool isNotCancelado() => !status.Equals(Requests.MovimentoRequest.STATUS_PEDIDO_MERCOS.CANCELADO.toInt());

        /// <summary>
        /// Neither invoiced already nor cancelled, so it can still be invoiced.
        /// </summary>
        public bool isNotFaturadoAndCancelado() => !status_faturamento.Equals(FATURADO) && isNotCancelado();
    }

    /// <summary>
    /// Like ContatoResponse, an item has no IdMercos; it lives only in an order's itens list.
    /// </summary>
    public class ItemMovimentoResponse
    {
        public int produto_id { get; set; }
        public string produto_codigo { get; set; }
        public string produto_nome { get; set; }
        public int tabela_preco_id { get; set; }
        public decimal quantidade { get; set; }
        public decimal precoUnitario { get; set; }
        public decimal totalDescontos { get; set; }
        public decimal totalAcrescimos { get; set; }
        public decimal subtotal { get; set; }
        public bool excluido { get; set; }
        /// <summary>
        /// The quantity of each colour and size, for products sold in grades.
        /// </summary>
        public List<QuantidadeGradeResponse> quantidade_grades { get; set; }

        public ItemMovimentoResponse()
        {
            // Starts empty, so an item not sold in grades has an empty list rather than null.
            quantidade_grades = new List<QuantidadeGradeResponse>();
        }
    }

    public class QuantidadeGradeResponse
    {
        public string cor { get; set; }
        public string tamanho { get; set; }
        public decimal quantidade { get; set; }
    }

    /// <summary>
    /// A user (sales representative) of the Mercos account.
    /// </summary>
    public class UsuarioResponse
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string email { get; set; }
    }
}
