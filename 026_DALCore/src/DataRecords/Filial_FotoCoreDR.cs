/*
 * Maps rows of the Filial_Foto table to Filial_Foto entities for the DataRecord base class by
 * supplying SQL fragments, typed parameters and row reading. The four int fields do two jobs:
 * their lambdas name the columns in every fragment, and buildIndex stores reader column indexes in
 * them. buildIndex must run on a reader before fill. Otherwise each field still holds 0, and every
 * value is read from the first column.
 */
using Entity;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    public class Filial_FotoCoreDR : DataRecord<Filial_Foto>
    {
        /// <summary>
        /// After buildIndex runs, each field holds the reader index of its column.
        /// </summary>
        public int Filial;
        public int Foto;
        public int Data_Alteracao;
        public int SaveWeb;

        public override string TABLE_NAME { get; } = "Filial_Foto";
        public override string TABLE_ALIAS { get; } = "Filial_Foto AS Filial_FotoCoreDR";

        /// <summary>
        /// The key filter compares only Filial.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Filial);
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        public override SqlParameter[] getParameters(Filial_Foto obj)
        {
            // The parameter names come from SqlFilter.get, the same helper that allInsertValues
            // uses. This keeps the names and the placeholders matched. Foto is sent as VarBinary,
            // Data_Alteracao as DateTime and SaveWeb as Bit.
            var param = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Filial), System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => Foto), System.Data.SqlDbType.VarBinary, obj.Foto),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };
            return param;
        }

        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Filial)},
                    {SqlField.onlyField(() => Foto)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            // The entries must stay in the same order as allInsert, because an INSERT pairs
            // columns and values by position.
            return $@"
                    {SqlFilter.get(() => Filial)},
                    {SqlFilter.get(() => Foto)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Filial)},
                    {SqlFilter.equalOnlyField(() => Foto)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        public override Filial_Foto fill(SqlDataReader dr)
        {
            // Reads through the indexes cached by buildIndex. Foto becomes a byte array and
            // SaveWeb a bool.
            var obj = new Filial_Foto();
            obj.Filial = dr.toInt(Filial);
            obj.Foto = dr.toByteArray(Foto);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        public override Filial_Foto fillJoin(SqlDataReader dr)
        {
            // This record has no joined tables, so a joined read is the same as a plain fill.
            var obj = fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            Foto = SqlFunction.getIndex(() => Foto, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // With no joins, the join index is the plain index under the same alias.
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => Foto, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

    }
}
