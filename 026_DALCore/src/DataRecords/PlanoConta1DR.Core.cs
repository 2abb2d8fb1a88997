/*
 * Maps the PlanoConta1 table to PlanoConta1 entities: it builds column lists, placeholder lists,
 * update assignments and SqlParameter arrays for writes, and turns SqlDataReader rows back into
 * objects. Reading is two steps: buildIndex or buildIndexJoin stores each column's reader index in
 * the matching int field, and fill or fillJoin then reads through those stored indexes. The join
 * variants also drive a PlanoConta2CoreDR instance on the same reader, so the related PlanoConta2
 * is loaded from the same row. All builders list the same thirteen columns in one order.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Adding or removing a column means changing getParameters, allInsert, allInsertValues,
    /// allUpdateValues, fill, buildIndex and allFields together, and keeping the same position in
    /// each.
    /// </summary>
    public class PlanoConta1CoreDR : DataRecord<PlanoConta1>
    {

        #region  Propriedades

        /// <summary>
        /// nameof yields the literal "PlanoConta1", so renaming the entity class also changes the
        /// table name used here.
        /// </summary>
        public override string TABLE_NAME { get; } = nameof(PlanoConta1);
        /// <summary>
        /// Carries the alias PlanoConta1CoreDR in the same text as the table name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "PlanoConta1 AS PlanoConta1CoreDR";
        /// <summary>
        /// Each record owns its own nested PlanoConta2 record, which holds its own column indexes.
        /// buildIndexJoin fills them and fillJoin reads through them.
        /// </summary>
        public PlanoConta2CoreDR PlanoConta2DR = new PlanoConta2CoreDR();
        #endregion

        #region  Indexadores de Campos

        /// <summary>
        /// These ints hold reader column indexes, not row values. They start at 0 until buildIndex
        /// assigns them, and they are overwritten on each buildIndex call.
        /// </summary>
        public int Ide;
        public int Codigo;
        public int PlanoConta2__Codigo;
        public int Nome;
        public int Fixo;
        public int Inativo;
        public int DataAlteracao;
        public int Status;
        public int Cor;
        public int NaoConsiderarDre;
        public int SaveWeb;
        public int PlanoConta2__Ide;
        public int IdIntegracao;
        #endregion

        #region  Propriedades com Filtros Básicos
         /// <summary>
         /// Key filter is an equality on Ide alone.
         /// </summary>
         public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Ide); } }

         /// <summary>
         /// Built with the less-only helper on DataAlteracao rather than with equality, unlike PK.
         /// </summary>
         public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField<int>(() => DataAlteracao); } }
        #endregion

        #region  Parâmetros

        /// <summary>
        /// Ide and PlanoConta2__Ide are sent as UniqueIdentifier, which matches fill reading them
        /// with toGuid. Fixo, Inativo, NaoConsiderarDre and SaveWeb are sent as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(PlanoConta1 obj)
        {
            // Parameter names come from the same SqlFilter.get calls that allInsertValues emits,
            // which keeps each placeholder matched to its parameter.
            var parameters = new[] { 
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => PlanoConta2__Codigo), System.Data.SqlDbType.Int, obj.PlanoConta2__Codigo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Fixo), System.Data.SqlDbType.Bit, obj.Fixo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Inativo), System.Data.SqlDbType.Bit, obj.Inativo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Status), System.Data.SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Cor), System.Data.SqlDbType.VarChar, obj.Cor),
                    SqlDbParameter.create(SqlFilter.get<int>(() => NaoConsiderarDre), System.Data.SqlDbType.Bit, obj.NaoConsiderarDre),
                    SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                    SqlDbParameter.create(SqlFilter.get<int>(() => PlanoConta2__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.PlanoConta2__Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => IdIntegracao), System.Data.SqlDbType.VarChar, obj.IdIntegracao)
                };

            return parameters;
        }
        #endregion

        #region  Filtros de Campos

        /// <summary>
        /// In an INSERT the column list pairs with allInsertValues by position. Moving one entry
        /// here without moving the same entry there would put values into the wrong columns.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField<int>(() => Ide)},
                    {SqlField.onlyField<int>(() => Codigo)},
                    {SqlField.onlyField<int>(() => PlanoConta2__Codigo)},
                    {SqlField.onlyField<int>(() => Nome)},
                    {SqlField.onlyField<int>(() => Fixo)},
                    {SqlField.onlyField<int>(() => Inativo)},
                    {SqlField.onlyField<int>(() => DataAlteracao)},
                    {SqlField.onlyField<int>(() => Status)},
                    {SqlField.onlyField<int>(() => Cor)},
                    {SqlField.onlyField<int>(() => NaoConsiderarDre)},
                    {SqlField.onlyField<int>(() => SaveWeb)},
                    {SqlField.onlyField<int>(() => PlanoConta2__Ide)},
                    {SqlField.onlyField<int>(() => IdIntegracao)}
                    ";
        }

        /// <summary>
        /// Emits the placeholder list in the same order as allInsert. getParameters must supply a
        /// parameter for every name produced here.
        /// </summary>
        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get<int>(() => Ide)},
                    {SqlFilter.get<int>(() => Codigo)},
                    {SqlFilter.get<int>(() => PlanoConta2__Codigo)},
                    {SqlFilter.get<int>(() => Nome)},
                    {SqlFilter.get<int>(() => Fixo)},
                    {SqlFilter.get<int>(() => Inativo)},
                    {SqlFilter.get<int>(() => DataAlteracao)},
                    {SqlFilter.get<int>(() => Status)},
                    {SqlFilter.get<int>(() => Cor)},
                    {SqlFilter.get<int>(() => NaoConsiderarDre)},
                    {SqlFilter.get<int>(() => SaveWeb)},
                    {SqlFilter.get<int>(() => PlanoConta2__Ide)},
                    {SqlFilter.get<int>(() => IdIntegracao)}
                    ";
        }

        /// <summary>
        /// Produces one equality assignment per column, including Ide itself, so an update rewrites
        /// all thirteen columns from the parameters.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField<int>(() => Ide)},
                    {SqlFilter.equalOnlyField<int>(() => Codigo)},
                    {SqlFilter.equalOnlyField<int>(() => PlanoConta2__Codigo)},
                    {SqlFilter.equalOnlyField<int>(() => Nome)},
                    {SqlFilter.equalOnlyField<int>(() => Fixo)},
                    {SqlFilter.equalOnlyField<int>(() => Inativo)},
                    {SqlFilter.equalOnlyField<int>(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField<int>(() => Status)},
                    {SqlFilter.equalOnlyField<int>(() => Cor)},
                    {SqlFilter.equalOnlyField<int>(() => NaoConsiderarDre)},
                    {SqlFilter.equalOnlyField<int>(() => SaveWeb)},
                    {SqlFilter.equalOnlyField<int>(() => PlanoConta2__Ide)},
                    {SqlFilter.equalOnlyField<int>(() => IdIntegracao)}
                    ";
        }

        /// <summary>
        /// Reads each value at the index stored by buildIndex. If buildIndex has not run on this
        /// reader, every index is 0 and every property reads column 0. The to* helpers pick the
        /// conversion per column, for example toGuid for Ide and toBool for Fixo.
        /// </summary>
        public override PlanoConta1 fill(SqlDataReader dr)
        {
            return new PlanoConta1
            {
                Ide = dr.toGuid(Ide),
                Codigo = dr.toInt(Codigo),
                PlanoConta2__Codigo = dr.toInt(PlanoConta2__Codigo),
                Nome = dr.toString(Nome),
                Fixo = dr.toBool(Fixo),
                Inativo = dr.toBool(Inativo),
                DataAlteracao = dr.toDateTime(DataAlteracao),
                Status = dr.toInt(Status),
                Cor = dr.toString(Cor),
                NaoConsiderarDre = dr.toBool(NaoConsiderarDre),
                SaveWeb = dr.toBool(SaveWeb),
                PlanoConta2__Ide = dr.toGuid(PlanoConta2__Ide),
                IdIntegracao = dr.toString(IdIntegracao)
            };
        }

        /// <summary>
        /// Needs buildIndexJoin, not only buildIndex, to have run first. Otherwise the nested
        /// PlanoConta2DR still holds default indexes.
        /// </summary>
        public override PlanoConta1 fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
                            // The related PlanoConta2 is read from the same row as the parent, so
                            // the query must select both tables' columns.
                            obj.PlanoConta2 = PlanoConta2DR.fill(dr);

            return obj;
        }
        #endregion

        #region  Indexadores com Join
         /// <summary>
         /// The alias is passed unchanged to every lookup and is null when the caller gives none.
         /// The results are kept in the fields for later fill calls on this instance.
         /// </summary>
         public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex<int>(() => Codigo, dr, alias);
            PlanoConta2__Codigo = SqlFunction.getIndex<int>(() => PlanoConta2__Codigo, dr, alias);
            Nome = SqlFunction.getIndex<int>(() => Nome, dr, alias);
            Fixo = SqlFunction.getIndex<int>(() => Fixo, dr, alias);
            Inativo = SqlFunction.getIndex<int>(() => Inativo, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            Cor = SqlFunction.getIndex<int>(() => Cor, dr, alias);
            NaoConsiderarDre = SqlFunction.getIndex<int>(() => NaoConsiderarDre, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            PlanoConta2__Ide = SqlFunction.getIndex<int>(() => PlanoConta2__Ide, dr, alias);
            IdIntegracao = SqlFunction.getIndex<int>(() => IdIntegracao, dr, alias);
        }

         /// <summary>
         /// Index the parent columns first, then the nested record's columns, on the same reader.
         /// </summary>
         public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
                // The nested record gets the same alias as the parent, not one of its own.
                PlanoConta2DR.buildIndex(dr, alias);
        }
        #endregion

        #region  Filtros de Campos com Alias
        /// <summary>
        /// Lists the columns in the same order as buildIndex, each qualified by the optional alias.
        /// A SELECT built from this text yields the columns that buildIndex then looks up.
        /// </summary>
        public override string allFields(string alias = null) {
            return $@"
                {SqlField.get<int>(() => Ide, alias)},
                {SqlField.get<int>(() => Codigo, alias)},
                {SqlField.get<int>(() => PlanoConta2__Codigo, alias)},
                {SqlField.get<int>(() => Nome, alias)},
                {SqlField.get<int>(() => Fixo, alias)},
                {SqlField.get<int>(() => Inativo, alias)},
                {SqlField.get<int>(() => DataAlteracao, alias)},
                {SqlField.get<int>(() => Status, alias)},
                {SqlField.get<int>(() => Cor, alias)},
                {SqlField.get<int>(() => NaoConsiderarDre, alias)},
                {SqlField.get<int>(() => SaveWeb, alias)},
                {SqlField.get<int>(() => PlanoConta2__Ide, alias)},
                {SqlField.get<int>(() => IdIntegracao, alias)}
                ";
        }
        #endregion
    }
}
