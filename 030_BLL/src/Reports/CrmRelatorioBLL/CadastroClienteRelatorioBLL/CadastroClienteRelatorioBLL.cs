using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;

namespace BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL
{
    public class CadastroClienteRelatorioBLL
    {
        /// <summary>
        /// The customers of the mailing list, filtered as the customer register report's parameter
        /// (ClienteRelatorioParameter) filters them: the reminder date range always; the birthday
        /// (day and month), group, city, seller and movement period only when given (a default
        /// date, a blank entity or null leaves that filter out).
        /// </summary>
        public static List<Cli_For> listMala_Direta(Cli_For.TIPO tipo, DateTime dataNascimento, Grupo_Mala_Direta grupo, Cidades cidade, ClienteRelatorioParameter.ORDEM ordem,
            DateTime dataLembreteInicial, DateTime dataLembreteFinal, Funcionario funcionario, DateTime? dataMovimentacaoInicial, DateTime? dataMovimentacaoFinal, bool showOnlyAtivos)
        {
            Cli_ForDAL db = new Cli_ForDAL();
            db.select = db.tbl.selectForRelatorioCliente();
            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.between(() => db.tbl.DataLembrete)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.INATIVO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataLembrete, "IN"), SqlDbType.DateTime, dataLembreteInicial.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataLembrete, "FN"), SqlDbType.DateTime, dataLembreteFinal.Date.AddDays(1).AddMilliseconds(-3))
            };

            if (!tipo.Equals(Cli_For.TIPO.Todos))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Tipo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo.toStringDescription()));
            }

            if (dataNascimento.Date != Util.Tool.getDefaultDateTime().Date)
            {
                db.where += $" AND {SqlFilter.dayEqual(() => db.tbl.Nascimento)} AND {SqlFilter.monthEqual(() => db.tbl.Nascimento, null, "mesNasc")}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nascimento), SqlDbType.Int, dataNascimento.Day));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nascimento, "mesNasc"), SqlDbType.Int, dataNascimento.Month));
            }

            if (grupo != null && grupo.Codigo > 0)
            {
                db.where += $" AND EXISTS (SELECT 1 FROM Cli_For_Grupo_Mala_Direta g WHERE g.Cli_For__Ide = {SqlField.tableAndField(() => db.tbl.Ide)} AND g.Grupo_Mala_Direta = @grupoMalaDireta AND g.Status <> @grupoStatus)";
                db.param.Add(SqlDbParameter.create("@grupoMalaDireta", SqlDbType.Int, grupo.Codigo));
                db.param.Add(SqlDbParameter.create("@grupoStatus", SqlDbType.Int, Status.INATIVO.toInt()));
            }

            if (cidade != null && cidade.Cod_Cidade > 0)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Cidade)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cidade), SqlDbType.VarChar, cidade.Cidade));
            }

            if (funcionario != null && funcionario.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Vendedor_Obrigatorio__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor_Obrigatorio__Ide), SqlDbType.UniqueIdentifier, funcionario.Ide));
            }

            if (dataMovimentacaoInicial.HasValue && dataMovimentacaoFinal.HasValue)
            {
                db.where += $" AND EXISTS (SELECT 1 FROM Movimento m WHERE m.Cli_For__Ide = {SqlField.tableAndField(() => db.tbl.Ide)} AND m.Data BETWEEN @movimentacaoInicial AND @movimentacaoFinal)";
                db.param.Add(SqlDbParameter.create("@movimentacaoInicial", SqlDbType.DateTime, dataMovimentacaoInicial.Value.Date));
                db.param.Add(SqlDbParameter.create("@movimentacaoFinal", SqlDbType.DateTime, dataMovimentacaoFinal.Value.Date.AddDays(1).AddMilliseconds(-3)));
            }

            if (showOnlyAtivos)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Inativo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            switch (ordem)
            {
                case ClienteRelatorioParameter.ORDEM.CODIGO: db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo); break;
                case ClienteRelatorioParameter.ORDEM.DIA_NASCIMENTO: db.orderby = $"MONTH({SqlField.tableAndField(() => db.tbl.Nascimento)}), DAY({SqlField.tableAndField(() => db.tbl.Nascimento)})"; break;
                case ClienteRelatorioParameter.ORDEM.BAIRRO: db.orderby = SqlOrderBy.ascending(() => db.tbl.Bairro); break;
                case ClienteRelatorioParameter.ORDEM.CIDADE: db.orderby = SqlOrderBy.ascending(() => db.tbl.Cidade); break;
                case ClienteRelatorioParameter.ORDEM.CONTATO: db.orderby = SqlOrderBy.ascending(() => db.tbl.Contato); break;
                case ClienteRelatorioParameter.ORDEM.LEMBRETE: db.orderby = SqlOrderBy.ascending(() => db.tbl.DataLembrete); break;
                default: db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome); break;
            }

            return db.listOrderBy(dr => db.tbl.buildForRelatorioCliente(dr), db.tbl.fillForRelatorioCliente);
        }
    }
}
