using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Collections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// What the sales by customer and commission reports share: the product lines of a branch's
    /// posted sales and returns in a period, the product classification filter, and the
    /// sale-or-return sign of a sum.
    /// </summary>
    static class RelVendasPostadasFiltro
    {
        /// <summary>
        /// Posted (not reversed, not deleted) sales and returns of the branch, dated (by their
        /// posting date with porEfetivacao) within the period's days, and their entry or exit
        /// product lines. Its parameters go into param.
        /// </summary>
        public static string vendas(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, List<SqlParameter> param, ReportBaseColletion reportBase, bool porEfetivacao = false)
        {
            Expression<Func<int>> data = porEfetivacao ? () => mov.Efetivado_Data : () => mov.Data;
            param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => mov.Filial__Codigo), SqlDbType.Int, reportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(data, "IN"), SqlDbType.DateTime, reportBase.DateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(data, "FN"), SqlDbType.DateTime, reportBase.DateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => mov.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => mov.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => mov.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            });
            return $@"{SqlFilter.equal(() => mov.Filial__Codigo)} AND
                      {SqlFilter.betweenOnlyDate(data)} AND
                      {SqlFilter.equal(() => mov.Efetivado)} AND
                      {SqlFilter.equal(() => mov.Desefetivado)} AND
                      {SqlFilter.notEqual(() => mov.Status)} AND
                      {SqlFilter.inForString(() => mov.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                      {SqlFilter.inForString(() => item.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
        }

        /// <summary>
        /// The sales of a commission report: by their posting date when the date type is the
        /// posting one (Data e hora efetivado), else by their date; of the seller chosen (in the
        /// item's seller field given, the first seller's by default) and of the product chosen.
        /// </summary>
        public static string comissoes(MovimentoCoreDR mov, Movimento_ProdutoCoreDR item, List<SqlParameter> param, Entity.Parameters.Reports.Comercial.RelComissaoParameter parameter, Expression<Func<int>> vendedor = null)
        {
            vendedor = vendedor ?? (() => item.Vendedor__Ide);
            var where = vendas(mov, item, param, parameter.ReportBase, parameter.TipoData.Equals(TipoData.DataHoraEfetivado));
            if (parameter.Vendedor?.Ide.isNotEmpty() == true)
            {
                where += $" AND {SqlFilter.equal(vendedor)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(vendedor), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.Produto?.Ide.isNotEmpty() == true)
            {
                where += $" AND {SqlFilter.equal(() => item.Produto__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => item.Produto__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
            }
            return where;
        }

        /// <summary>
        /// Each classification level chosen (a code, or the brand's Ide) filters the products; none
        /// chosen gives an empty text.
        /// </summary>
        public static string classificacao(ProdutoCoreDR produto, List<SqlParameter> param, ClassificacaoCollection classificacao)
        {
            string where = string.Empty;
            void codigo(Expression<Func<int>> campo, int valor)
            {
                if (valor.isZero()) return;
                where += $" AND {SqlFilter.equal(campo)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(campo), SqlDbType.Int, valor));
            }
            codigo(() => produto.Classe, classificacao.Classe.Codigo);
            codigo(() => produto.Subclasse, classificacao.Subclasse.Codigo);
            codigo(() => produto.Grupo, classificacao.Grupo.Codigo);
            codigo(() => produto.Familia, classificacao.Familia.Codigo);
            if (classificacao.Marca.Ide.isNotEmpty())
            {
                where += $" AND {SqlFilter.equal(() => produto.Marca)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => produto.Marca), SqlDbType.UniqueIdentifier, classificacao.Marca.Ide));
            }
            return where;
        }

        /// <summary>The field as it counts: as it is on a sale, negative on a return.</summary>
        public static string comSinal(MovimentoCoreDR mov, string campo)
            => $"CASE {SqlField.tableAndField(() => mov.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {campo} ELSE {campo} * - 1 END";
    }
}
