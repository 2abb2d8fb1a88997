/*
 * Maps Subclasse_Foto rows, a subclass code and a binary photo, to and from the Subclasse_Foto
 * table. It follows the same pattern as the subclass record: buildIndex stores column ordinals in
 * the int fields, and fill then reads a row through them. SubclasseCoreDR owns one instance and
 * calls its buildIndex and fill from its own join methods.
 */
namespace DALCore.DataRecords
{
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using System.Data.SqlClient;
    using Util.Extensions;
    using System.Linq.Expressions;

    public class Subclasse_FotoCoreDR : DataRecord<Subclasse_Foto>
    {
        public int CodigoSubclasse;
        public int Foto;
        /// <summary>
        /// The key filter uses CodigoSubclasse alone.
        /// </summary>
        public override string PK =>
            SqlFilter.equalOnlyField(() => CodigoSubclasse);
        /// <summary>
        /// Foto is sent as VarBinary, and fill reads it back with toByteArray.
        /// </summary>
        public override SqlParameter[] getParameters(Subclasse_Foto obj)
        {
            var parameters = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => CodigoSubclasse),System.Data.SqlDbType.Int,obj.CodigoSubclasse),
                SqlDbParameter.create(SqlFilter.get(() => Foto),System.Data.SqlDbType.VarBinary,obj.Foto),
            };
            return parameters;
        }

        /// <summary>
        /// The column order here must match allInsertValues.
        /// </summary>
        public override string allInsert()
        {
            return $@"

                    {SqlField.onlyField(() => CodigoSubclasse)},
                    {SqlField.onlyField(() => Foto)}
                    ";
        }
        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => CodigoSubclasse)},
                    {SqlFilter.get(() => Foto)}
                    ";
        }
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => CodigoSubclasse)},
                    {SqlFilter.equalOnlyField(() => Foto)}
                    ";
        }
        /// <summary>
        /// Relies on buildIndex having set both ordinals for the current reader.
        /// </summary>
        public override Subclasse_Foto fill(SqlDataReader dr)
        {
            Subclasse_Foto obj = new Subclasse_Foto();
            obj.CodigoSubclasse = dr.toInt(CodigoSubclasse);
            obj.Foto = dr.toByteArray(Foto);
            return obj;
        }
        /// <summary>
        /// This record has no nested record, so the join fill is just fill.
        /// </summary>
        public override Subclasse_Foto fillJoin(SqlDataReader dr)
        {
            Subclasse_Foto obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// When SubclasseCoreDR.buildIndexJoin calls this method, alias is null.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            CodigoSubclasse = SqlFunction.getIndex(() => CodigoSubclasse, dr, alias);
            Foto = SqlFunction.getIndex(() => Foto, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Lists the same two columns that buildIndex resolves.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => CodigoSubclasse, alias)},
                {SqlField.get(() => Foto, alias)}
                ";
        }
        public override string TABLE_NAME { get; } = "Subclasse_Foto";
        public override string TABLE_ALIAS { get; } = "Subclasse_Foto AS Subclasse_FotoCoreDR";
    }
}
