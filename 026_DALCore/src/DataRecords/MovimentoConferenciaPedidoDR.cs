using Entity;
using DALCore.DataRecords;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Camada Record para baseada em SQLParameters.
    /// Classe do Record referente a Tabela MovimentoConferenciaPedido.
    /// <para>Para modificações, crie/modifique o arquivo copiando o nome da tabela: MovimentoConferenciaPedidoDR.cs</para>
    /// </summary>
    public class MovimentoConferenciaPedidoDR : MovimentoConferenciaPedidoCoreDR
    {
        public new FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();

        /// <summary>
        /// Atualiza os índices do SqlDataReader com o objeto MovimentoConferenciaPedido.
        /// </summary>
        /// <param name="alias">Alias é o 'apelido' da tabela nas querys para evitar conflitos de nomes em querys com JOIN.</param>
        public void buildIndexJoinFuncionario(SqlDataReader dr, string alias = null)
        {
            // Sets the ordinals that fill in fillJoinFuncionario depends on. Call this once per
            // reader before filling any row.
            buildIndex(dr);
            FuncionarioDR.buildIndex(dr);
        }

        /// <summary>
        /// Preenche e retorna MovimentoConferenciaPedido com o retorno do SqlDataReader.
        /// NÃO deve ser utilizado buildIndex.
        /// </summary>
        public MovimentoConferenciaPedido fillJoinFuncionario(SqlDataReader dr)
        {
            // This relies on buildIndexJoinFuncionario having set the ordinals first. Calling
            // buildIndex between rows is not needed, since the ordinals stay the same for the
            // whole reader.
            MovimentoConferenciaPedido ret = this.fill(dr);
            // This uses this class's own FuncionarioDR, so its ordinals come from
            // buildIndexJoinFuncionario.
            ret.ConferidoPor = FuncionarioDR.fill(dr);
            return ret;
        }
    }
}
