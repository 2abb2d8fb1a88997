/*
 * Maps Familia_Foto rows, a family code and its photo bytes, to and from the Familia_Foto table in
 * the same way as the family record. buildIndex stores column ordinals in the int fields, fill
 * reads a row through them, and the builders and getParameters list both columns in matching
 * order. FamiliaCoreDR holds one instance to fill the photo of a joined row.
 */
using System.Data;
using System.Data.SqlClient;

using Entity;
using Util;
using Util.Extensions;

using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public class Familia_FotoCoreDR : DataRecord<Familia_Foto>
    {
        #region Fields

        /// <summary>
        /// Column ordinals set by buildIndex, not entity values.
        /// </summary>
        public int CodigoFamilia;
        public int Foto;

        #endregion

        #region Construct

        public Familia_FotoCoreDR()
        {
        }

        #endregion

        #region Properties

        public override string TABLE_NAME { get; } = "Familia_Foto";
        public override string TABLE_ALIAS { get; } = "Familia_Foto AS Familia_FotoCoreDR";

        /// <summary>
        /// Rows are addressed by CodigoFamilia alone.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => CodigoFamilia);

        #endregion

        #region SqlAbstract

        #region Params

        /// <summary>
        /// Foto is sent as VarBinary, matching the byte array that fill reads back.
        /// </summary>
        public override SqlParameter[] getParameters(Familia_Foto obj)
        {
            return new SqlParameter[] {
                    SqlDbParameter.create(SqlFilter.get(()=> CodigoFamilia), SqlDbType.Int,obj.CodigoFamilia),
                    SqlDbParameter.create(SqlFilter.get(()=> Foto), SqlDbType.VarBinary , obj.Foto)
            };
        }

        #endregion

        #region Builders

        public override string allInsert()
        {
            return $@"

                    {SqlField.onlyField(() => CodigoFamilia)},
                    {SqlField.onlyField(() => Foto)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => CodigoFamilia)},
                    {SqlFilter.get(() => Foto)}
                    ";
        }

        /// <summary>
        /// The SET list includes CodigoFamilia, the key column used by PK.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => CodigoFamilia)},
                    {SqlFilter.equalOnlyField(() => Foto)}
                    ";
        }

        #endregion

        #region Fillers

        /// <summary>
        /// Reads the row through the ordinals from buildIndex, so buildIndex must run on the same
        /// reader first.
        /// </summary>
        public override Familia_Foto fill(SqlDataReader dr)
        {
            var obj = new Familia_Foto();
            obj.CodigoFamilia = dr.toInt(CodigoFamilia);
            obj.Foto = dr.toByteArray(Foto);
            return obj;
        }

        /// <summary>
        /// This record has no child records, so a joined fill is the same as a plain fill.
        /// </summary>
        public override Familia_Foto fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        #endregion

        #region BuildIndexes

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            CodigoFamilia = SqlFunction.getIndex(() => CodigoFamilia, dr, alias);
            Foto = SqlFunction.getIndex(() => Foto, dr, alias);
        }

        /// <summary>
        /// With nothing to join, only this record's own ordinals are resolved.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        #endregion

        #region Fields

        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => CodigoFamilia, alias)},
                {SqlField.get(() => Foto, alias)}
                ";
        }

        #endregion

        #endregion
    }

}
