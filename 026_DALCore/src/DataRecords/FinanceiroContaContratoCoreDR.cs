/*
 * Maps FinanceiroContaContrato entities to and from the FinanceiroContaContrato table through the
 * DataRecord base class. Each int field does two jobs: its name, passed in a lambda to the
 * SqlField, SqlFilter and SqlFunction helpers, gives the column text, and its value, set by
 * buildIndex, holds that column's position in a SqlDataReader. So buildIndex or buildIndexJoin
 * must run on a reader before fill or fillJoin reads its rows. The insert, update and parameter
 * builders produce matching column lists, placeholders and values, and the join variants extend
 * reading to the linked FinanceiroContaDR record.
 */
namespace DALCore.DataRecords
{
    using Entity;
    using DALCore.Databases;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using DALCore.Databases.SqlRecords;
    using Util;
    using Util.Extensions;

    public class FinanceiroContaContratoCoreDR : DataRecord<FinanceiroContaContrato>
    {
        /// <summary>
        /// Holds the reader position of the Ide column after buildIndex; before that it is 0, the
        /// default for every int field here.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected, indexed and filled, but it is absent from the insert columns, the update
        /// assignments and the parameters, so saves never write it.
        /// </summary>
        public int Id;
        public int DataAlteracao;
        public int FinanceiroConta__Ide;
        public int DiaBase;
        public int Intervalo;
        public int TipoIntervalo;
        public int DataInicioContrato;
        public int DataFimContrato;
        public int SituacaoContrato;
        public int UltimaGeracao;
        public int Status;
        public int Sequencia;
        public int TipoRecebivel;
        public int SaveWeb;

        /// <summary>
        /// Used by fillJoin and buildIndexJoin, which call it without a null check, so it must be
        /// assigned before either join method runs.
        /// </summary>
        public Financeiro_ContaCoreDR FinanceiroContaDR;
        public Cli_ForCoreDR CliForDR;

        public override string PK
        {
            get
            {
                // The key condition is built from the Ide field's name, so renaming the field
                // changes the column the key refers to.
                return SqlFilter.equalOnlyField<int>(() => Ide);
            }
        }

        public override string DataAlteracaoForSave
        {
            get
            {
                // The save condition on DataAlteracao comes from SqlFilter.lessOnlyField, the same
                // helper pattern PK uses with equalOnlyField.
                return SqlFilter.lessOnlyField<int>(() => DataAlteracao);
            }
        }

        public override string TABLE_NAME { get; } = "FinanceiroContaContrato";

        /// <summary>
        /// Unlike TABLE_NAME, this value carries the class name as the SQL alias, so text aliased
        /// this way can qualify columns with FinanceiroContaContratoCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "FinanceiroContaContrato AS FinanceiroContaContratoCoreDR";

        public override SqlParameter[] getParameters(FinanceiroContaContrato obj)
        {
            // Builds one parameter per written column, 14 in all, named through SqlFilter.get like
            // the placeholders in allInsertValues, so both lists must change together. The
            // SqlDbType given here sets how each entity value is sent, e.g. Ide as
            // UniqueIdentifier and SaveWeb as Bit.
            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => FinanceiroConta__Ide), SqlDbType.UniqueIdentifier, obj.FinanceiroConta__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => DiaBase), SqlDbType.Int, obj.DiaBase),
                SqlDbParameter.create(SqlFilter.get<int>(() => Intervalo), SqlDbType.Int, obj.Intervalo),
                SqlDbParameter.create(SqlFilter.get<int>(() => TipoIntervalo), SqlDbType.Int, obj.TipoIntervalo),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataInicioContrato), SqlDbType.DateTime, obj.DataInicioContrato),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataFimContrato), SqlDbType.DateTime, obj.DataFimContrato),
                SqlDbParameter.create(SqlFilter.get<int>(() => SituacaoContrato), SqlDbType.Int, obj.SituacaoContrato),
                SqlDbParameter.create(SqlFilter.get<int>(() => UltimaGeracao), SqlDbType.DateTime, obj.UltimaGeracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => Sequencia), SqlDbType.Int, obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get<int>(() => TipoRecebivel), SqlDbType.VarChar, obj.TipoRecebivel),
                SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                
            };
            return parameters;
        }

        public override string allInsert()
        {
            // The column list for an insert, in the same order as the placeholders from
            // allInsertValues; adding a column means adding it here, there and in getParameters.
            return $@"
                    {SqlField.onlyField<int>(() => Ide)},
                    {SqlField.onlyField<int>(() => DataAlteracao)},
                    {SqlField.onlyField<int>(() => FinanceiroConta__Ide)},
                    {SqlField.onlyField<int>(() => DiaBase)},
                    {SqlField.onlyField<int>(() => Intervalo)},
                    {SqlField.onlyField<int>(() => TipoIntervalo)},
                    {SqlField.onlyField<int>(() => DataInicioContrato)},
                    {SqlField.onlyField<int>(() => DataFimContrato)},
                    {SqlField.onlyField<int>(() => SituacaoContrato)},
                    {SqlField.onlyField<int>(() => UltimaGeracao)},
                    {SqlField.onlyField<int>(() => Status)},
                    {SqlField.onlyField<int>(() => Sequencia)},
                    {SqlField.onlyField<int>(() => TipoRecebivel)},
                    {SqlField.onlyField<int>(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            // The placeholders pair up by position with the columns from allInsert and take their
            // values from the parameters getParameters creates under the same names.
            return $@"
                    {SqlFilter.get<int>(() => Ide)},
                    {SqlFilter.get<int>(() => DataAlteracao)},
                    {SqlFilter.get<int>(() => FinanceiroConta__Ide)},
                    {SqlFilter.get<int>(() => DiaBase)},
                    {SqlFilter.get<int>(() => Intervalo)},
                    {SqlFilter.get<int>(() => TipoIntervalo)},
                    {SqlFilter.get<int>(() => DataInicioContrato)},
                    {SqlFilter.get<int>(() => DataFimContrato)},
                    {SqlFilter.get<int>(() => SituacaoContrato)},
                    {SqlFilter.get<int>(() => UltimaGeracao)},
                    {SqlFilter.get<int>(() => Status)},
                    {SqlFilter.get<int>(() => Sequencia)},
                    {SqlFilter.get<int>(() => TipoRecebivel)},
                    {SqlFilter.get<int>(() => SaveWeb)}
                    ";
        }

        public override string allUpdateValues()
        {
            // Builds one assignment per column, Ide included, for the SET part of an update; the
            // row to change is chosen separately, such as through PK.
            return $@"
                    {SqlFilter.equalOnlyField<int>(() => Ide)},
                    {SqlFilter.equalOnlyField<int>(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField<int>(() => FinanceiroConta__Ide)},
                    {SqlFilter.equalOnlyField<int>(() => DiaBase)},
                    {SqlFilter.equalOnlyField<int>(() => Intervalo)},
                    {SqlFilter.equalOnlyField<int>(() => TipoIntervalo)},
                    {SqlFilter.equalOnlyField<int>(() => DataInicioContrato)},
                    {SqlFilter.equalOnlyField<int>(() => DataFimContrato)},
                    {SqlFilter.equalOnlyField<int>(() => SituacaoContrato)},
                    {SqlFilter.equalOnlyField<int>(() => UltimaGeracao)},
                    {SqlFilter.equalOnlyField<int>(() => Status)},
                    {SqlFilter.equalOnlyField<int>(() => Sequencia)},
                    {SqlFilter.equalOnlyField<int>(() => TipoRecebivel)},
                    {SqlFilter.equalOnlyField<int>(() => SaveWeb)}
                    ";
        }

        public override FinanceiroContaContrato fill(SqlDataReader dr)
        {
            // Reads the current row by the positions stored in the fields, so the reader must have
            // the column set buildIndex saw; without buildIndex every field is 0 and each read
            // targets the first column.
            FinanceiroContaContrato obj = new FinanceiroContaContrato();
            // If buildIndex found Ide at position 0 and DiaBase at position 4, this reads
            // dr.toGuid(0) and the DiaBase line reads dr.toInt(4).
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.FinanceiroConta__Ide = dr.toGuid(FinanceiroConta__Ide);
            obj.DiaBase = dr.toInt(DiaBase);
            obj.Intervalo = dr.toInt(Intervalo);
            obj.TipoIntervalo = dr.toInt(TipoIntervalo);
            obj.DataInicioContrato = dr.toDateTime(DataInicioContrato);
            obj.DataFimContrato = dr.toDateTime(DataFimContrato);
            obj.SituacaoContrato = dr.toInt(SituacaoContrato);
            obj.UltimaGeracao = dr.toDateTime(UltimaGeracao);
            obj.Status = dr.toInt(Status);
            obj.Sequencia = dr.toInt(Sequencia);
            // TipoRecebivel is read as a string, matching the VarChar parameter that getParameters
            // sends for it.
            obj.TipoRecebivel = dr.toString(TipoRecebivel);
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }

        public override FinanceiroContaContrato fillJoin(SqlDataReader dr)
        {
            // The base columns are read first, then the linked account is read from the same row
            // by FinanceiroContaDR, whose positions buildIndexJoin set.
            FinanceiroContaContrato obj = fill(dr);
            obj.FinanceiroConta = FinanceiroContaDR.fillJoin(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Looks up each column by the field's name and the optional alias and stores the
            // returned position in that same field, overwriting any earlier lookup.
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            FinanceiroConta__Ide = SqlFunction.getIndex<int>(() => FinanceiroConta__Ide, dr, alias);
            DiaBase = SqlFunction.getIndex<int>(() => DiaBase, dr, alias);
            Intervalo = SqlFunction.getIndex<int>(() => Intervalo, dr, alias);
            TipoIntervalo = SqlFunction.getIndex<int>(() => TipoIntervalo, dr, alias);
            DataInicioContrato = SqlFunction.getIndex<int>(() => DataInicioContrato, dr, alias);
            DataFimContrato = SqlFunction.getIndex<int>(() => DataFimContrato, dr, alias);
            SituacaoContrato = SqlFunction.getIndex<int>(() => SituacaoContrato, dr, alias);
            UltimaGeracao = SqlFunction.getIndex<int>(() => UltimaGeracao, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            Sequencia = SqlFunction.getIndex<int>(() => Sequencia, dr, alias);
            TipoRecebivel = SqlFunction.getIndex<int>(() => TipoRecebivel, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The nested record gets the same alias, so both sets of columns are looked up under
            // one alias on the same reader.
            buildIndex(dr, alias);
            FinanceiroContaDR.buildIndexJoin(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // The select list covers all 15 columns, Id included, each qualified by alias when one
            // is passed; buildIndex locates columns by name, so their order here can change
            // without breaking reads.
            return $@"
                {SqlField.get<int>(() => Ide, alias)},
                {SqlField.get<int>(() => Id, alias)},
                {SqlField.get<int>(() => DataAlteracao, alias)},
                {SqlField.get<int>(() => FinanceiroConta__Ide, alias)},
                {SqlField.get<int>(() => DiaBase, alias)},
                {SqlField.get<int>(() => Intervalo, alias)},
                {SqlField.get<int>(() => TipoIntervalo, alias)},
                {SqlField.get<int>(() => DataInicioContrato, alias)},
                {SqlField.get<int>(() => DataFimContrato, alias)},
                {SqlField.get<int>(() => SituacaoContrato, alias)},
                {SqlField.get<int>(() => UltimaGeracao, alias)},
                {SqlField.get<int>(() => Status, alias)},
                {SqlField.get<int>(() => Sequencia, alias)},
                {SqlField.get<int>(() => TipoRecebivel, alias)},
                {SqlField.get<int>(() => SaveWeb, alias)}
                ";
        }
    }
}
