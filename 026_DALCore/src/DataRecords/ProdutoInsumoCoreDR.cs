/*
 * Maps the ProdutoInsumo table to and from SQL Server. Each int field holds the reader position of
 * the column it stands for: buildIndex sets these positions and fill reads through them to build
 * one ProdutoInsumo per row. The same fields, passed as lambdas, feed the helpers that build the
 * select list, the insert columns and placeholders, and the update assignments, while
 * getParameters supplies the values. Call buildIndex or buildIndexJoin once per reader before fill
 * or fillJoin. The positions live in this instance, so indexing a second reader overwrites the
 * positions the first one relied on.
 */
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public partial class ProdutoInsumoCoreDR : DataRecord<ProdutoInsumo>
    {
        /// <summary>
        /// These fields hold column positions, not entity values; each is set by buildIndex from
        /// the current reader and used by fill. Id is indexed, selected and read, but it is not
        /// among the written columns in getParameters, allInsert, allInsertValues or
        /// allUpdateValues.
        /// </summary>
        public int Ide;
        public int Linha;
        public int ProdutoComposicao__Ide;
        public int Qtde;
        public int DataAlteracao;
        public int ProdutoInsumo__Codigo;
        public int Id;
        public int Status;
        public int Tipo;
        public int Produto__Ide;
        public int PrecoPercentual;
        public int SaveWeb;
        public int CustoPercentual;

        public override string TABLE_NAME { get; } = "ProdutoInsumo";
        /// <summary>
        /// Used where the table is referenced with an alias, with ProdutoInsumoCoreDR as the alias
        /// name in that SQL.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoInsumo AS ProdutoInsumoCoreDR";


        /// <summary>
        /// The key condition is built from Ide alone through SqlFilter.equalOnlyField.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Save-time condition on DataAlteracao, built through SqlFilter.lessOnlyField.
        /// DataAlteracao is also one of the written columns, so the object's value is sent along
        /// with each save.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// Supplies one parameter per written column, twelve in all. Each is named by SqlFilter.get
        /// on the same field that allInsertValues uses, so parameter names match the placeholders
        /// in those strings. Id has no parameter. Each SqlDbType must fit the column: Ide and the
        /// __Ide columns are UniqueIdentifier, and SaveWeb is Bit.
        /// </summary>
        public override SqlParameter[] getParameters(ProdutoInsumo obj)
        {
            SqlParameter[] param =
            {
SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
SqlDbParameter.create(SqlFilter.get(() => Linha), System.Data.SqlDbType.Int, obj.Linha),
SqlDbParameter.create(SqlFilter.get(() => ProdutoComposicao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ProdutoComposicao__Ide),
SqlDbParameter.create(SqlFilter.get(() => Qtde), System.Data.SqlDbType.Decimal, obj.Qtde),
SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
SqlDbParameter.create(SqlFilter.get(() => ProdutoInsumo__Codigo), System.Data.SqlDbType.VarChar, obj.ProdutoInsumo__Codigo),
SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.Int, obj.Tipo),
SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
SqlDbParameter.create(SqlFilter.get(() => PrecoPercentual), System.Data.SqlDbType.Decimal, obj.PrecoPercentual),
SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
SqlDbParameter.create(SqlFilter.get(() => CustoPercentual), System.Data.SqlDbType.Decimal, obj.CustoPercentual)
            };
            return param;
        }


        /// <summary>
        /// Column list for INSERT. It must keep the same order as allInsertValues so that each
        /// column lines up with its value.
        /// </summary>
        public override string allInsert()
            => $@"
                    { SqlField.onlyField(() => Ide) },
                    { SqlField.onlyField(() => Linha) },
                    { SqlField.onlyField(() => ProdutoComposicao__Ide) },
                    { SqlField.onlyField(() => Qtde) },
                    { SqlField.onlyField(() => DataAlteracao) },
                    { SqlField.onlyField(() => ProdutoInsumo__Codigo) },
                    { SqlField.onlyField(() => Status) },
                    { SqlField.onlyField(() => Tipo) },
                    { SqlField.onlyField(() => Produto__Ide) },
                    { SqlField.onlyField(() => PrecoPercentual) },
                    { SqlField.onlyField(() => SaveWeb) },
                    { SqlField.onlyField(() => CustoPercentual) }
                    ";

        /// <summary>
        /// Value placeholders for INSERT, built with the same SqlFilter.get names that
        /// getParameters gives its parameters.
        /// </summary>
        public override string allInsertValues()
            => $@"
                    { SqlFilter.get(() => Ide) },
                    { SqlFilter.get(() => Linha) },
                    { SqlFilter.get(() => ProdutoComposicao__Ide) },
                    { SqlFilter.get(() => Qtde) },
                    { SqlFilter.get(() => DataAlteracao) },
                    { SqlFilter.get(() => ProdutoInsumo__Codigo) },
                    { SqlFilter.get(() => Status) },
                    { SqlFilter.get(() => Tipo) },
                    { SqlFilter.get(() => Produto__Ide) },
                    { SqlFilter.get(() => PrecoPercentual) },
                    { SqlFilter.get(() => SaveWeb) },
                    { SqlFilter.get(() => CustoPercentual) }
                    ";

        /// <summary>
        /// Assignment list for UPDATE, with one entry per written column. Ide itself is among them,
        /// alongside its use in the PK condition.
        /// </summary>
        public override string allUpdateValues()
            => $@"
                    { SqlFilter.equalOnlyField(() => Ide) },
                    { SqlFilter.equalOnlyField(() => Linha) },
                    { SqlFilter.equalOnlyField(() => ProdutoComposicao__Ide) },
                    { SqlFilter.equalOnlyField(() => Qtde) },
                    { SqlFilter.equalOnlyField(() => DataAlteracao) },
                    { SqlFilter.equalOnlyField(() => ProdutoInsumo__Codigo) },
                    { SqlFilter.equalOnlyField(() => Status) },
                    { SqlFilter.equalOnlyField(() => Tipo) },
                    { SqlFilter.equalOnlyField(() => Produto__Ide) },
                    { SqlFilter.equalOnlyField(() => PrecoPercentual) },
                    { SqlFilter.equalOnlyField(() => SaveWeb) },
                    { SqlFilter.equalOnlyField(() => CustoPercentual) }
                    ";

        /// <summary>
        /// Reads one row using the positions stored by buildIndex, converting each with the reader
        /// extension that matches the entity property's type. Before buildIndex runs, every stored
        /// position is still 0.
        /// </summary>
        public override ProdutoInsumo fill(SqlDataReader dr)
        {
            var obj = new ProdutoInsumo();
            obj.Ide = dr.toGuid(Ide);
            obj.Linha = dr.toInt(Linha);
            obj.ProdutoComposicao__Ide = dr.toGuid(ProdutoComposicao__Ide);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.ProdutoInsumo__Codigo = dr.toString(ProdutoInsumo__Codigo);
            obj.Id = dr.toInt(Id);
            obj.Status = dr.toInt(Status);
            obj.Tipo = dr.toInt(Tipo);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.PrecoPercentual = dr.toDecimal(PrecoPercentual);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.CustoPercentual = dr.toDecimal(CustoPercentual);
            return obj;
        }

        /// <summary>
        /// Adds the linked Produto, read from the same row. buildIndexJoin must have run so that
        /// ProdutoDR has its positions.
        /// </summary>
        public override ProdutoInsumo fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up each field's column in the reader through SqlFunction.getIndex, passing alias
        /// so aliased columns can be matched. Each result overwrites that field's previous
        /// position.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Linha = SqlFunction.getIndex(() => Linha, dr, alias);
            ProdutoComposicao__Ide = SqlFunction.getIndex(() => ProdutoComposicao__Ide, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            ProdutoInsumo__Codigo = SqlFunction.getIndex(() => ProdutoInsumo__Codigo, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            PrecoPercentual = SqlFunction.getIndex(() => PrecoPercentual, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            CustoPercentual = SqlFunction.getIndex(() => CustoPercentual, dr, alias);
        }

        /// <summary>
        /// Indexes this record and ProdutoDR against one reader; ProdutoDR is indexed without the
        /// alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// Select list of all thirteen columns, including Id, each built through SqlField.get with
        /// the optional alias.
        /// </summary>
        public override string allFields(string alias = null)
            => $@"
                { SqlField.get(()=>Ide, alias) },
                { SqlField.get(()=>Linha, alias) },
                { SqlField.get(()=>ProdutoComposicao__Ide, alias) },
                { SqlField.get(()=>Qtde, alias) },
                { SqlField.get(()=>DataAlteracao, alias) },
                { SqlField.get(()=>ProdutoInsumo__Codigo, alias) },
                { SqlField.get(()=>Id, alias) },
                { SqlField.get(()=>Status, alias) },
                { SqlField.get(()=>Tipo, alias) },
                { SqlField.get(()=>Produto__Ide, alias) },
                { SqlField.get(()=>PrecoPercentual, alias) },
                { SqlField.get(()=>SaveWeb, alias) },
                { SqlField.get(()=>CustoPercentual, alias) }
                ";
    }
}
