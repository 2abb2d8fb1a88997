/*
 * Maps the Expedicao entity to the Expedicao table and back. Each int field names a column through
 * its lambda and stores that column's reader ordinal as its value. Writing goes through
 * getParameters and the insert, value and update lists, which share the same column order. Reading
 * needs buildIndex to store ordinals before fill turns a row into an Expedicao. The join variants
 * also read the responsible employee through a nested FuncionarioCoreDR.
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
    /// Like the other records, the int fields are ordinals and default to 0 until buildIndex runs.
    /// </summary>
    public class ExpedicaoCoreDR : DataRecord<Expedicao>
    {
        //chave primaria
        public int Ide;
        //campos
        public int Id;
        public int DataAlteracao;
        public int Status;
        public int Tipo;
        public int Relacionado__Ide;
        public int FuncionarioResponsavel__Ide;
        public int DataInicio;
        public int DataFim;
        public int Observacao;
        //Aliases para o SQL
        public override string TABLE_NAME { get; } = "Expedicao";
        /// <summary>
        /// The table is aliased by the class name so it can be joined with the employee table.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Expedicao AS ExpedicaoCoreDR";
        //chavePrimaria
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        //Dataset de parametros
        public override SqlParameter[] getParameters(Expedicao obj)
        {
            // Each parameter name matches an allInsertValues placeholder. Id is not among the
            // parameters, so it is never written from the entity.
            SqlParameter[] pars =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => Relacionado__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Relacionado__Ide),
                SqlDbParameter.create(SqlFilter.get(() => FuncionarioResponsavel__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.FuncionarioResponsavel__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataInicio), System.Data.SqlDbType.DateTime, obj.DataInicio),
                SqlDbParameter.create(SqlFilter.get(() => DataFim), System.Data.SqlDbType.DateTime, obj.DataFim),
                SqlDbParameter.create(SqlFilter.get(() => Observacao), System.Data.SqlDbType.VarChar, obj.Observacao)
            };
            return pars;
        }
        //query de insercao com os aliases
        public override string allInsert()
        {
            // The columns are listed in the same order as allInsertValues, with Id left out, so an
            // insert does not supply Id.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => Tipo) + @",
                    " + SqlField.onlyField(() => Relacionado__Ide) + @",
                    " + SqlField.onlyField(() => FuncionarioResponsavel__Ide) + @",
                    " + SqlField.onlyField(() => DataInicio) + @",
                    " + SqlField.onlyField(() => DataFim) + @",
                    " + SqlField.onlyField(() => Observacao) + @"
                    ";
        }
        //Query de insercao
        public override string allInsertValues()
        {
            // One placeholder per column in allInsert, in the same order. A new column has to be
            // added here, in allInsert and in getParameters.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Tipo) + @",
                    " + SqlFilter.get(() => Relacionado__Ide) + @",
                    " + SqlFilter.get(() => FuncionarioResponsavel__Ide) + @",
                    " + SqlFilter.get(() => DataInicio) + @",
                    " + SqlFilter.get(() => DataFim) + @",
                    " + SqlFilter.get(() => Observacao) + @"
                    ";
        }
        //Query de update
        public override string allUpdateValues()
        {
            // Sets every written column, Ide included, but leaves out Id, so an update never
            // changes it.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => Relacionado__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => FuncionarioResponsavel__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataInicio) + @",
                    " + SqlFilter.equalOnlyField(() => DataFim) + @",
                    " + SqlFilter.equalOnlyField(() => Observacao) + @"
                    ";
        }
        //Preenche as entidades
        public override Expedicao fill(SqlDataReader dr)
        {
            // Reads each property at its stored ordinal. Id is read back even though the write
            // lists leave it out.
            Expedicao obj = new Expedicao();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Tipo = dr.toInt(Tipo);
            // Relacionado__Ide is kept as a bare key; no joined record is filled for it.
            obj.Relacionado__Ide = dr.toGuid(Relacionado__Ide);
            obj.FuncionarioResponsavel__Ide = dr.toGuid(FuncionarioResponsavel__Ide);
            obj.DataInicio = dr.toDateTime(DataInicio);
            obj.DataFim = dr.toDateTime(DataFim);
            obj.Observacao = dr.toString(Observacao);
            return obj;
        }
        /// <summary>
        /// This employee mapper keeps its own ordinals, which buildIndexJoin fills before fillJoin
        /// reads them.
        /// </summary>
        public FuncionarioCoreDR FuncionarioCoreDR = new FuncionarioCoreDR();
        //Preenche as entidades e relacionamentos JOIN
        public override Expedicao fillJoin(SqlDataReader dr)
        {
            // Fills the Expedicao first, then attaches the employee read from the joined columns
            // of the same row.
            var obj = fill(dr);
            obj.FuncionarioResponsavel = FuncionarioCoreDR.fill(dr);
             return obj;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Looks up every ordinal once per reader, including Id, so fill can read by position.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Relacionado__Ide = SqlFunction.getIndex(() => Relacionado__Ide, dr, alias);
            FuncionarioResponsavel__Ide = SqlFunction.getIndex(() => FuncionarioResponsavel__Ide, dr, alias);
            DataInicio = SqlFunction.getIndex(() => DataInicio, dr, alias);
            DataFim = SqlFunction.getIndex(() => DataFim, dr, alias);
            Observacao = SqlFunction.getIndex(() => Observacao, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // Here the employee mapper resolves its ordinals without the alias passed to this
            // method.
            FuncionarioCoreDR.buildIndex(dr);
        }
        public override string allFields(string alias = null)
        {
            // The SELECT list, qualified by the optional alias. It includes Id even though the
            // write lists omit it.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Tipo, alias) + @",
                " + SqlField.get(() => Relacionado__Ide, alias) + @",
                " + SqlField.get(() => FuncionarioResponsavel__Ide, alias) + @",
                " + SqlField.get(() => DataInicio, alias) + @",
                " + SqlField.get(() => DataFim, alias) + @",
                " + SqlField.get(() => Observacao, alias) + @"
                ";
        }
    }
}
