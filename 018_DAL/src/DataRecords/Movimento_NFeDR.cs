/*
 * Adds to Movimento_NFeDR an unaliased index/fill pair that maps each row's key, integration data
 * and access key onto an integration view model.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class Movimento_NFeDR : DALCore.DataRecords.Movimento_NFeCoreDR
    {

        public void buildIndexPendente(SqlDataReader dr)
        {
            // Must run against the reader before fillPendente, which reads these three indexes.
            Ide = SqlFunction.getIndex(() => Ide, dr);
            DadoIntegracao = SqlFunction.getIndex(() => DadoIntegracao, dr);
            Chave_Acesso = SqlFunction.getIndex(() => Chave_Acesso, dr);
        }

        public Entity.Models.View.BotXmlViewModels.MovimentoNfeForIntegracaoViewModel fillPendente(SqlDataReader dr)
        {
            var ret = new Entity.Models.View.BotXmlViewModels.MovimentoNfeForIntegracaoViewModel();
            ret.Ide                 = dr.toGuid(Ide);
            ret.DadoIntegracao      = dr.toString(DadoIntegracao);
            ret.ChaveAcesso         = dr.toString(Chave_Acesso);
            return ret;
        }
    }

}
