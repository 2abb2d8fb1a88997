/*
 * Reads manifest-recipient rows into two view models. buildIndexForBotXml and fillForBotXml form
 * one pair, which covers the identifier, issue and authorization dates, access key, the three XML
 * texts and the integration data. buildIndexPendente and fillPendente form a lighter pair that
 * touches only Ide and DadoIntegracao. Each pair stores column indexes in this record's own
 * fields, so the matching build method must run before its fill method on the same reader.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.BotXmlViewModels;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ManifestoDestinatarioDR : DALCore.DataRecords.ManifestoDestinatarioCoreDR
    {
        #region Metodos
        public void buildIndexForBotXml(SqlDataReader dr)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr);
            this.DataEmissao = SqlFunction.getIndex(() => DataEmissao, dr);
            this.ChaveAcesso = SqlFunction.getIndex(() => ChaveAcesso, dr);
            this.XmlDocumento = SqlFunction.getIndex(() => XmlDocumento, dr);
            this.XmlAutorizacao = SqlFunction.getIndex(() => XmlAutorizacao, dr);
            this.XmlCancelamento = SqlFunction.getIndex(() => XmlCancelamento, dr);
            this.DadoIntegracao = SqlFunction.getIndex(() => DadoIntegracao, dr);
            this.DataAutorizacao = SqlFunction.getIndex(() => DataAutorizacao, dr);
        }
        public ManifestoDestinatarioXmlViewModel fillForBotXml(SqlDataReader dr)
        {
            ManifestoDestinatarioXmlViewModel objeto = new ManifestoDestinatarioXmlViewModel();

            objeto.Ide = dr.toGuid(this.Ide);
            objeto.DataEmissao = dr.toDateTime(DataEmissao);
            objeto.ChaveAcesso = dr.toString(ChaveAcesso);
            objeto.XmlDocumento = dr.toString(XmlDocumento);
            objeto.XmlAutorizacao = dr.toString(XmlAutorizacao);
            objeto.XmlCancelamento = dr.toString(XmlCancelamento);
            objeto.DadoIntegracao = dr.toString(DadoIntegracao);
            objeto.DataAutorizacao = dr.toDateTime(DataAutorizacao);

            return objeto;
        }
        /// <summary>
        /// Only Ide and DadoIntegracao are re-indexed here. The other index fields keep the values
        /// from any earlier build, so fillForBotXml should not follow this method.
        /// </summary>
        public void buildIndexPendente(SqlDataReader dr)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr);
            this.DadoIntegracao = SqlFunction.getIndex(() => DadoIntegracao, dr);
        }
        public MovimentoNfeForIntegracaoViewModel fillPendente(SqlDataReader dr)
        {
            MovimentoNfeForIntegracaoViewModel objeto = new MovimentoNfeForIntegracaoViewModel();

            objeto.Ide = dr.toGuid(this.Ide);
            objeto.DadoIntegracao = dr.toString(DadoIntegracao);

            return objeto;
        } 
        #endregion
    }
}
