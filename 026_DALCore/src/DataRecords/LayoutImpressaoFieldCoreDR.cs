/*
 * Maps LayoutImpressaoField entities to and from the LayoutImpressaoField table for the DataRecord
 * base. Each int field stands for one column. SQL fragments are built by passing a lambda over the
 * matching field to the SqlField, SqlFilter or SqlFunction helpers, and after buildIndex the
 * field's value holds that column's position in the current reader. Reading therefore runs
 * buildIndex once per reader and then fill for each row. Writing pairs the column list from
 * allInsert with the placeholders from allInsertValues and the parameters from getParameters,
 * which all follow the same order; Id is selected and read back but takes no part in insert or
 * update.
 */
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Data;
using System.Linq.Expressions;
using System;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class LayoutImpressaoFieldCoreDR : DataRecord<LayoutImpressaoField>
    {
        /// <summary>
        /// Holds the column index of Ide returned by SqlFunction.getIndex; until buildIndex runs it
        /// is 0, as is every field below.
        /// </summary>
        public int Ide;
        public int Id;
        public int LayoutImpressao__Ide;
        public int Grupo;
        public int Nome;
        public int Linha;
        public int Posicao;
        public int Tamanho;
        public int Alinhamento;
        public int Texto;
        public int DataAlteracao;
        public int Status;
        public int FontFamily;
        public int FontStyle;
        public int FontSize;

        /// <summary>
        /// Key condition built from Ide alone, using the same helper that allUpdateValues applies
        /// to each column.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);


        public override string TABLE_NAME => "LayoutImpressaoField";

        /// <summary>
        /// Aliases the table with the class name, giving queries a fixed qualifier for its columns.
        /// </summary>
        public override string TABLE_ALIAS => "LayoutImpressaoField AS LayoutImpressaoFieldCoreDR";

        /// <summary>
        /// Builds one parameter per written column, 14 in all, naming each through SqlFilter.get so
        /// the names come from the same helper and lambdas that allInsertValues uses. Ide and
        /// LayoutImpressao__Ide are sent as UniqueIdentifier, Nome and Texto as VarChar,
        /// DataAlteracao as DateTime and the rest as Int; Id gets no parameter.
        /// </summary>
        public override SqlParameter[] getParameters(LayoutImpressaoField obj)
        {
            SqlParameter[] pars = new SqlParameter[]
            {
            SqlDbParameter.create(SqlFilter.get(()=>Ide),SqlDbType.UniqueIdentifier,obj.Ide),
            SqlDbParameter.create(SqlFilter.get(()=>LayoutImpressao__Ide),SqlDbType.UniqueIdentifier,obj.LayoutImpressao__Ide),
            SqlDbParameter.create(SqlFilter.get(()=>Grupo),SqlDbType.Int,obj.Grupo),
            SqlDbParameter.create(SqlFilter.get(()=>Nome),SqlDbType.VarChar,obj.Nome),
            SqlDbParameter.create(SqlFilter.get(()=>Linha),SqlDbType.Int,obj.Linha),
            SqlDbParameter.create(SqlFilter.get(()=>Posicao),SqlDbType.Int,obj.Posicao),
            SqlDbParameter.create(SqlFilter.get(()=>Tamanho),SqlDbType.Int,obj.Tamanho),
            SqlDbParameter.create(SqlFilter.get(()=>Alinhamento),SqlDbType.Int,obj.Alinhamento),
            SqlDbParameter.create(SqlFilter.get(()=>Texto),SqlDbType.VarChar,obj.Texto),
            SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao),SqlDbType.DateTime,obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(()=>Status),SqlDbType.Int,obj.Status),
            SqlDbParameter.create(SqlFilter.get(()=>FontFamily),SqlDbType.Int,obj.FontFamily),
            SqlDbParameter.create(SqlFilter.get(()=>FontStyle),SqlDbType.Int,obj.FontStyle),
            SqlDbParameter.create(SqlFilter.get(()=>FontSize),SqlDbType.Int,obj.FontSize)
            };
            return pars;
        }
        /// <summary>
        /// Column list whose order must stay aligned with allInsertValues and getParameters, since
        /// columns and values are matched by position.
        /// </summary>
        public override string allInsert()
        {
            return
$@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => LayoutImpressao__Ide)},
                    {SqlField.onlyField(() => Grupo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Linha)},
                    {SqlField.onlyField(() => Posicao)},
                    {SqlField.onlyField(() => Tamanho)},
                    {SqlField.onlyField(() => Alinhamento)},
                    {SqlField.onlyField(() => Texto)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => FontFamily)},
                    {SqlField.onlyField(() => FontStyle)},
                    {SqlField.onlyField(() => FontSize)}
                    ";
        }

        /// <summary>
        /// Placeholder list in the same order as allInsert, one entry per parameter from
        /// getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return
$@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => LayoutImpressao__Ide)},
                    {SqlFilter.get(() => Grupo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Linha)},
                    {SqlFilter.get(() => Posicao)},
                    {SqlFilter.get(() => Tamanho)},
                    {SqlFilter.get(() => Alinhamento)},
                    {SqlFilter.get(() => Texto)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => FontFamily)},
                    {SqlFilter.get(() => FontStyle)},
                    {SqlFilter.get(() => FontSize)}
                    ";
        }
        /// <summary>
        /// One entry per written column, including the key Ide itself; Id is left out here too,
        /// matching getParameters.
        /// </summary>
        public override string allUpdateValues()
        {
            return
$@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => LayoutImpressao__Ide)},
                    {SqlFilter.equalOnlyField(() => Grupo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Linha)},
                    {SqlFilter.equalOnlyField(() => Posicao)},
                    {SqlFilter.equalOnlyField(() => Tamanho)},
                    {SqlFilter.equalOnlyField(() => Alinhamento)},
                    {SqlFilter.equalOnlyField(() => Texto)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => FontFamily)},
                    {SqlFilter.equalOnlyField(() => FontStyle)},
                    {SqlFilter.equalOnlyField(() => FontSize)}
                    ";
        }

        /// <summary>
        /// Creates a new entity for the current row and reads each column at the position stored by
        /// buildIndex, so buildIndex must have run on this reader first. Without it every field is
        /// 0, and each read would target the first column.
        /// </summary>
        public override LayoutImpressaoField fill(SqlDataReader dr)
        {
            LayoutImpressaoField obj = new LayoutImpressaoField();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.LayoutImpressao__Ide = dr.toGuid(LayoutImpressao__Ide);
            obj.Grupo = dr.toInt(Grupo);
            obj.Nome = dr.toString(Nome);
            obj.Linha = dr.toInt(Linha);
            obj.Posicao = dr.toInt(Posicao);
            obj.Tamanho = dr.toInt(Tamanho);
            obj.Alinhamento = dr.toInt(Alinhamento);
            obj.Texto = dr.toString(Texto);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.FontFamily = dr.toInt(FontFamily);
            obj.FontStyle = dr.toInt(FontStyle);
            obj.FontSize = dr.toInt(FontSize);

            return obj;
        }

        /// <summary>
        /// Delegates to fill, since this record reads no columns from joined tables.
        /// </summary>
        public override LayoutImpressaoField fillJoin(SqlDataReader dr)
        {
            LayoutImpressaoField obj = fill(dr);

            return obj;
        }

        /// <summary>
        /// Looks up each column's position in dr, passing alias on to SqlFunction.getIndex, and
        /// stores it in the matching field. The positions live on the instance, so running this for
        /// another reader overwrites those from the previous one.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            LayoutImpressao__Ide = SqlFunction.getIndex(() => LayoutImpressao__Ide, dr, alias);
            Grupo = SqlFunction.getIndex(() => Grupo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Linha = SqlFunction.getIndex(() => Linha, dr, alias);
            Posicao = SqlFunction.getIndex(() => Posicao, dr, alias);
            Tamanho = SqlFunction.getIndex(() => Tamanho, dr, alias);
            Alinhamento = SqlFunction.getIndex(() => Alinhamento, dr, alias);
            Texto = SqlFunction.getIndex(() => Texto, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            FontFamily = SqlFunction.getIndex(() => FontFamily, dr, alias);
            FontStyle = SqlFunction.getIndex(() => FontStyle, dr, alias);
            FontSize = SqlFunction.getIndex(() => FontSize, dr, alias);

        }
        /// <summary>
        /// Same as buildIndex, as no joined columns need positions.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Select list of all 15 columns, Id included, with alias passed to SqlField.get for each
        /// one so that it can match the alias later given to buildIndex.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return
$@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => LayoutImpressao__Ide, alias)},
                {SqlField.get(() => Grupo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Linha, alias)},
                {SqlField.get(() => Posicao, alias)},
                {SqlField.get(() => Tamanho, alias)},
                {SqlField.get(() => Alinhamento, alias)},
                {SqlField.get(() => Texto, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => FontFamily, alias)},
                {SqlField.get(() => FontStyle, alias)},
                {SqlField.get(() => FontSize, alias)}
                ";
        }
    }
}
