/*
 * Maps ProdutoComposicao entities to and from the ProdutoComposicao table. The int fields hold no
 * entity data: buildIndex fills them with column indexes looked up on a SqlDataReader, and fill
 * then reads each column at those indexes, so buildIndex (or buildIndexJoin) must run on a reader
 * before fill (or fillJoin) is called for its rows. For writing, allInsert, allInsertValues and
 * allUpdateValues build comma-separated SQL fragments, and getParameters supplies the matching
 * parameters. All of them name columns through lambdas over the same fields. The join variants add
 * the related Produto through ProdutoDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public class ProdutoComposicaoCoreDR : DataRecord<ProdutoComposicao>
    {
        /// <summary>
        /// Each of these ints is a column index in the current reader, set by buildIndex and 0
        /// until then. The same fields are passed as lambdas to SqlField, SqlFilter and SqlFunction
        /// in every fragment below, so renaming one changes every fragment that uses it.
        /// </summary>
        public int Ide;
        public int Produto__Codigo;
        public int BaixarEstoque;
        public int AlterarComposicao;
        public int QtdeEstimada;
        public int DataAlteracao;
        public int TipoBaixaComposicao;
        /// <summary>
        /// Id is read by buildIndex, fill and allFields but is in none of the insert, update or
        /// parameter lists, so this record only loads it and never writes it.
        /// </summary>
        public int Id;
        public int Status;
        public int Tipo;
        public int Produto__Ide;
        public int DesagruparItens;
        public int SaveWeb;
        public int CustoEstimado;
        public ProdutoInsumoCoreDR InsumoDR = new ProdutoInsumoCoreDR();
        /// <summary>
        /// ProdutoDR keeps its own column indexes, which buildIndexJoin sets and fillJoin reads to
        /// attach the Produto on the same row.
        /// </summary>
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        public ProdutoPrecoCoreDR ProdutoPrecoDR = new ProdutoPrecoCoreDR();
        public override string TABLE_NAME { get; } = "ProdutoComposicao";

        /// <summary>
        /// The table is aliased with the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = @"ProdutoComposicao AS ProdutoComposicaoCoreDR";

        /// <summary>
        /// The key condition is built from Ide with equalOnlyField, the same helper allUpdateValues
        /// uses for each column.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField<int>(() => Ide);

        /// <summary>
        /// Built from the DataAlteracao column with lessOnlyField, not the equality helper that PK
        /// uses.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField<int>(() => DataAlteracao);

        /// <summary>
        /// Creates one parameter for each of the 13 written columns, all but Id. Its SqlDbTypes
        /// pair with the conversions fill applies: UniqueIdentifier with toGuid, VarChar with
        /// toString, Bit with toBool, Decimal with toDecimal, DateTime with toDateTime and Int with
        /// toInt. Changing a column's type means changing both places.
        /// </summary>
        public override SqlParameter[] getParameters(ProdutoComposicao obj)
        {
            var param = new SqlParameter[]{
                    SqlDbParameter.create(SqlFilter.get<int>(() => Ide),
                        System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Codigo),
                        System.Data.SqlDbType.VarChar, obj.Produto__Codigo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => BaixarEstoque),
                        System.Data.SqlDbType.Bit, obj.BaixarEstoque),
                    SqlDbParameter.create(SqlFilter.get<int>(() => AlterarComposicao),
                        System.Data.SqlDbType.Bit, obj.AlterarComposicao),
                    SqlDbParameter.create(SqlFilter.get<int>(() => QtdeEstimada),
                        System.Data.SqlDbType.Decimal, obj.QtdeEstimada),
                    SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao),
                        System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get<int>(() => TipoBaixaComposicao),
                        System.Data.SqlDbType.Int, obj.TipoBaixaComposicao),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Status),
                        System.Data.SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Tipo),
                        System.Data.SqlDbType.Int, obj.Tipo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Ide),
                        System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => DesagruparItens),
                        System.Data.SqlDbType.Bit, obj.DesagruparItens),
                    SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb),
                        System.Data.SqlDbType.Bit, obj.SaveWeb),
                    SqlDbParameter.create(SqlFilter.get<int>(() => CustoEstimado),
                        System.Data.SqlDbType.Decimal, obj.CustoEstimado)
                };

            return param;
        }

        /// <summary>
        /// Column list for an INSERT. It must name the same columns in the same order as
        /// allInsertValues, because the two lists pair by position: the fifth column, QtdeEstimada,
        /// takes the fifth value.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Produto__Codigo) + @",
                    " + SqlField.onlyField<int>(() => BaixarEstoque) + @",
                    " + SqlField.onlyField<int>(() => AlterarComposicao) + @",
                    " + SqlField.onlyField<int>(() => QtdeEstimada) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<int>(() => TipoBaixaComposicao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => Tipo) + @",
                    " + SqlField.onlyField<int>(() => Produto__Ide) + @",
                    " + SqlField.onlyField<int>(() => DesagruparItens) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @",
                    " + SqlField.onlyField<int>(() => CustoEstimado) + @"
                    ";
        }

        /// <summary>
        /// Each entry is the SqlFilter.get string that getParameters also uses as the parameter
        /// name, so every placeholder here has to have a parameter built there under the same
        /// expression.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get<int>(() => Ide) + @",
                    " + SqlFilter.get<int>(() => Produto__Codigo) + @",
                    " + SqlFilter.get<int>(() => BaixarEstoque) + @",
                    " + SqlFilter.get<int>(() => AlterarComposicao) + @",
                    " + SqlFilter.get<int>(() => QtdeEstimada) + @",
                    " + SqlFilter.get<int>(() => DataAlteracao) + @",
                    " + SqlFilter.get<int>(() => TipoBaixaComposicao) + @",
                    " + SqlFilter.get<int>(() => Status) + @",
                    " + SqlFilter.get<int>(() => Tipo) + @",
                    " + SqlFilter.get<int>(() => Produto__Ide) + @",
                    " + SqlFilter.get<int>(() => DesagruparItens) + @",
                    " + SqlFilter.get<int>(() => SaveWeb) + @",                    
                    " + SqlFilter.get<int>(() => CustoEstimado) + @"
                    ";
        }

        /// <summary>
        /// Column-equals-parameter assignments for an UPDATE. Ide is assigned as well, with the
        /// same expression PK uses for the key, and Id is left out, as in the insert lists.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Codigo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => BaixarEstoque) + @",
                    " + SqlFilter.equalOnlyField<int>(() => AlterarComposicao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => QtdeEstimada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => TipoBaixaComposicao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DesagruparItens) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField<int>(() => CustoEstimado) + @"
                    ";
        }

        /// <summary>
        /// Converts each column at the index buildIndex stored. If buildIndex has not run, every
        /// field is still 0 and every read targets index 0. The conversion chosen for each column
        /// must fit the type written for it in getParameters.
        /// </summary>
        public override ProdutoComposicao fill(SqlDataReader dr)
        {
            var obj = new ProdutoComposicao();
            obj.Ide = dr.toGuid(Ide);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.BaixarEstoque = dr.toBool(BaixarEstoque);
            obj.AlterarComposicao = dr.toBool(AlterarComposicao);
            obj.QtdeEstimada = dr.toDecimal(QtdeEstimada);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.TipoBaixaComposicao = dr.toInt(TipoBaixaComposicao);
            obj.Id = dr.toInt(Id);
            obj.Status = dr.toInt(Status);
            obj.Tipo = dr.toInt(Tipo);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.DesagruparItens = dr.toBool(DesagruparItens);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.CustoEstimado = dr.toDecimal(CustoEstimado);
            return obj;
        }

        /// <summary>
        /// Builds the composition first, then fills Produto from the same reader row. The query
        /// must therefore also select Produto's columns, and buildIndexJoin must have set
        /// ProdutoDR's indexes.
        /// </summary>
        public override ProdutoComposicao fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up the index of each of the 14 columns, Id included. The same alias is passed to
        /// every lookup, so it should match the alias under which the query selected these columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex<int>(() => Produto__Codigo, dr, alias);
            BaixarEstoque = SqlFunction.getIndex<int>(() => BaixarEstoque, dr, alias);
            AlterarComposicao = SqlFunction.getIndex<int>(() => AlterarComposicao, dr, alias);
            QtdeEstimada = SqlFunction.getIndex<int>(() => QtdeEstimada, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            TipoBaixaComposicao = SqlFunction.getIndex<int>(() => TipoBaixaComposicao, dr, alias);
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr, alias);
            Produto__Ide = SqlFunction.getIndex<int>(() => Produto__Ide, dr, alias);
            DesagruparItens = SqlFunction.getIndex<int>(() => DesagruparItens, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            CustoEstimado = SqlFunction.getIndex<int>(() => CustoEstimado, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // ProdutoDR.buildIndex gets no alias, so Produto's columns are looked up without one,
            // whatever alias the composition itself uses.
            ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// Select list of all 14 columns, including Id, which the write lists omit. The given alias
        /// is passed to each column, so one alias covers the whole list.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Produto__Codigo, alias) + @",
                " + SqlField.get<int>(() => BaixarEstoque, alias) + @",
                " + SqlField.get<int>(() => AlterarComposicao, alias) + @",
                " + SqlField.get<int>(() => QtdeEstimada, alias) + @",
                " + SqlField.get<int>(() => DataAlteracao, alias) + @",
                " + SqlField.get<int>(() => TipoBaixaComposicao, alias) + @",
                " + SqlField.get<int>(() => Id, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => Tipo, alias) + @",
                " + SqlField.get<int>(() => Produto__Ide, alias) + @",
                " + SqlField.get<int>(() => DesagruparItens, alias) + @",
                " + SqlField.get<int>(() => SaveWeb, alias) + @",
                " + SqlField.get<int>(() => CustoEstimado, alias) + @"
                ";
        }
    }
}
