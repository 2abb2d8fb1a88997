/*
 * Maps FinanceiroContaContrato rows in two forms. The full join pairs each contract with its
 * Financeiro_Conta, read through fillJoinFull from the same row after both index steps have run
 * with one shared alias. The web form is a set of three steps: selectForWeb names fourteen
 * columns, buildIndexForWeb looks up their positions, and fillForWeb reads them into a new
 * contract. These three must change together.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class FinanceiroContaContratoDR : FinanceiroContaContratoCoreDR
    {

		#region Outros
		public Financeiro_ContaDR FinanceiroContaDR = new Financeiro_ContaDR();
		#endregion Outros

        #region FinanceiroContaContratoJoinFinanceiroContaCompleto
        /// <summary>
        /// Requires buildIndexJoinFinanceiroContaCompleto on this reader first. The base fill
        /// supplies the contract fields, and the nested record adds the account.
        /// </summary>
        public FinanceiroContaContrato fillJoinFinanceiroContaCompleto(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = this.fill(dr);
            obj.FinanceiroConta = FinanceiroContaDR.fillJoinFull(dr);
            return obj;
        }

        /// <summary>
        /// The alias is passed to both index steps, so contract and account columns are looked up
        /// with the same alias.
        /// </summary>
        public void buildIndexJoinFinanceiroContaCompleto(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            FinanceiroContaDR.buildIndexJoinFull(dr, alias);
        }
        #endregion FinanceiroContaContratoJoinFinanceiroContaCompleto

        #region FinanceiroContaContratoForWeb
        /// <summary>
        /// Builds the column list from SqlField.get for each field, separated by commas and with no
        /// trailing comma. Callers can place this text inside a larger statement.
        /// </summary>
        public string selectForWeb()
        {
            return
				$@"
                {SqlField.get(() => Ide)},
                {SqlField.get(() => DataAlteracao)},
                {SqlField.get(() => FinanceiroConta__Ide)},
                {SqlField.get(() => DiaBase)},
                {SqlField.get(() => Intervalo)},
                {SqlField.get(() => TipoIntervalo)},
                {SqlField.get(() => DataInicioContrato)},
                {SqlField.get(() => DataFimContrato)},
                {SqlField.get(() => SituacaoContrato)},
                {SqlField.get(() => UltimaGeracao)},
                {SqlField.get(() => TipoRecebivel)},
                {SqlField.get(() => Sequencia)},
                {SqlField.get(() => Status)},
                {SqlField.get(() => SaveWeb)}";
        }
        public void buildIndexForWeb(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = getIndex(() => Ide, dr);
            DataAlteracao = getIndex(() => DataAlteracao, dr);
            FinanceiroConta__Ide = getIndex(() => FinanceiroConta__Ide, dr);
            DiaBase = getIndex(() => DiaBase, dr);
            Intervalo = getIndex(() => Intervalo, dr);
            TipoIntervalo = getIndex(() => TipoIntervalo, dr);
            DataInicioContrato = getIndex(() => DataInicioContrato, dr);
            DataFimContrato = getIndex(() => DataFimContrato, dr);
            SituacaoContrato = getIndex(() => SituacaoContrato, dr);
            UltimaGeracao = getIndex(() => UltimaGeracao, dr);
            TipoRecebivel = getIndex(() => TipoRecebivel, dr);
            Sequencia = getIndex(() => Sequencia, dr);
            Status = getIndex(() => Status, dr);
            SaveWeb = getIndex(() => SaveWeb, dr);
        }
        /// <summary>
        /// Builds a fresh contract rather than using the base fill, so only these fourteen columns
        /// are set and other properties keep their defaults. TipoRecebivel is read as text, while
        /// the other codes are read as ints.
        /// </summary>
        public FinanceiroContaContrato fillForWeb(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = new FinanceiroContaContrato();

            obj.Ide = dr.toGuid(Ide);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.FinanceiroConta__Ide = dr.toGuid(FinanceiroConta__Ide);
            obj.DiaBase = dr.toInt(DiaBase);
            obj.Intervalo = dr.toInt(Intervalo);
            obj.TipoIntervalo = dr.toInt(TipoIntervalo);
            obj.DataInicioContrato = dr.toDateTime(DataInicioContrato);
            obj.DataFimContrato = dr.toDateTime(DataFimContrato);
            obj.SituacaoContrato = dr.toInt(SituacaoContrato);
            obj.UltimaGeracao = dr.toDateTime(UltimaGeracao);
            obj.TipoRecebivel = dr.toString(TipoRecebivel);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }
        #endregion FinanceiroContaContratoForWeb
    }
}
