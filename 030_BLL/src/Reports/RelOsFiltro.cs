/*
 * Builds the SQL pieces the service order reports share: joinOs gives the join text from movements
 * to their service orders and customers, and where gives the filter text while adding each
 * matching SqlParameter to the list it is handed. Callers put both into one DAL object, so the
 * text and its parameters have to come from the same call and the same list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// The filters of the service order reports (RelOsParameter): the branch's service orders not
    /// deleted, by the date the window chose (opening, conclusion, forecast or withdrawal, whole
    /// days), of the customer, technician (a service item of his), type and situation chosen.
    /// </summary>
    public static class RelOsFiltro
    {
        /// <summary>
        /// The movements' service orders and customers (from the movements when no table comes before).
        /// </summary>
        public static string joinOs(MovimentoDR mov, Movimento_OSDR os, Cli_ForDR cliente, bool from = true) =>
            $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, os.TABLE_ALIAS, () => mov.Movimento_OS__Ide, () => os.Ide, from ? mov.TABLE_ALIAS : "")}
               {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, cliente.TABLE_ALIAS, () => mov.Cli_For__Ide, () => cliente.Ide)} ";

        /// <summary>
        /// Each condition is appended together with its parameter, keeping the text and the list in
        /// step; deleted movements are excluded, and ReportBase.Filial is read with no null check,
        /// so a report here needs a branch.
        /// </summary>
        public static string where(MovimentoDR mov, Movimento_OSDR os, List<SqlParameter> param, RelOsParameter parameter)
        {
            string where = SqlFilter.notEqual(() => mov.Status) + " AND " + SqlFilter.equal(() => mov.Filial__Codigo);
            param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo));

            System.Linq.Expressions.Expression<System.Func<int>> data;
            // Any TipoData other than the three listed, opening included, filters by
            // Cadastro_Data.
            switch (parameter.TipoData)
            {
                case Movimento_OS.TIPO_DATA_OS.CONCLUSAO: data = () => os.Data_Conclusao; break;
                case Movimento_OS.TIPO_DATA_OS.PREVISAO: data = () => os.Data_Prevista_Conclusao; break;
                case Movimento_OS.TIPO_DATA_OS.Retirada: data = () => os.Data_Retirada; break;
                default: data = () => os.Cadastro_Data; break;
            }
            var periodo = parameter.ReportBase.DateRange;
            where += " AND " + RelVendasFiltro.periodo(data, param, periodo.StartDate.Date, periodo.EndDate.Date);

            // Each optional filter is skipped when its object is null or its Ide empty, so an
            // empty choice keeps every order.
            if (parameter.Cliente != null && parameter.Cliente.Ide.isNotEmpty())
            {
                where += " AND " + SqlFilter.equal(() => mov.Cli_For__Ide);
                param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }
            if (parameter.TipoOs != null && parameter.TipoOs.Ide.isNotEmpty())
            {
                where += " AND " + SqlFilter.equal(() => os.OS_Tipo__Ide);
                param.Add(SqlDbParameter.create(SqlFilter.get(() => os.OS_Tipo__Ide), SqlDbType.UniqueIdentifier, parameter.TipoOs.Ide));
            }
            if (parameter.Situacao != null && parameter.Situacao.Ide.isNotEmpty())
            {
                where += " AND " + SqlFilter.equal(() => os.OS_Situacao__Ide);
                param.Add(SqlDbParameter.create(SqlFilter.get(() => os.OS_Situacao__Ide), SqlDbType.UniqueIdentifier, parameter.Situacao.Ide));
            }
            if (parameter.Tecnico != null && parameter.Tecnico.Ide.isNotEmpty())
            {
                // The technician filter keeps the movements having at least one item whose seller
                // (Vendedor__Ide) is that technician; the subquery names the item table and bare
                // fields, so it does not depend on the caller's joins or aliases, and it binds a
                // fixed parameter name.
                var item = new Movimento_ProdutoDR();
                where += " AND " + SqlField.tableAndField(() => mov.Ide) + " IN (SELECT " + SqlField.onlyField(() => item.Movimento__Ide) + " FROM " + item.TABLE_NAME +
                         " WHERE " + SqlField.onlyField(() => item.Vendedor__Ide) + " = @TecnicoRelOs)";
                param.Add(SqlDbParameter.create("@TecnicoRelOs", SqlDbType.UniqueIdentifier, parameter.Tecnico.Ide));
            }
            return where;
        }
    }
}
