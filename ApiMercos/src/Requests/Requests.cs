/*
 * Builds the JSON bodies sent to the sales force service from the local entities. Most classes
 * have a create method that copies an entity's fields into the properties and returns this, so a
 * call such as new ClasseRequest().createClasseRequest(classe) can go straight to a provider. A
 * local IdMercos of zero means the record has no id in the service yet and becomes a null id,
 * which the serializer settings in Api leave out of the JSON. A deleted status, and for some types
 * other flags, is sent as excluido true on the same record.
 */
using Entity;
using Entity.Models.View.MercosViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Extensions;

namespace ApiMercos.Requests
{
    /// <summary>
    /// A product category (made from a class).
    /// </summary>
    public class ClasseRequest
    {
        public int? id { get; set; }
        public string nome { get; set; }
        public bool excluido { get; set; }

        public ClasseRequest createClasseRequest(Classe classe)
        {
            // Zero maps to null: with IdMercos 0 no id is sent, and with 15 the body carries 15,
            // the same value putClasse puts in its path.
            id = classe.IdMercos.isZero() ? (int?)null : classe.IdMercos;
            nome = classe.Nome;
            // A deleted class is sent as excluido rather than removed by a separate call.
            excluido = classe.Status.isApagado();
            return this;
        }
    }

    public class TabelaPrecoRequest
    {
        public int? id { get; set; }
        public string nome { get; set; }
        /// <summary>
        /// P: a table of its own prices.
        /// </summary>
        public string tipo { get; set; }
        public bool excluido { get; set; }

        public TabelaPrecoRequest createTabelaPrecoRequest(TabelaPreco tabela)
        {
            id = tabela.IdMercos.isZero() ? (int?)null : tabela.IdMercos;
            nome = tabela.Nome;
            // Every table built here gets the same type, "P".
            tipo = "P";
            excluido = tabela.Status.isApagado();
            return this;
        }
    }

    /// <summary>
    /// A product; a deleted one, or one no longer synchronised, goes out as excluido.
    /// </summary>
    public class ProdutoRequest
    {
        public int? id { get; set; }
        public string codigo { get; set; }
        public string nome { get; set; }
        public decimal preco_tabela { get; set; }
        public decimal comissao { get; set; }
        public string unidade { get; set; }
        public int? categoria_id { get; set; }
        public string codigo_ncm { get; set; }
        public decimal peso_bruto { get; set; }
        public string observacoes { get; set; }
        public bool ativo { get; set; }
        public bool excluido { get; set; }

        /// <summary>
        /// The unit and the category's service id come from the caller; an idMercosClasse of 0
        /// sends no category_id.
        /// </summary>
        public ProdutoRequest createProdutoRequest(Produto produto, string unidade, int idMercosClasse)
        {
            id = produto.IdMercos.isZero() ? (int?)null : produto.IdMercos;
            codigo = produto.Codigo;
            nome = produto.Nome;
            // The list price is the first entry of Precos, so the order of that list decides which
            // price is used; with no prices it is 0.
            preco_tabela = produto.Precos.FirstOrDefault()?.Preco ?? 0;
            comissao = produto.Comissao_Perc;
            this.unidade = unidade;
            categoria_id = idMercosClasse.isZero() ? (int?)null : idMercosClasse;
            codigo_ncm = produto.NCM;
            peso_bruto = produto.Peso_Bruto;
            observacoes = produto.Obs;
            // ativo and excluido are independent. An inactive product is sent as inactive but not
            // excluded, while a deleted one or one with SincronizaWeb off is excluded.
            ativo = !produto.Inativo;
            excluido = produto.Status.isApagado() || !produto.SincronizaWeb;
            return this;
        }
    }

    /// <summary>
    /// A product's price in a price table, by their ids in the service.
    /// </summary>
    public class ProdutoPrecoRequest
    {
        public int? id { get; set; }
        public decimal preco { get; set; }
        public int tabela_id { get; set; }
        public int produto_id { get; set; }
        public bool excluido { get; set; }

        /// <summary>
        /// The table and product ids must already be service ids. excluido is never set here, so it
        /// is always sent as false.
        /// </summary>
        public ProdutoPrecoRequest createProdutoPrecoRequest(ProdutoPreco produtoPreco, int idMercosTabela, int idMercosProduto)
        {
            id = produtoPreco.IdMercos.isZero() ? (int?)null : produtoPreco.IdMercos;
            preco = produtoPreco.Preco;
            // These are plain ints, so a zero id is sent as 0 rather than left out.
            tabela_id = idMercosTabela;
            produto_id = idMercosProduto;
            return this;
        }
    }

    public class ClienteRequest
    {
        public int? id { get; set; }
        public string razao_social { get; set; }
        public string nome_fantasia { get; set; }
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
        public List<Responses.EmailMercos> emails { get; set; }
        public List<Responses.TelefoneMercos> telefones { get; set; }
        public bool excluido { get; set; }

        public ClienteRequest createClienteRequest(Cli_For cliente)
        {
            id = cliente.IdMercos.isZero() ? (int?)null : cliente.IdMercos;
            razao_social = cliente.Nome;
            nome_fantasia = cliente.Fantasia;
            // FisicaJuridica is sent as it stands, with no mapping.
            tipo = cliente.FisicaJuridica;
            cnpj = cliente.CNPJ;
            inscricao_estadual = cliente.Inscricao;
            rua = cliente.Endereco;
            numero = cliente.Numero;
            complemento = cliente.Complemento;
            cep = cliente.CEP;
            bairro = cliente.Bairro;
            cidade = cliente.Cidade;
            estado = cliente.UF;
            observacao = cliente.Obs;
            // Email may hold several entries separated by ';'. For example, "one; ;two" gives the
            // two entries "one" and "two" after trimming and dropping blanks, and a null Email
            // gives an empty list.
            emails = (cliente.Email ?? string.Empty).Split(';').Select(i => i.Trim()).Where(i => i.isNotEmpty()).Select(i => new Responses.EmailMercos { email = i }).ToList();
            // Only the non-empty of Fone1 and Fone2 become phones, in that order; if both are
            // empty the list is empty.
            telefones = new[] { cliente.Fone1, cliente.Fone2 }.Where(i => i.isNotEmpty()).Select(i => new Responses.TelefoneMercos { numero = i }).ToList();
            // Unlike products and carriers, a client is also excluded when it is inactive.
            excluido = cliente.Status.isApagado() || cliente.Inativo;
            return this;
        }
    }

    public class TransportadoraRequest
    {
        public int? id { get; set; }
        public string nome { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public List<Responses.TelefoneMercos> telefones { get; set; }
        public bool excluido { get; set; }

        public TransportadoraRequest createTransportadora(Cli_For transportadora)
        {
            id = transportadora.IdMercos.isZero() ? (int?)null : transportadora.IdMercos;
            nome = transportadora.Nome;
            cidade = transportadora.Cidade;
            estado = transportadora.UF;
            // Only Fone1 is sent for a carrier, and only a deleted status excludes it.
            telefones = new[] { transportadora.Fone1 }.Where(i => i.isNotEmpty()).Select(i => new Responses.TelefoneMercos { numero = i }).ToList();
            excluido = transportadora.Status.isApagado();
            return this;
        }
    }

    /// <summary>
    /// A customer's bill (title): document number, value, due date and, once paid, the payment date.
    /// </summary>
    public class FinanceiroContaRequest
    {
        public int? id { get; set; }
        public int cliente_id { get; set; }
        public string numero_documento { get; set; }
        public decimal valor { get; set; }
        public DateTime data_vencimento { get; set; }
        public DateTime? data_pagamento { get; set; }
        public bool excluido { get; set; }

        /// <summary>
        /// The client's service id and the document number come from the caller, not from the bill.
        /// </summary>
        public FinanceiroContaRequest createFinanceiroContaRequest(Financeiro_Conta financeiroConta, int idMercosCliente, string numeroDoc)
        {
            id = financeiroConta.IdMercos.isZero() ? (int?)null : financeiroConta.IdMercos;
            cliente_id = idMercosCliente;
            numero_documento = numeroDoc;
            valor = financeiroConta.Valor;
            data_vencimento = financeiroConta.Vencimento;
            // A default Quitacao means the bill is unpaid and sends a null payment date, which the
            // serializer omits.
            data_pagamento = financeiroConta.Quitacao.isDefaultDate() ? (DateTime?)null : financeiroConta.Quitacao;
            excluido = financeiroConta.Status.isApagado();
            return this;
        }
    }

    /// <summary>
    /// The invoicing of an order: how much and when.
    /// </summary>
    public class FaturamentoRequest
    {
        public int pedido_id { get; set; }
        public decimal valor_faturado { get; set; }
        public DateTime data_faturamento { get; set; }

        public FaturamentoRequest create(Movimento movimento, decimal valorFaturado)
        {
            // The order must already exist in the service; its IdMercos is the order id.
            pedido_id = movimento.IdMercos;
            valor_faturado = valorFaturado;
            // With no effective date the invoicing date is the moment this request is built.
            data_faturamento = movimento.Efetivado_Data.isDefaultDate() ? DateTime.Now : movimento.Efetivado_Data;
            return this;
        }
    }

    public class MovimentoRequest
    {
        /// <summary>
        /// The order status values the service sends.
        /// </summary>
        public enum STATUS_PEDIDO_MERCOS
        {
            /// <summary>
            /// Only two statuses are declared, 0 and 2, each with its readable name in Description.
            /// </summary>
            [Description("Cancelado")]
            CANCELADO = 0,
            [Description("Pendente de faturamento")]
            PENDENTE_DE_FATURAMENTO = 2
        }
    }

    /// <summary>
    /// A status of the company's own (a movement situation) created in the service.
    /// </summary>
    public class StatusPedidoCustomizadoRequest
    {
        public string nome { get; set; }

        /// <summary>
        /// Only the name is sent; the service's id for the new status comes back in IdMercos.
        /// </summary>
        public static StatusPedidoCustomizadoRequest create(SituacaoMovimentoMercosViewModel situacao) => new StatusPedidoCustomizadoRequest { nome = situacao.SituacaoNome };
    }

    /// <summary>
    /// Puts an order in one of the company's own statuses.
    /// </summary>
    public class AlterarStatusPedidoMercosRequest
    {
        public int status_customizado_id { get; set; }
        public string nome { get; set; }

        /// <summary>
        /// idStatus is the service's id of a custom status, and nome is sent along with it.
        /// </summary>
        public static AlterarStatusPedidoMercosRequest create(int idStatus, string nome) => new AlterarStatusPedidoMercosRequest { status_customizado_id = idStatus, nome = nome };
    }
}
