/*
 * Maps the AreaEntrega entity to and from its SQL table. The class produces the column list,
 * placeholder list and assignment list used to build insert and update text, and getParameters
 * supplies typed SqlParameter values for those placeholders. Reading takes two steps. buildIndex
 * stores each column's ordinal for a given reader in the matching int field, and fill then reads
 * the current row by those ordinals. So the int fields are state shared between the two calls, and
 * they hold only for the reader they were built from.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Each public int field has two roles: the lambdas below name it to produce column and
    /// parameter text, and buildIndex overwrites its value with a reader ordinal.
    /// </summary>
    public class AreaEntregaCoreDR : DataRecord<AreaEntrega>
    {           
        public int Ide;
        /// <summary>
        /// Id is listed in allFields, buildIndex and fill but not in allInsert, allInsertValues,
        /// allUpdateValues or getParameters, so this class only reads it back from the table and
        /// never writes it.
        /// </summary>
        public int Id;
        public int UF;
        public int Cidade;
        public int Bairro;
        public int Valor;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;

        /// <summary>
        /// The row key used here is Ide, not Id.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Uses the strict less variant on DataAlteracao, where Area_ImpressaoCoreDR uses the
        /// less-or-equal variant on its date column.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

        /// <summary>
        /// Parameter names come from SqlFilter.get on the same fields that allInsertValues uses, so
        /// each placeholder in the statement text finds its value here. A new column has to be
        /// added here and in allInsert, allInsertValues and allUpdateValues alike.
        /// </summary>
        public override SqlParameter[] getParameters(AreaEntrega obj)
        {
            var parametros = new[] {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => UF), System.Data.SqlDbType.VarChar, obj.UF),
                SqlDbParameter.create(SqlFilter.get(() => Cidade), System.Data.SqlDbType.VarChar, obj.Cidade),
                SqlDbParameter.create(SqlFilter.get(() => Bairro), System.Data.SqlDbType.VarChar, obj.Bairro),
                SqlDbParameter.create(SqlFilter.get(() => Valor), System.Data.SqlDbType.Decimal, obj.Valor),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
            };
            return parametros;
        }

        public override string allInsert()
        {
            // The column order must match allInsertValues item by item, since the two lists pair
            // up as the column part and the VALUES part of one insert.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => UF)},
                    {SqlField.onlyField(() => Cidade)},
                    {SqlField.onlyField(() => Bairro)},
                    {SqlField.onlyField(() => Valor)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => UF)},
                    {SqlFilter.get(() => Cidade)},
                    {SqlFilter.get(() => Bairro)},
                    {SqlFilter.get(() => Valor)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        public override string allUpdateValues()
        {
            // Ide is part of this assignment list as well as of PK, so all eight written columns
            // appear here.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => UF)},
                    {SqlFilter.equalOnlyField(() => Cidade)},
                    {SqlFilter.equalOnlyField(() => Bairro)},
                    {SqlFilter.equalOnlyField(() => Valor)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Requires buildIndex on the same reader first. A fresh instance has every field at 0, so
        /// calling fill before indexing would read column 0 for every property.
        /// </summary>
        public override AreaEntrega fill(System.Data.SqlClient.SqlDataReader dr)
        {
            var entity = new AreaEntrega();
            entity.Ide = dr.toGuid(this.Ide);
            entity.Id = dr.toInt(this.Id);
            entity.UF = dr.toString(this.UF);
            entity.Cidade = dr.toString(this.Cidade);
            entity.Bairro = dr.toString(this.Bairro);
            entity.Valor = dr.toDecimal(this.Valor);
            entity.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            entity.Status = dr.toInt(this.Status);
            entity.SaveWeb = dr.toBool(this.SaveWeb);
            return entity;
        }

        /// <summary>
        /// No other table is joined for this entity, so the join variant returns the plain fill
        /// result, as buildIndexJoin does for indexing.
        /// </summary>
        public override AreaEntrega fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var entity = this.fill(dr);
            return entity;
        }

        public override string TABLE_NAME { get; } = @"AreaEntrega";
        /// <summary>
        /// Unlike TABLE_NAME, this string carries an AS clause that names the table
        /// AreaEntregaCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = @"AreaEntrega AS AreaEntregaCoreDR";

        /// <summary>
        /// Ordinals are looked up once per reader, optionally under alias, and stay in the fields
        /// until the next call. Reusing this instance on a reader with a different column layout
        /// therefore needs a new buildIndex first.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => Id, dr, alias);
            this.UF = SqlFunction.getIndex(() => UF, dr, alias);
            this.Cidade = SqlFunction.getIndex(() => Cidade, dr, alias);
            this.Bairro = SqlFunction.getIndex(() => Bairro, dr, alias);
            this.Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects all nine columns, Id included. The same alias should be given to buildIndex for
        /// that query, since both pass it to the helpers for every column.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                    {SqlField.get(() => Ide, alias)},
                    {SqlField.get(() => Id, alias)},
                    {SqlField.get(() => UF, alias)},
                    {SqlField.get(() => Cidade, alias)},
                    {SqlField.get(() => Bairro, alias)},
                    {SqlField.get(() => Valor, alias)},
                    {SqlField.get(() => DataAlteracao, alias)},
                    {SqlField.get(() => Status, alias)},
                    {SqlField.get(() => SaveWeb, alias)}
                    ";
        }
    }
}
