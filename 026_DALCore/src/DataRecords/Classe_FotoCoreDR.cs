/*
 * Maps rows of the Classe_Foto table, a CodigoClasse key plus a binary Foto column, to Classe_Foto
 * entities and back through the DataRecord base. As in the other record, each int field holds the
 * reader ordinal of its column after buildIndex. Because fill reads by those ordinals, buildIndex
 * must run on the reader first. Both columns are written on insert and update, and the key is
 * CodigoClasse.
 */
namespace DALCore.DataRecords
{
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using static Util.Extensions.SqlDataReaderExtension;

    /// <summary>
    /// Estrutura da tabela [Classe_Foto].
    /// </summary>
    public class Classe_FotoCoreDR : DataRecord<Classe_Foto>
    {
        /// <summary>
        /// Coluna Int: CodigoClasse.
        /// </summary>
        public int CodigoClasse;

        /// <summary>
        /// Coluna VarBinary: Foto.
        /// </summary>
        public int Foto;

        public override string TABLE_NAME => "Classe_Foto";

        public override string TABLE_ALIAS => "Classe_Foto AS Classe_FotoCoreDR";

        public override string PK
        {
            get
            {
                 return SqlFilter.equalOnlyField(() => CodigoClasse);
            }
        }

        /// <summary>
        /// Foto is sent as VarBinary, so the entity's byte array is passed in whole. Each parameter
        /// name is the same text that allInsertValues and allUpdateValues place in the statement.
        /// </summary>
        public override SqlParameter[] getParameters(Classe_Foto obj)
        {
           SqlParameter[] parameters = new SqlParameter[]
           {
				SqlDbParameter.create(SqlFilter.get(() => CodigoClasse), System.Data.SqlDbType.Int, obj.CodigoClasse),
				SqlDbParameter.create(SqlFilter.get(() => Foto), System.Data.SqlDbType.VarBinary, obj.Foto)
           };
           return parameters;
        }

        public override string allInsert()
        {
            // Lists the same two columns in the same order as allInsertValues. The leading blank
            // line in the literal is only whitespace in the SQL.
            return $@"

                    {SqlField.onlyField(() => CodigoClasse)},
                    {SqlField.onlyField(() => Foto)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(()=> CodigoClasse)},
                    {SqlFilter.get(()=> Foto)}
                    ";
        }

        public override string allUpdateValues()
        {
            // CodigoClasse is both the key and a SET target here, so it is rewritten with its
            // parameter value.
            return $@"

                    {SqlFilter.equalOnlyField(() => CodigoClasse)},
                    {SqlFilter.equalOnlyField(() => Foto)}
                    ";
        }

        public override Classe_Foto fill(SqlDataReader dr)
        {
            Classe_Foto obj = new Classe_Foto();
            obj.CodigoClasse = dr.toInt(CodigoClasse);
            // Reads the binary column as a byte array from the ordinal that buildIndex found.
            obj.Foto = dr.toByteArray(Foto);
            return obj;
        }

        public override Classe_Foto fillJoin(SqlDataReader dr)
        {
            Classe_Foto obj = fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            CodigoClasse = SqlFunction.getIndex(() => CodigoClasse, dr, alias);
            Foto = SqlFunction.getIndex(() => Foto, dr, alias);
        }

        /// <summary>
        /// Join reads need nothing beyond the table's own two columns, so this only forwards the
        /// alias to buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => CodigoClasse, alias)},
                {SqlField.get(() => Foto, alias)}
                ";
        }
    }
}
