using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using ProdutoEnumerators = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

namespace BLL.Reports
{
    public class RelLucratividadeBLL
    {
        static MovimentoRepository db = new MovimentoRepository();

        public static List<RelLucratividade> listLucratividadeAgrupada(LucratividadeRelatorioParameter parameter)
        {
            DAL.Reports.RelLucratividadeDAL data = new DAL.Reports.RelLucratividadeDAL();
            data.select = $@"{SqlField.get(() => data.tbl.MovimentoDR.Tipo)},
                           {SqlField.get(() => data.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => data.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => data.tbl.Movimento_ProdutoDR.Produto__Codigo_Grade)},
                           {SqlFunction.getSum(() => data.tbl.Qtde, field: $"CASE {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Qtde)} ELSE  {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END")},
                           {SqlFunction.getSum(() => data.tbl.Valor, field: $"CASE {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Valor_Final)} ELSE  {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END")},
                           {SqlFunction.getSum(() => data.tbl.Custo, field: $"CASE {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Tipo)} WHEN '{Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()}' THEN {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Total_Custo)} ELSE  {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Total_Custo)} * - 1 END")}";
            data.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.inner, data.tbl.MovimentoDR.TABLE_ALIAS, () => data.tbl.Movimento_ProdutoDR.Movimento__Ide, () => data.tbl.MovimentoDR.Ide, data.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.inner, data.tbl.ProdutoDR.TABLE_ALIAS, () => data.tbl.Movimento_ProdutoDR.Produto__Ide, () => data.tbl.ProdutoDR.Ide)} ";
            data.where = $@"{SqlFilter.equal(() => data.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => data.tbl.MovimentoDR.Efetivado)} AND 
                          {SqlFilter.equal(() => data.tbl.MovimentoDR.Desefetivado)} AND 
                          {SqlFilter.notEqual(() => data.tbl.MovimentoDR.Status)} AND 
                          {SqlFilter.inForString(() => data.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => data.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            data.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Registro.Status.NENHUM.toInt()),
            };
            data.groupby = $@"{SqlField.tableAndField(() => data.tbl.MovimentoDR.Sequencia)},
                            {SqlField.tableAndField(() => data.tbl.MovimentoDR.Tipo)},
                            {SqlField.tableAndField(() => data.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => data.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => data.tbl.Movimento_ProdutoDR.Produto__Codigo_Grade)}";
            if (parameter.agrupamento.Equals(Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator.Classe))
            {
                data.select = $"{data.select}, {SqlField.tableAndField(() => data.tbl.ClasseDR.Codigo)} AS {SqlField.asTableAndField(() => data.tbl.Codigo)}, {SqlField.tableAndField(() => data.tbl.ClasseDR.Nome)} AS {SqlField.asTableAndField(() => data.tbl.Nome)}";
                data.join = $"{data.join}{SqlJoin.join(SqlJoin.TIPO_JOIN.left, data.tbl.ClasseDR.TABLE_ALIAS, () => data.tbl.ProdutoDR.Classe__Ide, () => data.tbl.ClasseDR.Ide)}";
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.ClasseDR.Codigo)}, {SqlField.tableAndField(() => data.tbl.ClasseDR.Nome)}";
            }
            else if (parameter.agrupamento.Equals(Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator.Subclasse))
            {
                data.select = $"{data.select}, {SqlField.tableAndField(() => data.tbl.SubclasseDR.Codigo)} AS {SqlField.asTableAndField(() => data.tbl.Codigo)}, {SqlField.tableAndField(() => data.tbl.SubclasseDR.Nome)} AS {SqlField.asTableAndField(() => data.tbl.Nome)}";
                data.join = $"{data.join}{SqlJoin.join(SqlJoin.TIPO_JOIN.left, data.tbl.SubclasseDR.TABLE_ALIAS, () => data.tbl.ProdutoDR.Subclasse__Ide, () => data.tbl.SubclasseDR.Ide)}";
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.SubclasseDR.Codigo)}, {SqlField.tableAndField(() => data.tbl.SubclasseDR.Nome)}";
            }
            else if (parameter.agrupamento.Equals(Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator.Grupo))
            {
                data.select = $"{data.select}, {SqlField.tableAndField(() => data.tbl.GrupoDR.Codigo)} AS {SqlField.asTableAndField(() => data.tbl.Codigo)}, {SqlField.tableAndField(() => data.tbl.GrupoDR.Nome)} AS {SqlField.asTableAndField(() => data.tbl.Nome)}";
                data.join = $"{data.join}{SqlJoin.join(SqlJoin.TIPO_JOIN.left, data.tbl.GrupoDR.TABLE_ALIAS, () => data.tbl.ProdutoDR.Grupo__Ide, () => data.tbl.GrupoDR.Ide)}";
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.GrupoDR.Codigo)}, {SqlField.tableAndField(() => data.tbl.GrupoDR.Nome)}";
            }
            else if (parameter.agrupamento.Equals(Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator.Familia))
            {
                data.select = $"{data.select}, {SqlField.tableAndField(() => data.tbl.FamiliaDR.Codigo)} AS {SqlField.asTableAndField(() => data.tbl.Codigo)}, {SqlField.tableAndField(() => data.tbl.FamiliaDR.Nome)} AS {SqlField.asTableAndField(() => data.tbl.Nome)}";
                data.join = $"{data.join}{SqlJoin.join(SqlJoin.TIPO_JOIN.left, data.tbl.FamiliaDR.TABLE_ALIAS, () => data.tbl.ProdutoDR.Familia__Ide, () => data.tbl.FamiliaDR.Ide)}";
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.FamiliaDR.Codigo)}, {SqlField.tableAndField(() => data.tbl.FamiliaDR.Nome)}";
            }
            else if (parameter.agrupamento.Equals(Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator.Marca))
            {
                data.select = $"{data.select}, {SqlField.tableAndField(() => data.tbl.MarcaDR.Codigo)} AS {SqlField.asTableAndField(() => data.tbl.Codigo)}, {SqlField.tableAndField(() => data.tbl.MarcaDR.Nome)} AS {SqlField.asTableAndField(() => data.tbl.Nome)}";
                data.join = $"{data.join}{SqlJoin.join(SqlJoin.TIPO_JOIN.left, data.tbl.MarcaDR.TABLE_ALIAS, () => data.tbl.ProdutoDR.Marca, () => data.tbl.MarcaDR.Ide)}";
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.MarcaDR.Codigo)}, {SqlField.tableAndField(() => data.tbl.MarcaDR.Nome)}";
            }
            if (parameter.TipoPesquisaData.Equals(ResumoTipoPesquisaDataMovimentoEnumerator.DataEmissao))
            {
                data.where = $"{data.where} AND {SqlFilter.betweenOnlyDate(() => data.tbl.MovimentoDR.Data, aliasForDataIN: "IN", aliasForDataFN: "FN")}";
                data.param.Add(SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                data.param.Add(SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.MovimentoDR.Data)}";
            }
            else if (parameter.TipoPesquisaData.Equals(ResumoTipoPesquisaDataMovimentoEnumerator.EfetivacaoData))
            {
                data.where = $"{data.where} AND {SqlFilter.betweenOnlyDate(() => data.tbl.MovimentoDR.Efetivado_Data, aliasForDataIN: "IN", aliasForDataFN: "FN")}";
                data.param.Add(SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Efetivado_Data, "IN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                data.param.Add(SqlDbParameter.create(SqlFilter.get(() => data.tbl.MovimentoDR.Efetivado_Data, "FN"), System.Data.SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                data.groupby = $"{data.groupby}, {SqlField.tableAndField(() => data.tbl.MovimentoDR.Efetivado_Data)}";
            }
            List<RelLucratividade> result = data.listJoinGroupBy();
            if (parameter.TabelaPrecoCusto.Ide.isNotEmpty())
            {
                foreach (RelLucratividade r in result)
                {
                    decimal custo = ProdutoPrecoBLL.get(r.Produto__Ide, parameter.TabelaPrecoCusto.Ide).Preco.getRound();
                    r.Custo = custo * r.Qtde;
                    r.Lucro = r.Valor - r.Custo;
                }
            }
            var result2 = result.ToList().GroupBy(x => x.Codigo).Select(k => new RelLucratividade
            {
                Codigo = k.First().Codigo,
                Nome = k.First().Nome.isEmpty() ? "Não informado" : k.First().Nome,
                Qtde = k.Sum(y => y.Qtde),
                Valor = k.Sum(y => y.Valor),
                Custo = k.Sum(y => y.Custo),
                Lucro = k.Sum(y => y.Lucro)
            }).ToList();

            if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Quantidade)) result2 = result2.OrderByDescending(x => x.Qtde).ToList();
            else if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Nome)) result2 = result2.OrderBy(x => x.Nome).ToList();
            else if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Lucratividade)) result2 = result2.OrderByDescending(x => x.Lucro).ToList();
            else if (parameter.orderBy.Equals(OrderByPesquisaLucratividadeEnumaretor.Valor)) result2 = result2.OrderByDescending(x => x.Valor).ToList();


            decimal tVendas = result2.Sum(x => x.Qtde);
            decimal tValor = result2.Sum(x => x.Valor);
            decimal tCusto = result2.Sum(x => x.Custo);
            decimal tLucro = result2.Sum(x => x.Lucro);
            IList<RelLucratividade> listFinal = new List<RelLucratividade>();
            foreach (RelLucratividade r in result2)
            {
                if (tVendas.isNotZero()) r.Vendas_Perc = tVendas.getPercentual_Do_Valor(r.Qtde);
                if (tValor.isNotZero()) r.Valor_Perc = tValor.getPercentual_Do_Valor(r.Valor);
                if (r.Valor.isNotZero()) r.Lucro_Perc = r.Valor.getPercentual_Do_Valor(r.Lucro);
                if (tLucro.isNotZero()) r.Perc_Total = tLucro.getPercentual_Do_Valor(r.Lucro);
                listFinal.Add(r);
            }
            List<RelLucratividade> list = result2.ToList();
            return list;
        }
        public static List<RelLucratividade> getLucratividadeAgrupadaGrafico(LucratividadeAgrupadaGraficoRelatorioParameter parameter)
        {
            List<RelLucratividade> list = new List<RelLucratividade>();
            List<RelLucratividade> result = listLucratividadeAgrupada(parameter);

            if (result.Count <= parameter.QtdeMaximaDeAgrupamento) return result;
            decimal somaValorOutros = 0;
            for (int c = 0; c <= result.Count - 1; c++)
            {
                if (c <= parameter.QtdeMaximaDeAgrupamento - 1) list.Add(result[c]);
                else somaValorOutros += result[c].Valor;
            }
            RelLucratividade resultOutros = new RelLucratividade
            {
                Nome = "Outros",
                Valor = somaValorOutros
            };
            list.Add(resultOutros);
            return list;
        }
    }
}
