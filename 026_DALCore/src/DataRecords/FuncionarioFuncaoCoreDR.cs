/*
 * Maps FuncionarioFuncao entities to and from the FuncionarioFuncao table on the same DataRecord
 * pattern. Its int fields hold column ordinals that buildIndex finds and fill consumes, while the
 * fragment methods and getParameters describe the same columns for select, insert and update
 * statements. Id is read but never written: it appears in allFields, buildIndex and fill, yet
 * getParameters, allInsert, allInsertValues and allUpdateValues skip it. The other seven fields
 * appear in every method, in the same order.
 */
using DALCore.Databases;
using System.Data;
using System.Data.SqlClient;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;
namespace DALCore.DataRecords
{
    public class FuncionarioFuncaoCoreDR : DataRecord<Entity.FuncionarioFuncao>
    {
        /// <summary>
        /// Column ordinals that stay 0 until buildIndex sets them from a reader.
        /// </summary>
        public int Ide;
        public int Id;
        public int Codigo;
        public int Nome;
        public int CnpjSindicato;
        public int DataAlteracao;
        public int Status;
        public int CodigoCbo;

        public override string TABLE_NAME { get; } = "FuncionarioFuncao";
        public override string TABLE_ALIAS { get; } = "FuncionarioFuncao AS FuncionarioFuncaoCoreDR";
        /// <summary>
        /// Key fragment over Ide alone, built by the same helper as the allUpdateValues entries.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);

        /// <summary>
        /// Builds seven parameters named by get(...), matching the names allInsertValues emits, and
        /// none for Id. CnpjSindicato and CodigoCbo are sent as VarChar and read back with
        /// toString.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.FuncionarioFuncao obj)
        {
            SqlParameter[] pars = new SqlParameter[] {
                create(get(()=>Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(()=>Codigo), SqlDbType.Int, obj.Codigo),
                create(get(()=>Nome), SqlDbType.VarChar, obj.Nome),
                create(get(() => CnpjSindicato), SqlDbType.VarChar, obj.CnpjSindicato),
                create(get(()=>DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                create(get(()=>Status), SqlDbType.Int, obj.Status),
                create(get(()=>CodigoCbo), SqlDbType.VarChar, obj.CodigoCbo),
            };
            return pars;
        }

        public override string allInsert()
        {
            return $@"
                    {onlyField(() => Ide)},
                    {onlyField(() => Codigo)},
                    {onlyField(() => Nome)},
                    {onlyField(() => CnpjSindicato)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Status)},
                    {onlyField(() => CodigoCbo)}
                    ";
        }

        /// <summary>
        /// Pairs with allInsert by position, so both lists must keep the same fields in the same
        /// order.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {get(() => Ide)},
                    {get(() => Codigo)},
                    {get(() => Nome)},
                    {get(() => CnpjSindicato)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)},
                    {get(() => CodigoCbo)}
                    ";
        }

        /// <summary>
        /// Assignments for all seven written fields, Ide included.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Codigo)},
                    {equalOnlyField(() => Nome)},
                    {equalOnlyField(() => CnpjSindicato)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => CodigoCbo)}
                    ";
        }

        /// <summary>
        /// Reads the current row by the ordinals from buildIndex, so buildIndex must run first on
        /// this reader; otherwise every field reads ordinal 0. Id is filled as an int here even
        /// though nothing in this class writes it.
        /// </summary>
        public override Entity.FuncionarioFuncao fill(SqlDataReader dr)
        {
            var obj = new Entity.FuncionarioFuncao();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.CnpjSindicato = dr.toString(CnpjSindicato);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.CodigoCbo = dr.toString(CodigoCbo);
            return obj;
        }

        public override Entity.FuncionarioFuncao fillJoin(SqlDataReader dr)
        {
            // A join row is read exactly like a plain row.
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up eight ordinals, Id included, each under the optional alias passed to getIndex.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = getIndex(() => Ide, dr, alias);
            Id = getIndex(() => Id, dr, alias);
            Codigo = getIndex(() => Codigo, dr, alias);
            Nome = getIndex(() => Nome, dr, alias);
            CnpjSindicato = getIndex(() => CnpjSindicato, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            CodigoCbo = getIndex(() => CodigoCbo, dr, alias);
        }

        /// <summary>
        /// Delegates so that joined queries index the same columns as plain ones.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all eight columns. It takes the same optional alias parameter as
        /// buildIndex.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {get(() => Ide, alias)},
                {get(() => Id, alias)},
                {get(() => Codigo, alias)},
                {get(() => Nome, alias)},
                {get(() => CnpjSindicato, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)},
                {get(() => CodigoCbo, alias)}

                ";
        }
    }
}
