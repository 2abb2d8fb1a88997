/*
 * Holds database helpers and order-versus-entry checks for movements. updateCamposNfe and
 * getIdentificadoresDfe each build a MovimentoDAL by setting its column text, filter and parameter
 * list, then call the DAL method that runs the statement, keyed by the movement's Ide. The two
 * filtrar methods take an order movement and an entry movement. They copy matched entry quantities
 * and prices, plus the given margins, onto the order's grouped products. They return the products
 * whose quantity or price check passes one of the enabled flags.
 */
using DAL;
using DAL.DataRecords;
using DALCore;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Writes the audit fields, TokenBridge and the five fiscal-document identifiers of one
        /// movement, matched by its Ide. The Ide parameter is in the list although not in the field
        /// text, because the where clause refers to it.
        /// </summary>
        public static void updateCamposNfe(Movimento movimento)
        {
            MovimentoDAL db = new MovimentoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.Save_Machine_Name) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.Save_Machine_Mac) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.TokenBridge) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.Save_Versao) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.MDFeIdentificador) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.NFe_Identificador) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.CFeIdentificador) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.NFCe_Identificador) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.NFSeIdentificador);

            // Parameters are appended to db.param rather than replacing it, so any parameters the
            // DAL already holds stay in place.
            List<SqlParameter> paramList = db.param;
            paramList.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao),          SqlDbType.DateTime,         movimento.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Save_Machine_Name),       SqlDbType.VarChar,          movimento.Save_Machine_Name),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Save_Machine_Mac),        SqlDbType.VarChar,          movimento.Save_Machine_Mac),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.TokenBridge),             SqlDbType.UniqueIdentifier, movimento.TokenBridge),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Save_Versao),             SqlDbType.VarChar,          movimento.Save_Versao),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.MDFeIdentificador),       SqlDbType.UniqueIdentifier, movimento.MDFeIdentificador),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFe_Identificador),       SqlDbType.UniqueIdentifier, movimento.NFe_Identificador),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.CFeIdentificador),        SqlDbType.UniqueIdentifier, movimento.CFeIdentificador),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFCe_Identificador),      SqlDbType.UniqueIdentifier, movimento.NFCe_Identificador),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Ide),                     SqlDbType.UniqueIdentifier, movimento.Ide),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFSeIdentificador),       SqlDbType.UniqueIdentifier, movimento.NFSeIdentificador),
            });

            // Only the row whose Ide equals movimento.Ide is updated; field, parameters and where
            // are all set before updateField runs.
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";

            db.updateField();
        }

        /// <summary>
        /// Reads back the five fiscal-document identifiers for the movement's Ide, skipping a row
        /// whose Status equals EXCLUIDO; the returned Movimento comes from
        /// MovimentoDAL.getIdentificadoresDfe.
        /// </summary>
        public static Movimento getIdentificadoresDfe(Movimento movimento)
        {
            MovimentoDAL db = new MovimentoDAL();

            db.select = SqlField.@get(() => db.tbl.MDFeIdentificador) + @", 
                           " + SqlField.@get(() => db.tbl.NFe_Identificador) + @", 
                           " + SqlField.@get(() => db.tbl.CFeIdentificador) + @", 
                           " + SqlField.@get(() => db.tbl.NFCe_Identificador) + @",
                           " + SqlField.@get(() => db.tbl.NFSeIdentificador);

            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            // Here the parameter list is replaced, not appended as in updateCamposNfe; Status is
            // bound as an int to EXCLUIDO for the notEqual filter.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Ide),    SqlDbType.UniqueIdentifier, movimento.Ide),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Status), SqlDbType.Int,              Registro.Status.EXCLUIDO.toInt()),
            };

            return db.getIdentificadoresDfe();
        }

        /// <summary>
        /// Quantity check of an order against an entry. qtdePassou, qtdeConferido and qtdeFaltou
        /// enable outcomes for order products, and qtdeNaoEncontrado enables the outcome for entry
        /// products absent from the order. A product is added once per passing check, so with
        /// several flags true it may appear more than once.
        /// </summary>
        public static List<Movimento_Produto> filtrarProdutosQtdeConferenciaPedido(
            Movimento movimentoPedido,
            Movimento movimentoEntrada,
            int tipoCalculo,
            decimal margemQtdeAceitavel,
            decimal margemFracionadoAceitavel,
            bool qtdePassou,
            bool qtdeConferido,
            bool qtdeFaltou,
            bool qtdeNaoEncontrado)
        {
            List<Movimento_Produto> lstMovimentoProdutoConferenciaRetorno = new List<Movimento_Produto>();

            foreach (var produtoPedido in movimentoPedido.ProdutosAgrupadosConferenciaEntrada())
            {
                // Only grouped entry products with the same product Ide are applied. Each match
                // assigns rather than adds, so with more than one match the last one's quantity
                // and price remain.
                foreach (var item in movimentoEntrada.ProdutosAgrupadosConferenciaEntrada().Where(produto => produto.Produto.Ide.Equals(produtoPedido.Produto.Ide)))
                {
                    produtoPedido.Linha = movimentoEntrada.ConferenciaProdutoOnlyNaoCancelado.Where(produto => produto.Produto.Ide.Equals(produtoPedido.Produto.Ide)).First().Linha; // Duas Notas diffentes com o mesmo produto, id gera linha duplicada.
                    // The entry quantity counts only when the entry has an empty
                    // MovimentoConferenciaPedido__Ide; otherwise it contributes 0.
                    produtoPedido.QtdePedidoConferenciaAtual = movimentoEntrada.MovimentoConferenciaPedido__Ide.isEmpty() ? item.Qtde : 0;
                    // COM_IMPOSTO selects Valor_Final_Unitario; any other tipoCalculo selects
                    // Valor_Unit.
                    produtoPedido.ValorPedidoConferenciaAtual = tipoCalculo.Equals(ConferenciaPedidoConfig.Imposto.COM_IMPOSTO.toInt()) ? item.Valor_Final_Unitario : item.Valor_Unit;
                    produtoPedido.MargemQtdeDifPedidoAtual = margemQtdeAceitavel;
                    produtoPedido.MargemFracionadoDifPedidoAtual = margemFracionadoAceitavel;
                }

                // Adds QtdeConferenciaPedido to the current quantity. Example: entry Qtde 8 with
                // an empty MovimentoConferenciaPedido__Ide and QtdeConferenciaPedido 2 gives 10;
                // with that identifier set it gives 0 + 2 = 2. If no entry product matched,
                // nothing was assigned above, and QtdeConferenciaPedido is added to whatever the
                // field already held.
                produtoPedido.QtdePedidoConferenciaAtual += produtoPedido.QtdeConferenciaPedido;

                if (qtdePassou   && produtoPedido.isQtdePassou()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
                if (qtdeConferido&& produtoPedido.isQtdeConfere()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
                if (qtdeFaltou   && produtoPedido.isQtdeFaltou()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
            }

            // Entry products not present in the order (no ordered line of the same product);
            // ToList() fixes the set before Qtde is changed inside the loop.
            var produtosPedido = movimentoPedido.ProdutosAgrupadosConferenciaEntrada().Select(i => i.Produto.Ide).ToList();
            foreach (var produtoEntrada in movimentoEntrada.ProdutosAgrupadosConferenciaEntrada().Where(produto => !produtosPedido.Contains(produto.Produto.Ide)).ToList())
            {
                produtoEntrada.Linha = movimentoEntrada.ConferenciaProdutoOnlyNaoCancelado.Where(produto => produto.Produto.Ide.Equals(produtoEntrada.Produto.Ide)).First().Linha; // Duas Notas diffentes com o mesmo produto, id gera linha duplicada.
                // The entry quantity moves into QtdePedidoConferenciaAtual and Qtde becomes 0, as
                // the product has no order line. Example: Qtde 5 and QtdeConferenciaPedido 1 give
                // 6, with Qtde 0.
                produtoEntrada.QtdePedidoConferenciaAtual = produtoEntrada.Qtde + produtoEntrada.QtdeConferenciaPedido;
                produtoEntrada.Qtde = 0;
                produtoEntrada.ValorPedidoConferenciaAtual = tipoCalculo.Equals(ConferenciaPedidoConfig.Imposto.COM_IMPOSTO.toInt()) ? produtoEntrada.Valor_Final_Unitario : produtoEntrada.Valor_Unit;

                // These products are judged only by isQtdeNaoConsta, and only when
                // qtdeNaoEncontrado is set; no margins are assigned to them.
                if (qtdeNaoEncontrado && produtoEntrada.isQtdeNaoConsta()) lstMovimentoProdutoConferenciaRetorno.Add(produtoEntrada);
            }

            return lstMovimentoProdutoConferenciaRetorno;
        }


        /// <summary>
        /// Price check. For each grouped order product it totals the matching non-cancelled entry
        /// lines and derives an average unit price. It returns the products passing the enabled
        /// valorConfere, qtdeMaiorPreco or qtdeMenorPreco checks; a product may be added more than
        /// once.
        /// </summary>
        public static List<Movimento_Produto> filtrarProdutosValorConferenciaPedido(
            Movimento movimentoPedido,
            Movimento movimentoEntrada,
            int tipoCalculo,
            decimal margemValorAceitavel,
            decimal margemFracionadoAceitavel,
            bool valorConfere,
            bool qtdeMaiorPreco,
            bool qtdeMenorPreco)
        {
            List<Movimento_Produto> lstMovimentoProdutoConferenciaRetorno = new List<Movimento_Produto>();

            foreach (var produtoPedido in movimentoPedido.ProdutosAgrupadosToPrint())
            {
                // Unlike the quantity check, this reads individual non-cancelled entry lines
                // rather than grouped ones. It accumulates with +=, so QtdePedidoConferenciaAtual
                // and TotalPedidoConferenciaAtual build on whatever the order product already
                // held.
                foreach (var produtoEntrada in movimentoEntrada.ConferenciaProdutoOnlyNaoCancelado.Where(produto => produto.Produto.Ide.Equals(produtoPedido.Produto.Ide)))
                {
                    // First cannot fail here, since the loop body only runs when this same filter
                    // has at least one match.
                    produtoPedido.Linha = movimentoEntrada.ConferenciaProdutoOnlyNaoCancelado.Where(produto => produto.Produto.Ide.Equals(produtoPedido.Produto.Ide)).First().Linha; // Duas Notas diffentes com o mesmo produto, id gera linha duplicada.
                    produtoPedido.QtdePedidoConferenciaAtual += produtoEntrada.Qtde;
                    // With COM_IMPOSTO the line's Valor_Final is added; otherwise Qtde times
                    // Valor_Unit is added.
                    produtoPedido.TotalPedidoConferenciaAtual += tipoCalculo.Equals(ConferenciaPedidoConfig.Imposto.COM_IMPOSTO.toInt()) ? produtoEntrada.Valor_Final : produtoEntrada.Qtde * produtoEntrada.Valor_Unit;
                    produtoPedido.MargemValorDifPedidoAtual = margemValorAceitavel;
                    produtoPedido.MargemFracionadoDifPedidoAtual = margemFracionadoAceitavel;
                }

                // Average unit price is total divided by quantity. It is skipped when quantity is
                // not above zero, which avoids a division by zero, and ValorPedidoConferenciaAtual
                // then keeps its prior value. Example without COM_IMPOSTO: lines of 2 at 10 and 3
                // at 12 give 56 / 5 = 11.2.
                if (produtoPedido.QtdePedidoConferenciaAtual.isGreaterThanZero())
                    produtoPedido.ValorPedidoConferenciaAtual = produtoPedido.TotalPedidoConferenciaAtual / produtoPedido.QtdePedidoConferenciaAtual;

                if (valorConfere && produtoPedido.isValorConfere()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
                if (qtdeMaiorPreco && produtoPedido.isValorMaiorPreco()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
                if (qtdeMenorPreco && produtoPedido.isValorMenorPreco()) lstMovimentoProdutoConferenciaRetorno.Add(produtoPedido);
            }

            return lstMovimentoProdutoConferenciaRetorno;
        }

    }
}
