using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// Splits an XML line over the grades chosen for it: each grade gets a copy of the line
        /// with the product at that grade and its entry quantity, the values scaled to it; the
        /// copies take the line's place and the lines are numbered again.
        /// </summary>
        public static void splitMovimentoProduto(Movimento_Produto linha, List<Movimento_Produto> produtos, List<ProdutoGrade> grades, Produto produto)
        {
            var novas = grades.Select(grade =>
            {
                var mp = linha.deepCloneByExpressionTree();
                mp.Ide = Guid.NewGuid();
                mp.Produto = produto.deepCloneByExpressionTree();
                mp.Produto.SelectedGrade = grade;
                mp.recalculaValoresByNewQtde(grade.qtdeEntrada, linha.Qtde);
                mp.Qtde = grade.qtdeEntrada;
                return mp;
            }).ToList();
            int posicao = produtos.IndexOf(linha);
            produtos.RemoveAt(posicao);
            produtos.InsertRange(posicao, novas);
            for (int i = 0; i < produtos.Count; i++) produtos[i].Linha = i + 1;
        }

        /// <summary>A tax cell (ICMS, IPI, PIS, COFINS, FCP) takes no negative value, and a rate (p...) no more than 100%.</summary>
        public static void validCellToEditImposto(Movimento_Produto mp, string property, string fieldName, decimal valor) =>
            mp.validCellToEditImposto(property, fieldName, valor);

        /// <summary>The product's posted sale lines entered in the period (to the end of its last day).</summary>
        private static List<Movimento_Produto> listVendaByProduto(DateRangeVr dateRange, string codigoProduto)
        {
            var db = createDalPorOperacao(codigoProduto, Operacao.TIPO.VENDA);
            db.select = db.tbl.allFields();
            db.where += " AND " + SqlFilter.between(() => db.tbl.Data_Lancamento);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Lancamento, "IN"), SqlDbType.DateTime, dateRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Lancamento, "FN"), SqlDbType.DateTime, dateRange.EndDate.endOfDay()));
            return db.listJoin(dr => db.tbl.buildIndex(dr), db.tbl.fill);
        }

        /// <summary>The product's sales per day of the period (Data_Lancamento the day; Qtde and Valor_Final summed).</summary>
        public static List<Movimento_Produto> listGraficoDiarioVendaByProduto(DateRangeVr dateRange, string codigoProduto) =>
            listVendaByProduto(dateRange, codigoProduto).GroupBy(i => i.Data_Lancamento.Date)
                .Select(g => new Movimento_Produto { Data_Lancamento = g.Key, Qtde = g.Sum(i => i.Qtde), Valor_Final = g.Sum(i => i.Valor_Final) })
                .OrderBy(i => i.Data_Lancamento).ToList();

        /// <summary>The product's sales per hour of the day over the period (Complemento the hour, "08h").</summary>
        public static List<Movimento_Produto> listGraficoVendaByHora(DateRangeVr dateRange, string codigoProduto) =>
            listVendaByProduto(dateRange, codigoProduto).GroupBy(i => i.Data_Lancamento.Hour).OrderBy(g => g.Key)
                .Select(g => new Movimento_Produto { Complemento = g.Key.ToString("00") + "h", Qtde = g.Sum(i => i.Qtde), Valor_Final = g.Sum(i => i.Valor_Final) })
                .ToList();

        /// <summary>The daily sales summed per weekday, Sunday first (Complemento the weekday's name).</summary>
        public static List<Movimento_Produto> convertChartDiaSemana(List<Movimento_Produto> diario) =>
            diario.GroupBy(i => i.Data_Lancamento.DayOfWeek).OrderBy(g => g.Key)
                .Select(g => new Movimento_Produto { Complemento = new CultureInfo("pt-BR").DateTimeFormat.GetDayName(g.Key), Qtde = g.Sum(i => i.Qtde), Valor_Final = g.Sum(i => i.Valor_Final) })
                .ToList();
    }
}
