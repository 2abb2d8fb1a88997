/*
 * Maps the PDV table to Entity.PDV for the DataRecord base. It supplies the table name and alias,
 * the column lists and parameters for insert and update, and the code that turns a reader row into
 * a PDV. The int fields hold column ordinals, so buildIndex must run on a reader before fill reads
 * rows from it. fill then converts each value by ordinal with the reader extension helpers.
 */
using DALCore.Databases;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Entity;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The SQL helpers are handed each field as a lambda such as () =&gt; Ide instead of a literal
    /// column string, while the field's int value serves as that column's position in the current
    /// reader.
    /// </summary>
    public class PDVCoreDR : DataRecord<Entity.PDV>
    {
        /// <summary>
        /// Ordinals stay 0 until buildIndex sets them, so calling fill first would read every
        /// property from column 0.
        /// </summary>
        public int Ide;
        public int Machine_Name;
        public int Bloqueado_Por;
        public int Data_Alteracao;
        public int Bloqueado_Por__Ide;

        public override string TABLE_NAME { get; } = "PDV";
        /// <summary>
        /// The alias repeats the class name, giving the table one fixed name wherever TABLE_ALIAS
        /// is used.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "PDV AS PDVCoreDR";

        /// <summary>
        /// The key condition on Ide uses the same equalOnlyField form as each entry of
        /// allUpdateValues.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Builds one parameter per written column, five in all, and each SqlDbType matches the
        /// conversion in fill: Ide goes as UniqueIdentifier and comes back through toGuid, and
        /// Data_Alteracao goes as DateTime and comes back through toDateTime. Adding a column means
        /// changing the array size, allInsert, allInsertValues, allUpdateValues, fill, buildIndex
        /// and allFields together.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.PDV obj)
        {
            var Parameters = new SqlParameter[5] {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Machine_Name), SqlDbType.VarChar, obj.Machine_Name),
                    SqlDbParameter.create(SqlFilter.get(() => Bloqueado_Por), SqlDbType.Int, obj.Bloqueado_Por),
                    SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Bloqueado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Bloqueado_Por__Ide),
                };
            return Parameters;
        }

        /// <summary>
        /// Column list for INSERT. Its order must match allInsertValues so that the Nth column
        /// receives the Nth value.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Machine_Name)},
                    {SqlField.onlyField(() => Bloqueado_Por)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Bloqueado_Por__Ide)}
                    ";

        /// <summary>
        /// Placeholders come from the same SqlFilter.get calls that name the parameters in
        /// getParameters, so each placeholder binds to exactly one of them.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Machine_Name)},
                    {SqlFilter.get(() => Bloqueado_Por)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Bloqueado_Por__Ide)}
                    ";

        /// <summary>
        /// Assignments for UPDATE. Ide, the key that PK matches on, also appears in this list.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Machine_Name)},
                    {SqlFilter.equalOnlyField(() => Bloqueado_Por)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Bloqueado_Por__Ide)}
                    ";

        /// <summary>
        /// Reads one row using the ordinals cached by buildIndex. The reader must already be
        /// positioned on a row.
        /// </summary>
        public override PDV fill(SqlDataReader dr)
        {
            var PDV = new PDV();
            PDV.Ide = dr.toGuid(Ide);
            PDV.Machine_Name = dr.toString(Machine_Name);
            PDV.Bloqueado_Por = dr.toInt(Bloqueado_Por);
            PDV.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            PDV.Bloqueado_Por__Ide = dr.toGuid(Bloqueado_Por__Ide);
            return PDV;
        }
        /// <summary>
        /// A joined read adds nothing beyond fill, so it returns the same PDV a plain read would.
        /// </summary>
        public override PDV fillJoin(SqlDataReader dr)
        {
            var PDV = fill(dr);
            return PDV;
        }
        /// <summary>
        /// Looks up each column's ordinal once per reader, under alias when one is given, so that
        /// fill can read every row by position.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Machine_Name = SqlFunction.getIndex(() => Machine_Name, dr, alias);
            Bloqueado_Por = SqlFunction.getIndex(() => Bloqueado_Por, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Bloqueado_Por__Ide = SqlFunction.getIndex(() => Bloqueado_Por__Ide, dr, alias);
        }
        /// <summary>
        /// Delegates to buildIndex, matching fillJoin.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// SELECT list that passes alias to each SqlField.get. It must include every column that
        /// buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Machine_Name, alias)},
                {SqlField.get(() => Bloqueado_Por, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Bloqueado_Por__Ide, alias)}
                ";
    }
}
