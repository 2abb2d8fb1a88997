/*
 * Maps the Encarte entity to the Encarte table and back. Each int field does two jobs: its lambda
 * supplies the column to the SQL helpers, and its value holds the column's ordinal in the current
 * reader. The generated column lists, placeholder lists and parameters all come from those same
 * fields. buildIndex (or buildIndexJoin) has to run on a reader before fill (or fillJoin), because
 * fill reads each column at the ordinal stored in its field. The join variants also fill the
 * linked TabelaPreco record through a nested TabelaPrecoCoreDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The int fields hold reader column ordinals, not entity values. They stay 0 until buildIndex
    /// assigns them, so calling fill first would read column 0 for every property.
    /// </summary>
    public class EncarteCoreDR : DataRecord<Encarte>
    {
        //chave primaria
        public int Ide;
        //campos
        public int Descricao;
        public int TipoData;
        public int DataInicial;
        public int DataFinal;
        public int TabelaPreco__Ide;
        public int DataCriacao;
        public int DataAlteracao;
        public int Status;
        public int Ativo;
        public int SaveWeb;
        //Aliases para o SQL
        public override string TABLE_NAME { get; } = "Encarte";
        /// <summary>
        /// The table is aliased by the class name, so a joined query can tell these columns apart
        /// from same-named columns of TabelaPreco.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Encarte AS EncarteCoreDR";
        //chavePrimaria
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        //Dataset de parametros
        public override SqlParameter[] getParameters(Encarte obj)
        {
            // Parameter names come from the same SqlFilter.get calls as the allInsertValues
            // placeholders, so each placeholder has a matching parameter. Periodo and TabelaPreco
            // are flattened here: their StartDate, EndDate and Ide go into their own columns.
            SqlParameter[] pars =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), System.Data.SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => TipoData), System.Data.SqlDbType.Int, obj.TipoData),
                SqlDbParameter.create(SqlFilter.get(() => DataInicial), System.Data.SqlDbType.DateTime, obj.Periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => DataFinal), System.Data.SqlDbType.DateTime, obj.Periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.TabelaPreco.Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataCriacao), System.Data.SqlDbType.DateTime, obj.DataCriacao),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Ativo), System.Data.SqlDbType.Bit, obj.Ativo),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };
            return pars;
        }
        //query de insercao com os aliases
        public override string allInsert()
        {
            // Keep this column list in the same order as allInsertValues, because a column list
            // and a value list pair up by position. Ide is written by the caller, not generated.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Descricao) + @",
                    " + SqlField.onlyField(() => TipoData) + @",
                    " + SqlField.onlyField(() => DataInicial) + @",
                    " + SqlField.onlyField(() => DataFinal) + @",
                    " + SqlField.onlyField(() => TabelaPreco__Ide) + @",
                    " + SqlField.onlyField(() => DataCriacao) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => Ativo) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }
        //Query de insercao
        public override string allInsertValues()
        {
            // Gives one placeholder per column, in the order of allInsert. Adding a column means
            // adding it here, in allInsert and in getParameters.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Descricao) + @",
                    " + SqlFilter.get(() => TipoData) + @",
                    " + SqlFilter.get(() => DataInicial) + @",
                    " + SqlFilter.get(() => DataFinal) + @",
                    " + SqlFilter.get(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.get(() => DataCriacao) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Ativo) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }
        //Query de update
        public override string allUpdateValues()
        {
            // Builds a column-equals-placeholder list for every mapped column, Ide included, using
            // the same naming as PK.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Descricao) + @",
                    " + SqlFilter.equalOnlyField(() => TipoData) + @",
                    " + SqlFilter.equalOnlyField(() => DataInicial) + @",
                    " + SqlFilter.equalOnlyField(() => DataFinal) + @",
                    " + SqlFilter.equalOnlyField(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataCriacao) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Ativo) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }
        //Preenche as entidades
        public override Encarte fill(SqlDataReader dr)
        {
            // Each dr call reads by the ordinal that buildIndex stored. For example, if buildIndex
            // found Descricao at ordinal 1, the call below is dr.toString(1).
            Encarte obj = new Encarte();
            obj.Ide = dr.toGuid(Ide);
            obj.Descricao = dr.toString(Descricao);
            obj.TipoData = dr.toInt(TipoData);
            // Writes into the Periodo already on the new Encarte rather than assigning a new one.
            obj.Periodo.StartDate = dr.toDateTime(DataInicial);
            obj.Periodo.EndDate = dr.toDateTime(DataFinal);
            // Only the key of the linked price table is set here. fillJoin replaces the whole
            // TabelaPreco with a fully filled one.
            obj.TabelaPreco.Ide = dr.toGuid(TabelaPreco__Ide);
            obj.DataCriacao = dr.toDateTime(DataCriacao);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Ativo = dr.toBool(Ativo);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// This nested mapper keeps its own ordinals, so its buildIndex must run on the same reader
        /// before fillJoin uses it.
        /// </summary>
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();
        //Preenche as entidades e relacionamentos JOIN
        public override Encarte fillJoin(SqlDataReader dr)
        {
            // The base fields are filled first. The TabelaPreco that fill built holding only the
            // key is then replaced by the record read from the joined columns.
            var obj = fill(dr);
            obj.TabelaPreco = TabelaPrecoDR.fill(dr);
            return obj;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Resolves each column's ordinal once per reader, optionally under an alias, so later
            // fill calls need no lookups by name.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            TipoData = SqlFunction.getIndex(() => TipoData, dr, alias);
            DataInicial = SqlFunction.getIndex(() => DataInicial, dr, alias);
            DataFinal = SqlFunction.getIndex(() => DataFinal, dr, alias);
            TabelaPreco__Ide = SqlFunction.getIndex(() => TabelaPreco__Ide, dr, alias);
            DataCriacao = SqlFunction.getIndex(() => DataCriacao, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Ativo = SqlFunction.getIndex(() => Ativo, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The same alias goes to both mappers, so the Encarte and TabelaPreco columns are both
            // looked up under it.
            buildIndex(dr, alias);
            TabelaPrecoDR.buildIndex(dr, alias);
        }
        public override string allFields(string alias = null)
        {
            // The SELECT column list, with each column qualified by the optional alias. The order
            // here does not tie to the reader ordinals, because buildIndex looks each one up
            // separately.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Descricao, alias) + @",
                " + SqlField.get(() => TipoData, alias) + @",
                " + SqlField.get(() => DataInicial, alias) + @",
                " + SqlField.get(() => DataFinal, alias) + @",
                " + SqlField.get(() => TabelaPreco__Ide, alias) + @",
                " + SqlField.get(() => DataCriacao, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Ativo, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
