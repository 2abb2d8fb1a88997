using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds search, login, table-view, vehicle and full-join column mappings for Funcionario on top
    /// of the core record.
    /// </summary>
    public class FuncionarioDR : DALCore.DataRecords.FuncionarioCoreDR
    {
        /// <summary>
        /// Call before fillForSearch on the same reader, since fill reads the column positions
        /// stored here.
        /// </summary>
        public void buildIndexForSearch(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Permissao_GrupoDR.buildIndex(dr);
        }

        public Funcionario fillForSearch(SqlDataReader dr)
        {
            Funcionario o = fill(dr);
            o.Permissao_Grupo = Permissao_GrupoDR.fill(dr);
            return o;
        }

        public void buildIndexForLogin(SqlDataReader dr) => buildIndex(dr);

        public Funcionario fillForLogin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Maps only the nickname column, so fillMesaWrapperForGourmet_MesaView returns a
        /// Funcionario with every other field left at its default.
        /// </summary>
        public void buildIndexMesaWrapperForMesaView(SqlDataReader dr, string alias = null)
        {
            Apelido = SqlFunction.getIndex(() => Apelido, dr, alias);
        }

        public Funcionario fillMesaWrapperForGourmet_MesaView(SqlDataReader dr)
        {
            Funcionario o = new Funcionario();
            o.Apelido = dr.toString(Apelido);
            return o;
        }

        public void buildIndexJoinVeiculo(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            VeiculoDR.buildIndex(dr);
        }

        public Funcionario fillJoinVeiculo(SqlDataReader dr)
        {
            Funcionario o = fill(dr);
            o.Veiculo = VeiculoDR.fill(dr);
            return o;
        }

        /// <summary>
        /// Builds on buildIndexJoin, so fillFullJoin must start from fillJoin to read the same
        /// column set.
        /// </summary>
        public void buildIndexFullJoin(SqlDataReader dr, string alias = null)
        {
            buildIndexJoin(dr, alias);
            FuncionarioFuncaoDR.buildIndex(dr);
            FuncionarioSetorDR.buildIndex(dr);
            JornadaTrabalhoCoreDR.buildIndex(dr);
            FotoCoreDR.buildIndex(dr);
            SetorDR.buildIndex(dr);
        }

        public Funcionario fillFullJoin(SqlDataReader dr)
        {
            Funcionario o = fillJoin(dr);
            o.FuncionarioFuncao = FuncionarioFuncaoDR.fill(dr);
            o.FuncionarioSetor = FuncionarioSetorDR.fill(dr);
            o.JornadaTrabalho = JornadaTrabalhoCoreDR.fill(dr);
            o.Foto = FotoCoreDR.fill(dr);
            o.Setor = SetorDR.fill(dr);
            return o;
        }

        public FuncionarioDR() { }
    }
}
