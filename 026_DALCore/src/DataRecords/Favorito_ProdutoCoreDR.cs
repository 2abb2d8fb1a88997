/*
 * Maps rows of the Favorito_Produto table to Favorito_Produto entities and builds the SQL
 * fragments and parameters used to select, insert and update them. Each int field names a column:
 * SQL helpers receive it as a lambda expression, and buildIndex later stores that column's ordinal
 * in it for the current reader. A read therefore needs buildIndex (or buildIndexJoin) on the
 * reader before fill (or fillJoin) runs on each row. The join path also fills the linked Setor and
 * Produto through the nested SetorCoreDR and ProdutoCoreDR records.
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

    public class Favorito_ProdutoCoreDR : DataRecord<Favorito_Produto> {
        public override string TABLE_NAME { get; } = "Favorito_Produto";
        /// <summary>
        /// The alias repeats the class name, so column references that qualify fields with an alias
        /// can point at this table inside a joined query.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Favorito_Produto AS Favorito_ProdutoCoreDR";
        /// <summary>
        /// The primary-key condition uses only Ide, so updates and lookups match one row by its Ide
        /// value.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField((() => Ide));

        /// <summary>
        /// The condition is built on DataAlteracao alone.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField((() => DataAlteracao));

        /// <summary>
        /// Each parameter name comes from the same field expression that allInsertValues and
        /// allUpdateValues use, so these names must stay in step with those lists. The SQL types
        /// follow the entity: Guid keys as UniqueIdentifier, Produto__Codigo as VarChar, and flags
        /// as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Favorito_Produto obj) => new SqlParameter[] {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Setor__Ide), SqlDbType.UniqueIdentifier, obj.Setor__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Ordem), SqlDbType.Int, obj.Ordem),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),

            };

        /// <summary>
        /// SQL pairs insert columns with values by position, so this list must keep the same order
        /// and count as allInsertValues: eight columns, Ide through SaveWeb.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Setor__Ide)},
                    {SqlField.onlyField(() => Ordem)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Setor__Ide)},
                    {SqlFilter.get(() => Ordem)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Ide is also assigned here, so an update writes the key column with its own parameter
        /// value.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Setor__Ide)},
                    {SqlFilter.equalOnlyField(() => Ordem)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// These fields hold reader column ordinals, not row data, and stay 0 until buildIndex sets
        /// them.
        /// </summary>
        public int Ide;
        public int Setor__Ide;
        public int Ordem;
        public int Produto__Codigo;
        public int Produto__Ide;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;

        /// <summary>
        /// Reads each value by the ordinal stored in the matching field and converts it with the
        /// reader extensions: Guids for the Ide keys, a string for Produto__Codigo, and a bool for
        /// SaveWeb.
        /// </summary>
        public override Favorito_Produto fill(SqlDataReader dr) {
            var obj = new Favorito_Produto();
            obj.Ide = dr.toGuid(Ide);
            obj.Setor__Ide = dr.toGuid(Setor__Ide);
            obj.Ordem = dr.toInt(Ordem);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);

            return obj;
        }

        /// <summary>
        /// The nested records read from the same reader, so buildIndexJoin must have run first, or
        /// their ordinals are still 0.
        /// </summary>
        public override Favorito_Produto fillJoin(SqlDataReader dr) {
            var obj = fill(dr);
            obj.Setor = SetorDR.fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null) {
            // The alias passed in selects the qualified column name. For example, fields selected
            // under this table's alias need that same alias here to find their ordinals.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Setor__Ide = SqlFunction.getIndex(() => Setor__Ide, dr, alias);
            Ordem = SqlFunction.getIndex(() => Ordem, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
            // The nested records get no alias, so their ordinals are looked up by their own
            // default naming.
            SetorDR.buildIndex(dr);
            ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// The column list follows the same field order as the insert lists, each optionally
        /// qualified by the alias.
        /// </summary>
        public override string allFields(string alias = null) {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Setor__Ide, alias)},
                {SqlField.get(() => Ordem, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        /// <summary>
        /// These nested records keep their own column ordinals and are used only on the join path.
        /// </summary>
        public SetorCoreDR SetorDR = new SetorCoreDR();
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
    }
}
