/*
 * Maps each row of the settled-receivables commission query into a RelComissaoRecebiveisEfetivado.
 * buildIndex resolves ten column indices: eight through Financeiro_ContaDR members (settlement
 * date, kind, account type, situation, payable/receivable flag, both seller identifiers and the
 * amount settled) and two through AdministradoraCartaoDR (Tipo and Pix). fill reads each row with
 * those indices. Unlike several other report records, nothing is looked up through this record's
 * own fields, so the amount comes from an account column index. The join pair forwards to the
 * plain pair, and an index step has to run on the reader before either fill.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Reports;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The commissions on settled receivables report: the settled accounts grouped by kind, situation,
    /// salespeople and card administrator, with the amount settled that the BLL sums.
    /// </summary>
    public class RelComissoesRecebiveisEfetivadoDR : DataRecord<RelComissaoRecebiveisEfetivado>
    {
        /// <summary>
        /// Every field here holds a column index, not a value.
        /// </summary>
        public int iQuitacao;
        public int iTipo;
        public int iTipo_Conta;
        public int iSituacao;
        public int iPagar_Receber;
        public int iVendedor__Ide;
        public int iVendedor2__Ide;
        public int iAdministradoraCartao__Tipo;
        public int iAdministradoraCartao__Pix;
        public int iValor_Quitado;

        /// <summary>
        /// These instances are only named by the lookup lambdas; they carry no data.
        /// </summary>
        public Financeiro_ContaDR Financeiro_ContaDR = new Financeiro_ContaDR();
        public AdministradoraCartaoDR AdministradoraCartaoDR = new AdministradoraCartaoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        /// <summary>
        /// Each of these throws NotImplementedException when called.
        /// </summary>
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissaoRecebiveisEfetivado obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // All lookups pass the caller's alias, whether they name an account column or a card
            // administrator column.
            iQuitacao = SqlFunction.getIndex(() => Financeiro_ContaDR.Quitacao, dr, alias);
            iTipo = SqlFunction.getIndex(() => Financeiro_ContaDR.Tipo, dr, alias);
            iTipo_Conta = SqlFunction.getIndex(() => Financeiro_ContaDR.Tipo_Conta, dr, alias);
            iSituacao = SqlFunction.getIndex(() => Financeiro_ContaDR.Situacao, dr, alias);
            iPagar_Receber = SqlFunction.getIndex(() => Financeiro_ContaDR.Pagar_Receber, dr, alias);
            iVendedor__Ide = SqlFunction.getIndex(() => Financeiro_ContaDR.Vendedor__Ide, dr, alias);
            iVendedor2__Ide = SqlFunction.getIndex(() => Financeiro_ContaDR.Vendedor2__Ide, dr, alias);
            // Only these two indices come from AdministradoraCartaoDR; all the others come from
            // Financeiro_ContaDR.
            iAdministradoraCartao__Tipo = SqlFunction.getIndex(() => AdministradoraCartaoDR.Tipo, dr, alias);
            iAdministradoraCartao__Pix = SqlFunction.getIndex(() => AdministradoraCartaoDR.Pix, dr, alias);
            iValor_Quitado = SqlFunction.getIndex(() => Financeiro_ContaDR.Valor_Quitado, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelComissaoRecebiveisEfetivado fill(SqlDataReader dr)
        {
            var obj = new RelComissaoRecebiveisEfetivado();
            // The date uses toDateTime, while Tipo, Tipo_Conta, Situacao and Pagar_Receber are all
            // read as strings.
            obj.Quitacao = dr.toDateTime(iQuitacao);
            obj.Tipo = dr.toString(iTipo);
            obj.Tipo_Conta = dr.toString(iTipo_Conta);
            obj.Situacao = dr.toString(iSituacao);
            obj.Pagar_Receber = dr.toString(iPagar_Receber);
            // Vendedor and Vendedor2 are separate Guid columns, each resolved and read on its own.
            obj.Vendedor__Ide = dr.toGuid(iVendedor__Ide);
            obj.Vendedor2__Ide = dr.toGuid(iVendedor2__Ide);
            obj.AdministradoraCartao__Tipo = dr.toString(iAdministradoraCartao__Tipo);
            // Pix is the only flag in the row and is read with toBool.
            obj.AdministradoraCartao__Pix = dr.toBool(iAdministradoraCartao__Pix);
            // Example: if buildIndex never ran, this read and the nine above it all receive index
            // 0.
            obj.Valor_Quitado = dr.toDecimal(iValor_Quitado);
            return obj;
        }

        /// <summary>
        /// Forwards to fill, since buildIndexJoin resolves the same indices as buildIndex.
        /// </summary>
        public override RelComissaoRecebiveisEfetivado fillJoin(SqlDataReader dr) => fill(dr);
    }
}
