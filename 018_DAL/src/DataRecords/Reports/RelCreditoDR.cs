/*
 * Serves two row shapes with one RelCreditos type: buildIndex and fill map statement entries,
 * while buildIndexJoin and fillJoin map a balance per customer. Unlike the other report records,
 * the indices are stored in the nested records' own int fields, such as
 * Financeiro_ContaDR.Vencimento, so those instances hold state. Each fill must follow its own
 * index step: fill after buildIndex, and fillJoin after buildIndexJoin.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The store credit reports: the statement entries (the customer's receivables) and, grouped by
    /// customer, the balance that the BLL sums under this record's Saldo_Final.
    /// </summary>
    public class RelCreditoDR : DataRecord<RelCreditos>
    {
        /// <summary>
        /// This is the only index kept on the record itself; the others live in the nested records.
        /// </summary>
        public int Saldo_Final;

        public Financeiro_ContaDR Financeiro_ContaDR = new Financeiro_ContaDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        /// <summary>
        /// Each of these throws NotImplementedException when called.
        /// </summary>
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelCreditos obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        // The statement entries.
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each lambda names the field it overwrites. No alias is passed, so an alias given by
            // the caller is ignored.
            Financeiro_ContaDR.Vencimento = SqlFunction.getIndex(() => Financeiro_ContaDR.Vencimento, dr);
            Financeiro_ContaDR.DataCompetencia = SqlFunction.getIndex(() => Financeiro_ContaDR.DataCompetencia, dr);
            Financeiro_ContaDR.Descricao = SqlFunction.getIndex(() => Financeiro_ContaDR.Descricao, dr);
            Financeiro_ContaDR.Plano_Conta__Codigo = SqlFunction.getIndex(() => Financeiro_ContaDR.Plano_Conta__Codigo, dr);
            Financeiro_ContaDR.Valor_Final = SqlFunction.getIndex(() => Financeiro_ContaDR.Valor_Final, dr);
        }

        /// <summary>
        /// Example: if only buildIndexJoin ran, the five Financeiro_ContaDR indices are still 0,
        /// and every getter here receives index 0.
        /// </summary>
        public override RelCreditos fill(SqlDataReader dr) => new RelCreditos
        {
            Vencimento = dr.toDateTime(Financeiro_ContaDR.Vencimento),
            DataCompetencia = dr.toDateTime(Financeiro_ContaDR.DataCompetencia),
            Descricao = dr.toString(Financeiro_ContaDR.Descricao),
            Plano_Conta__Codigo = dr.toInt(Financeiro_ContaDR.Plano_Conta__Codigo),
            Valor = dr.toDecimal(Financeiro_ContaDR.Valor_Final)
        };

        // The balance of each customer.
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // These indices are written into Cli_ForDR's own fields and leave the
            // Financeiro_ContaDR indices untouched, so both shapes can be indexed on one instance.
            Cli_ForDR.Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr);
            Cli_ForDR.Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr);
            Saldo_Final = SqlFunction.getIndex(() => Saldo_Final, dr);
        }

        /// <summary>
        /// The customer code is read as long. Saldo_Final is the only value read through an index
        /// kept on this record.
        /// </summary>
        public override RelCreditos fillJoin(SqlDataReader dr) => new RelCreditos
        {
            ClienteNome = dr.toString(Cli_ForDR.Nome),
            ClienteCodigo = dr.toLong(Cli_ForDR.Codigo),
            Saldo_Final = dr.toDecimal(Saldo_Final)
        };
    }
}
