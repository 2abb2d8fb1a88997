using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Collections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// What the reports of the sales by product window share: the posted sales (and returns, where a
    /// report nets them) of the branch in the period, the product columns the product reports list,
    /// and the sale-or-return sign of a sum.
    /// </summary>
    static class RelVendasFiltro
    {
        /// <summary>
        /// Posted (not reversed, not deleted) movements of the given operation types, of the branch
        /// (all when none is chosen), of the checked operations (all when none is) and, with porData,
        /// dated within the period's days. Its parameters go into param.
        /// </summary>
        public static string vendas(MovimentoCoreDR mov, List<SqlParameter> param, ReportBaseColletion reportBase, List<int> operacoes, List<string> tiposOperacao, bool porData = true)
        {
            var where = $@"{SqlFilter.equal(() => mov.Efetivado)} AND
                           {SqlFilter.equal(() => mov.Desefetivado)} AND
                           {SqlFilter.notEqual(() => mov.Status)} AND
                           {SqlFilter.inForString(() => mov.Tipo_Operacao, tiposOperacao)}";
            param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Efetivado), SqlDbType.Bit, true));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Desefetivado), SqlDbType.Bit, false));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));

            if (porData)
                where += $" AND {periodo(() => mov.Data, param, reportBase.DateRange.StartDate, reportBase.DateRange.EndDate)}";

            if (reportBase.Filial.Codigo.isNotZero())
            {
                where += $" AND {SqlFilter.equal(() => mov.Filial__Codigo)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Filial__Codigo), SqlDbType.Int, reportBase.Filial.Codigo));
            }

            // Operation codes go into the SQL as an inline list, as in RelVendasBLL.
            if (operacoes.Any())
                where += $" AND {SqlFilter.inForInt(() => mov.Operacao__Codigo, operacoes)}";

            return where;
        }

        /// <summary>
        /// The field within the period: by its days (porDia), else by the date and time given. Its
        /// two parameters go into param.
        /// </summary>
        public static string periodo<T>(Expression<Func<T>> campo, List<SqlParameter> param, DateTime inicio, DateTime fim, bool porDia = true)
        {
            param.Add(SqlDbParameter.create(SqlFilter.get(campo, "IN"), SqlDbType.DateTime, inicio));
            param.Add(SqlDbParameter.create(SqlFilter.get(campo, "FN"), SqlDbType.DateTime, fim));
            return porDia ? SqlFilter.betweenOnlyDate(campo) : SqlFilter.between(campo);
        }

        /// <summary>Sales and returns, the two operation types the product reports net.</summary>
        public static List<string> vendaOuDevolucao() => Movimento.tipoOperacaoVendaOuDevolucao();

        /// <summary>Sales only.</summary>
        public static List<string> venda() => new List<string> { Operacao.TIPO.VENDA.toStringDescription() };

        /// <summary>
        /// The field as it counts for the sales: as it is on a sale, negative on a return.
        /// </summary>
        public static string comSinal(MovimentoCoreDR mov, string campo)
            => $"(CASE {SqlField.tableAndField(() => mov.Tipo_Operacao)} WHEN '{Operacao.TIPO.VENDA.toStringDescription()}' THEN {campo} ELSE {campo} * -1 END)";

        /// <summary>
        /// The product's Ide, codes and name, as ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome reads
        /// them; with agrupar, the same columns for GROUP BY.
        /// </summary>
        public static string produto(ProdutoCoreDR p, bool agrupar = false)
        {
            var campos = new List<Expression<Func<int>>> { () => p.Ide, () => p.Codigo, () => p.Codigo_Ordenacao, () => p.Codigo_Fabricante1, () => p.Codigo_Fabricante1_Ordenacao,
                () => p.Codigo_Fabricante2, () => p.Codigo_Fabricante2_Ordenacao, () => p.Codigo_EAN, () => p.Codigo_EAN_Ordenacao, () => p.Nome };
            return string.Join(", ", campos.Select(i => agrupar ? SqlField.tableAndField(i) : SqlField.get(i)));
        }

        /// <summary>
        /// Orders a product report's rows as its Ordem asks: quantity and value highest first, code
        /// and name ascending; any other order keeps the query's.
        /// </summary>
        public static List<T> ordenar<T>(List<T> lista, Entity.Parameters.Reports.Comercial.RelVendaParameter.ORDEM_REL_VENDA ordem, Func<T, Produto> produto, Func<T, decimal> qtde, Func<T, decimal> valor)
        {
            switch (ordem)
            {
                case Entity.Parameters.Reports.Comercial.RelVendaParameter.ORDEM_REL_VENDA.QTDE: return lista.OrderByDescending(qtde).ToList();
                case Entity.Parameters.Reports.Comercial.RelVendaParameter.ORDEM_REL_VENDA.VALOR: return lista.OrderByDescending(valor).ToList();
                case Entity.Parameters.Reports.Comercial.RelVendaParameter.ORDEM_REL_VENDA.CODIGO: return lista.OrderBy(i => produto(i).getCodigo_PadraoFilialOrdenado).ToList();
                case Entity.Parameters.Reports.Comercial.RelVendaParameter.ORDEM_REL_VENDA.NOME: return lista.OrderBy(i => produto(i).getNome).ToList();
                default: return lista;
            }
        }
    }
}
