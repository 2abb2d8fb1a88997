/*
 * Reads group operation permissions joined with their operation. buildIndexJoin indexes the base
 * columns and the operation's columns on the same reader, and fillJoin then builds the permission
 * and attaches an Operacao filled from the same row.
 */
namespace DAL.DataRecords
{
    using System.Linq.Expressions;
    using DALCore.Databases.SqlRecords;
    using DALCore.Databases;
    using DALCore.DataRecords;
    using Entity;
    using System.Data.SqlClient;
    using Util.Extensions;

    public class Permissao_Grupo_OperacaoDR : Permissao_Grupo_OperacaoCoreDR
    {
        /// <summary>
        /// The operation, joined on Operacao__Codigo; listJoin fills Operacao.
        /// </summary>
        public OperacaoDR OperacaoDR = new OperacaoDR();

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The alias applies only to the base columns; the operation columns are indexed
            // without it.
            OperacaoDR.buildIndex(dr);
        }

        public override Permissao_Grupo_Operacao fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Operacao = OperacaoDR.fill(dr);
            return obj;
        }
    }
}
