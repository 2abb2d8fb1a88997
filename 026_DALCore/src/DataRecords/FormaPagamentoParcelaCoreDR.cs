/*
 * Maps rows of the FormaPagamentoParcela table to FormaPagamentoParcela entities and builds the
 * SQL column lists, insert and update fragments, and typed parameters for them. As in the other
 * records, each int field is passed to the SQL helpers as a lambda expression and later holds a
 * reader column ordinal set by buildIndex. So buildIndex must run against a reader before fill
 * maps its rows. Id is only read: it appears in allFields, buildIndex and fill but in no insert,
 * update or parameter list, so its value comes from the database. This record has no nested
 * records, so the join methods do the same as the plain ones.
 */
namespace DALCore.DataRecords {
    using DALCore.Databases;
    using Entity;
    using System;
    using Util.Extensions;
    using DALCore.Databases.SqlRecords;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Data;

    public class FormaPagamentoParcelaCoreDR : DataRecord<FormaPagamentoParcela> {
        public override string TABLE_NAME { get; } = "FormaPagamentoParcela";
        public override string TABLE_ALIAS { get; } = "FormaPagamentoParcela AS FormaPagamentoParcelaCoreDR";
        /// <summary>
        /// The key condition uses Ide, not Id, so saves and lookups identify a row by its Guid.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField((() => Ide));

        /// <summary>
        /// The condition is built on DataAlteracao alone.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField((() => DataAlteracao));

        /// <summary>
        /// Ten parameters, one per written column. JurosPerc and JurosValor go as Decimal and are
        /// read back with toDecimal. Id has no parameter because it is never written.
        /// </summary>
        public override SqlParameter[] getParameters(FormaPagamentoParcela obj) => new SqlParameter[] {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => FormaPagamento__Ide), SqlDbType.UniqueIdentifier, obj.FormaPagamento__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Parcela), SqlDbType.Int, obj.Parcela),
            SqlDbParameter.create(SqlFilter.get(() => JurosTipo), SqlDbType.Int, obj.JurosTipo),
            SqlDbParameter.create(SqlFilter.get(() => JurosPerc), SqlDbType.Decimal, obj.JurosPerc),
            SqlDbParameter.create(SqlFilter.get(() => JurosValor), SqlDbType.Decimal, obj.JurosValor),
            SqlDbParameter.create(SqlFilter.get(() => ImprimirResumoTicket), SqlDbType.Bit, obj.ImprimirResumoTicket),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),

            };

        /// <summary>
        /// Columns and values pair by position in an INSERT, so this list must match
        /// allInsertValues in order and count: ten entries, Id excluded.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => FormaPagamento__Ide)},
                    {SqlField.onlyField(() => Parcela)},
                    {SqlField.onlyField(() => JurosTipo)},
                    {SqlField.onlyField(() => JurosPerc)},
                    {SqlField.onlyField(() => JurosValor)},
                    {SqlField.onlyField(() => ImprimirResumoTicket)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => FormaPagamento__Ide)},
                    {SqlFilter.get(() => Parcela)},
                    {SqlFilter.get(() => JurosTipo)},
                    {SqlFilter.get(() => JurosPerc)},
                    {SqlFilter.get(() => JurosValor)},
                    {SqlFilter.get(() => ImprimirResumoTicket)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Ide is reassigned along with the other columns. Id is left out, so an update never
        /// changes it.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => FormaPagamento__Ide)},
                    {SqlFilter.equalOnlyField(() => Parcela)},
                    {SqlFilter.equalOnlyField(() => JurosTipo)},
                    {SqlFilter.equalOnlyField(() => JurosPerc)},
                    {SqlFilter.equalOnlyField(() => JurosValor)},
                    {SqlFilter.equalOnlyField(() => ImprimirResumoTicket)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// These fields hold column ordinals for the current reader, set by buildIndex, and are 0
        /// before that.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id has an ordinal and is read, but it is not part of any write list.
        /// </summary>
        public int Id;
        public int FormaPagamento__Ide;
        public int Parcela;
        public int JurosTipo;
        public int JurosPerc;
        public int JurosValor;
        public int ImprimirResumoTicket;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;

        /// <summary>
        /// Each conversion must match the column's SQL type. For example, ImprimirResumoTicket and
        /// SaveWeb are read as bools because they are written as Bit.
        /// </summary>
        public override FormaPagamentoParcela fill(SqlDataReader dr) {
            var obj = new FormaPagamentoParcela();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.FormaPagamento__Ide = dr.toGuid(FormaPagamento__Ide);
            obj.Parcela = dr.toInt(Parcela);
            obj.JurosTipo = dr.toInt(JurosTipo);
            obj.JurosPerc = dr.toDecimal(JurosPerc);
            obj.JurosValor = dr.toDecimal(JurosValor);
            obj.ImprimirResumoTicket = dr.toBool(ImprimirResumoTicket);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }

        /// <summary>
        /// This record has no related entity to fill, so a join read gives the same object as fill.
        /// </summary>
        public override FormaPagamentoParcela fillJoin(SqlDataReader dr) {
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// The alias must match the one used in allFields when the query was built, so each lookup
        /// finds the qualified column name and stores its ordinal.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            FormaPagamento__Ide = SqlFunction.getIndex(() => FormaPagamento__Ide, dr, alias);
            Parcela = SqlFunction.getIndex(() => Parcela, dr, alias);
            JurosTipo = SqlFunction.getIndex(() => JurosTipo, dr, alias);
            JurosPerc = SqlFunction.getIndex(() => JurosPerc, dr, alias);
            JurosValor = SqlFunction.getIndex(() => JurosValor, dr, alias);
            ImprimirResumoTicket = SqlFunction.getIndex(() => ImprimirResumoTicket, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// This record has no nested records, so join indexing only needs its own columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// This selects eleven columns, including Id, which is why buildIndex and fill can read Id
        /// while the write lists cannot.
        /// </summary>
        public override string allFields(string alias = null) {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => FormaPagamento__Ide, alias)},
                {SqlField.get(() => Parcela, alias)},
                {SqlField.get(() => JurosTipo, alias)},
                {SqlField.get(() => JurosPerc, alias)},
                {SqlField.get(() => JurosValor, alias)},
                {SqlField.get(() => ImprimirResumoTicket, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
