/*
 * Maps HistoricoDescricaoProduto entities to and from a table of the same name for a DataRecord
 * base. It builds the SQL fragments, the command parameters and the reader-to-entity conversion.
 * The int fields do double duty: lambdas over them give each SQL helper a handle for a column, and
 * at read time they store that column's ordinal in a SqlDataReader. A read runs buildIndex once on
 * the reader and then fill for each row, which pulls values only by those stored ordinals. Writes
 * take their values from getParameters and their statement text from the allInsert,
 * allInsertValues and allUpdateValues lists.
 */
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class HistoricoDescricaoProdutoCoreDR : DataRecord<HistoricoDescricaoProduto>
    {
        /// <summary>
        /// Each of these holds a reader column ordinal, not entity data; until buildIndex runs they
        /// stay 0, the C# default for int.
        /// </summary>
        public int Ide;
        public int Produto__Ide;
        public int DataInicio;
        public int DataFim;
        public int Descricao;
        public int Status;
        public int SaveWeb;
        public int DataAlteracao;

        /// <summary>
        /// Equality filter on Ide, given to the base class as the primary-key condition.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Ide); } }
        /// <summary>
        /// Less-than filter on DataAlteracao, the change-date column, given to the base class for
        /// saves.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField<int>(() => DataAlteracao); } }

        public override SqlParameter[] getParameters(HistoricoDescricaoProduto obj)
        {
            // Values come from the entity obj, not from this record's ordinal fields; each
            // SqlDbType must agree with what fill reads back, e.g. Ide as UniqueIdentifier read by
            // toGuid and SaveWeb as Bit read by toBool.
            var parameters = new SqlParameter[] { SqlDbParameter.create(SqlFilter.get<int>(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide), SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide), SqlDbParameter.create(SqlFilter.get<int>(() => DataInicio), System.Data.SqlDbType.DateTime, obj.DataInicio), SqlDbParameter.create(SqlFilter.get<int>(() => DataFim), System.Data.SqlDbType.DateTime, obj.DataFim), SqlDbParameter.create(SqlFilter.get<int>(() => Descricao), System.Data.SqlDbType.VarChar, obj.Descricao), SqlDbParameter.create(SqlFilter.get<int>(() => Status), System.Data.SqlDbType.Int, obj.Status), SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb), SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao) };
            return parameters;
        }

        /// <summary>
        /// Column list in the same order as allInsertValues: the eighth column, DataAlteracao,
        /// lines up with the eighth value, so the two lists must change together.
        /// </summary>
        public override string allInsert()
        {
            var sql = @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Produto__Ide) + @",
                    " + SqlField.onlyField<int>(() => DataInicio) + @",
                    " + SqlField.onlyField<int>(() => DataFim) + @",
                    " + SqlField.onlyField<int>(() => Descricao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @"
                    ";
            return sql;
        }
        /// <summary>
        /// Placeholders are built with the same SqlFilter.get calls that name the parameters in
        /// getParameters, so each placeholder matches its parameter.
        /// </summary>
        public override string allInsertValues()
        {
            var sql = @"
                    " + SqlFilter.get<int>(() => Ide) + @",
                    " + SqlFilter.get<int>(() => Produto__Ide) + @",
                    " + SqlFilter.get<int>(() => DataInicio) + @",
                    " + SqlFilter.get<int>(() => DataFim) + @",
                    " + SqlFilter.get<int>(() => Descricao) + @",
                    " + SqlFilter.get<int>(() => Status) + @",
                    " + SqlFilter.get<int>(() => SaveWeb) + @",
                    " + SqlFilter.get<int>(() => DataAlteracao) + @"
                    ";
            return sql;
        }

        public override string allUpdateValues()
        {
            // Assignment list covering every column, Ide included.
            var sql = @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataInicio) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataFim) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Descricao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao) + @"
                    ";
            return sql;
        }

        public override HistoricoDescricaoProduto fill(SqlDataReader dr)
        {
            var obj = new HistoricoDescricaoProduto();
            // Reads use the ordinals stored by buildIndex; without that call every read targets
            // column 0.
            obj.Ide = dr.toGuid(this.Ide);
            obj.Produto__Ide = dr.toGuid(this.Produto__Ide);
            obj.DataInicio = dr.toDateTime(this.DataInicio);
            obj.DataFim = dr.toDateTime(this.DataFim);
            obj.Descricao = dr.toString(this.Descricao);
            obj.Status = dr.toInt(this.Status);
            obj.SaveWeb = dr.toBool(this.SaveWeb);
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            return obj;
        }

        public override string TABLE_NAME
        {
            get
            {
                return "HistoricoDescricaoProduto";
            }
        }

        public override string TABLE_ALIAS
        {
            get
            {
                // Table name plus an alias equal to the class name.
                return "HistoricoDescricaoProduto AS HistoricoDescricaoProdutoCoreDR";
            }
        }

        public override HistoricoDescricaoProduto fillJoin(SqlDataReader dr)
        {
            // No joined tables here, so a join read is the same as a plain fill.
            var obj = this.fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Looks up each column's ordinal in dr with the optional alias passed to every lookup;
            // call once per reader before any fill.
            this.Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex<int>(() => Produto__Ide, dr, alias);
            this.DataInicio = SqlFunction.getIndex<int>(() => DataInicio, dr, alias);
            this.DataFim = SqlFunction.getIndex<int>(() => DataFim, dr, alias);
            this.Descricao = SqlFunction.getIndex<int>(() => Descricao, dr, alias);
            this.Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Forwards to buildIndex, as fillJoin forwards to fill.
            this.buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // Select list of the same eight columns that buildIndex resolves, each passed through
            // SqlField.get with the optional alias.
            var sql = @"
                    " + SqlField.get<int>(() => Ide, alias) + @",
                    " + SqlField.get<int>(() => Produto__Ide, alias) + @",
                    " + SqlField.get<int>(() => DataInicio, alias) + @",
                    " + SqlField.get<int>(() => DataFim, alias) + @",
                    " + SqlField.get<int>(() => Descricao, alias) + @",
                    " + SqlField.get<int>(() => Status, alias) + @",
                    " + SqlField.get<int>(() => SaveWeb, alias) + @",
                    " + SqlField.get<int>(() => DataAlteracao, alias) + @"
                    ";
            return sql;
        }
    }
}
