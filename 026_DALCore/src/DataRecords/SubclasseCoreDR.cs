/*
 * Maps Subclasse entities to and from the Subclasses table through the DataRecord base. Each int
 * field named after a column holds that column's ordinal in the current SqlDataReader. buildIndex
 * resolves those ordinals, and fill then reads a row through them, so buildIndex or buildIndexJoin
 * must run on a reader before fill or fillJoin. The SQL fragments and getParameters all list the
 * same seven columns in the same order. The join variants also drive a nested
 * Subclasse_FotoCoreDR, so one joined row yields a subclass together with its photo.
 */
namespace DALCore.DataRecords
{
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using System.Data.SqlClient;
    using Util.Extensions;
    using System;
    using System.Linq.Expressions;

    public class SubclasseCoreDR : DataRecord<Subclasse>
    {
        /// <summary>
        /// Column ordinals, assigned by buildIndex. As fields they start at 0, so calling fill
        /// before buildIndex would read column 0 for every property.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int IdNuvemShop;
        public int Ide;
        public int Id;
        public int SaveWeb;
        /// <summary>
        /// The key filter is built on Ide, the UniqueIdentifier column, not on Codigo.
        /// </summary>
        public override string PK =>
            SqlFilter.equalOnlyField(() => Ide);
        public override string DataAlteracaoForSave =>
            SqlFilter.lessOnlyField(() => DataAlteracao);
        public Classificacao_MercadologicaCoreDR Classificacao_MercadologicaCoreDR;
        /// <summary>
        /// Builds one typed parameter per persisted column, seven in all. Each SqlDbType pairs with
        /// the reader call in fill: Int with toInt, BigInt with toLong, UniqueIdentifier with
        /// toGuid and Bit with toBool. A type change therefore has to be made in both places.
        /// </summary>
        public override SqlParameter[] getParameters(Subclasse obj)
        {
            var parameters = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Codigo),System.Data.SqlDbType.Int,obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome),System.Data.SqlDbType.VarChar,obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao),System.Data.SqlDbType.DateTime,obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status),System.Data.SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => IdNuvemShop),System.Data.SqlDbType.BigInt,obj.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb),System.Data.SqlDbType.Bit,obj.SaveWeb),
            };
            return parameters;
        }

        /// <summary>
        /// This is the INSERT column list. Its order must match allInsertValues so that each
        /// placeholder lands in its own column.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => IdNuvemShop)},
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// The placeholders come from SqlFilter.get, the same call that names the parameters in
        /// getParameters, so the values bind by matching name.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => IdNuvemShop)},
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// This is the SET list, pairing each column with its parameter. Ide is included, so an
        /// update also writes the key column from the Ide parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => IdNuvemShop)},
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Reads one row purely by the cached ordinals. No column name is looked up here.
        /// </summary>
        public override Subclasse fill(SqlDataReader dr)
        {
            Subclasse obj = new Subclasse();
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.Ide = dr.toGuid(Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// The same reader row also carries the photo columns. The nested record reads them with
        /// the ordinals it received in buildIndexJoin.
        /// </summary>
        public override Subclasse fillJoin(SqlDataReader dr)
        {
            Subclasse obj = fill(dr);
            obj.Subclasse_Foto = Subclasse_FotoDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// The alias is passed to each lookup for queries that select these columns under a table
        /// alias. Each call overwrites the previous ordinals, so an instance holds the layout of
        /// one reader at a time.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The photo record's ordinals are resolved without an alias, unlike this record's own
            // columns.
            buildIndex(dr, alias);
            Subclasse_FotoDR.buildIndex(dr);
        }
        /// <summary>
        /// This is the SELECT column list, optionally qualified by the alias. It names the same
        /// seven columns that buildIndex resolves.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => IdNuvemShop, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
        public override string TABLE_NAME { get; } = "Subclasses";
        /// <summary>
        /// The FROM form of the table names the class itself as the alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Subclasses AS SubclasseCoreDR";
        /// <summary>
        /// This nested record is used only by the join methods, which share the reader with it.
        /// </summary>
        public Subclasse_FotoCoreDR Subclasse_FotoDR = new Subclasse_FotoCoreDR();
    }
}
