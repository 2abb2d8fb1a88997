/*
 * Maps rows of the Producao table to Producao entities and back, using ADO.NET SqlClient. Each int
 * field holds the position of one column in the current SqlDataReader. buildIndex, or
 * buildIndexJoin for the product join, sets those positions through SqlFunction.getIndex, and fill
 * or fillJoin then read each column at its stored position into a new entity. For writes,
 * allInsert, allInsertValues and allUpdateValues build SQL fragments by string concatenation, and
 * getParameters supplies the matching SqlParameter values from an entity. The join path reads
 * through the nested ProdutoCoreDR, so buildIndexJoin must run on a reader before fillJoin is
 * called on it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;

namespace DALCore.DataRecords{
    /// <summary>
    /// The DataRecord&lt;Producao&gt; base class decides when these overrides run. The int fields
    /// are mutable instance state written by buildIndex, so an instance holds positions for one
    /// reader layout at a time. If a query selects a different column set, buildIndex has to run
    /// again on that reader before any fill.
    /// </summary>
    public class ProducaoCoreDR : DataRecord<Producao> {
        /// <summary>
        /// The bare table name, for statements that need no alias, such as the INSERT and UPDATE
        /// column lists built below.
        /// </summary>
        public override string TABLE_NAME { get; } = "Producao";
        /// <summary>
        /// The table with an alias named after this class, for SELECT statements that alias the
        /// table this way.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Producao AS ProducaoCoreDR";
        
        /// <summary>
        /// Each of these int fields stands for one column and holds its position in the reader, not
        /// the column's value. The field's type says nothing about the column's SQL type, which is
        /// set in getParameters. Until buildIndex runs, every field keeps the default 0, so fill
        /// would read column 0 for every field.
        /// </summary>
        public int Ide;
        public int Sequencia;
        public int Movimento__Ide;
        public int ProdutoProduzido__Codigo;
        public int DataProducao;
        public int DataValidade;
        public int Qtde;
        public int Efetivado;
        public int EfetivadoData;
        public int Efetivado_Por;
        public int EfetivadoPor__Ide;
        public int Ordem;
        public int QtdeEstimada;
        public int QtdeProduzida;
        public int Status;
        public int DataAlteracao;
        /// <summary>
        /// Id appears in allFields, buildIndex and fill only. It is absent from getParameters,
        /// allInsert, allInsertValues and allUpdateValues, so it is read from the table but never
        /// written by this record.
        /// </summary>
        public int Id;
        public int StatusProducao;
        public int Tipo;
        public int MovimentoDesagregado__Ide;
        public int MovimentoSubprodutos__Ide;
        public int MovimentoPerda__Ide;
        public int Produto__Ide;
        public int Filial__Codigo;
        public int Observacao;
        public int SaveWeb;
        
        /// <summary>
        /// Builds the key condition from Ide alone, using the same equalOnlyField helper that
        /// allUpdateValues uses for each column.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => this.Ide); } }
        /// <summary>
        /// Builds a lessOnlyField condition on DataAlteracao and exposes it under the base class's
        /// save-related member; the base class decides how it is used.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField(() => this.DataAlteracao); } }
        /// <summary>
        /// Builds one parameter for each of the 25 written columns, in the same order as allInsert
        /// and allInsertValues; Id is the one column left out. Each parameter's name comes from
        /// SqlFilter.get on the same field that allInsertValues uses, which keeps the placeholders
        /// and parameters matched. The SqlDbType given here is the only place the column's SQL type
        /// is declared. For example, Ide and the other __Ide columns go out as UniqueIdentifier,
        /// ProdutoProduzido__Codigo and Ordem as VarChar, and Efetivado and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Producao obj) {
            SqlParameter[] p =  {
SqlDbParameter.create(SqlFilter.get(() => this.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
SqlDbParameter.create(SqlFilter.get(() => this.Sequencia), SqlDbType.                    Int, obj.Sequencia),
SqlDbParameter.create(SqlFilter.get(() => this.Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.ProdutoProduzido__Codigo), SqlDbType.VarChar, obj.ProdutoProduzido__Codigo),
SqlDbParameter.create(SqlFilter.get(() => this.DataProducao), SqlDbType.               DateTime, obj.DataProducao),
SqlDbParameter.create(SqlFilter.get(() => this.DataValidade), SqlDbType.               DateTime, obj.DataValidade),
SqlDbParameter.create(SqlFilter.get(() => this.Qtde), SqlDbType.                    Decimal, obj.Qtde),
SqlDbParameter.create(SqlFilter.get(() => this.Efetivado), SqlDbType.                      Bit, obj.Efetivado),
SqlDbParameter.create(SqlFilter.get(() => this.EfetivadoData), SqlDbType.               DateTime, obj.EfetivadoData),
SqlDbParameter.create(SqlFilter.get(() => this.Efetivado_Por), SqlDbType.                    Int, obj.Efetivado_Por),
SqlDbParameter.create(SqlFilter.get(() => this.EfetivadoPor__Ide), SqlDbType.UniqueIdentifier, obj.EfetivadoPor__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.Ordem), SqlDbType.VarChar, obj.Ordem),
SqlDbParameter.create(SqlFilter.get(() => this.QtdeEstimada), SqlDbType.                    Decimal, obj.QtdeEstimada),
SqlDbParameter.create(SqlFilter.get(() => this.QtdeProduzida), SqlDbType.                    Decimal, obj.QtdeProduzida),
SqlDbParameter.create(SqlFilter.get(() => this.Status), SqlDbType.                        Int, obj.Status),
SqlDbParameter.create(SqlFilter.get(() => this.DataAlteracao), SqlDbType.               DateTime, obj.DataAlteracao),
SqlDbParameter.create(SqlFilter.get(() => this.StatusProducao), SqlDbType.                    Int, obj.StatusProducao),
SqlDbParameter.create(SqlFilter.get(() => this.Tipo), SqlDbType.                                 Int, obj.Tipo),
SqlDbParameter.create(SqlFilter.get(() => this.MovimentoDesagregado__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoDesagregado__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.MovimentoSubprodutos__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoSubprodutos__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.MovimentoPerda__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoPerda__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
SqlDbParameter.create(SqlFilter.get(() => this.Filial__Codigo), SqlDbType.                    Int, obj.Filial__Codigo),
SqlDbParameter.create(SqlFilter.get(() => this.Observacao), SqlDbType.VarChar, obj.Observacao),
SqlDbParameter.create(SqlFilter.get(() => this.SaveWeb), SqlDbType.                          Bit, obj.SaveWeb)};
            // The array is built afresh on each call, so parameters from one command are not
            // reused on another.
            return p;
        }

        /// <summary>
        /// Produces the comma-separated column list for an INSERT, holding the same 25 columns in
        /// the same order as allInsertValues and getParameters. Adding a column means adding it
        /// here, in allInsertValues, in getParameters, and in allFields, buildIndex and fill, or
        /// the lists and reads stop lining up.
        /// </summary>
        public override string allInsert () {
            return @"
                    "+SqlField.onlyField(() => this.Ide)+@",
                    "+SqlField.onlyField(() => this.Sequencia)+@",
                    "+SqlField.onlyField(() => this.Movimento__Ide)+@",
                    "+SqlField.onlyField(() => this.ProdutoProduzido__Codigo)+@",
                    "+SqlField.onlyField(() => this.DataProducao)+@",
                    "+SqlField.onlyField(() => this.DataValidade)+@",
                    "+SqlField.onlyField(() => this.Qtde)+@",
                    "+SqlField.onlyField(() => this.Efetivado)+@",
                    "+SqlField.onlyField(() => this.EfetivadoData)+@",
                    "+SqlField.onlyField(() => this.Efetivado_Por)+@",
                    "+SqlField.onlyField(() => this.EfetivadoPor__Ide)+@",
                    "+SqlField.onlyField(() => this.Ordem)+@",
                    "+SqlField.onlyField(() => this.QtdeEstimada)+@",
                    "+SqlField.onlyField(() => this.QtdeProduzida)+@",
                    "+SqlField.onlyField(() => this.Status)+@",
                    "+SqlField.onlyField(() => this.DataAlteracao)+@",
                    "+SqlField.onlyField(() => this.StatusProducao)+@",
                    "+SqlField.onlyField(() => this.Tipo)+@",
                    "+SqlField.onlyField(() => this.MovimentoDesagregado__Ide)+@",
                    "+SqlField.onlyField(() => this.MovimentoSubprodutos__Ide)+@",
                    "+SqlField.onlyField(() => this.MovimentoPerda__Ide)+@",
                    "+SqlField.onlyField(() => this.Produto__Ide)+@",
                    "+SqlField.onlyField(() => this.Filial__Codigo)+@",
                    "+SqlField.onlyField(() => this.Observacao)+@",
                    "+SqlField.onlyField(() => this.SaveWeb)+@"
                    ";
        }
        /// <summary>
        /// Produces the value placeholders that line up by position with allInsert. Each entry
        /// comes from SqlFilter.get on the same field that names the parameter in getParameters, so
        /// an entry dropped here without dropping it there leaves an unused parameter.
        /// </summary>
        public override string allInsertValues () {
            return @"
                    "+SqlFilter.get(() => this.Ide)+@",
                    "+SqlFilter.get(() => this.Sequencia)+@",
                    "+SqlFilter.get(() => this.Movimento__Ide)+@",
                    "+SqlFilter.get(() => this.ProdutoProduzido__Codigo)+@",
                    "+SqlFilter.get(() => this.DataProducao)+@",
                    "+SqlFilter.get(() => this.DataValidade)+@",
                    "+SqlFilter.get(() => this.Qtde)+@",
                    "+SqlFilter.get(() => this.Efetivado)+@",
                    "+SqlFilter.get(() => this.EfetivadoData)+@",
                    "+SqlFilter.get(() => this.Efetivado_Por)+@",
                    "+SqlFilter.get(() => this.EfetivadoPor__Ide)+@",
                    "+SqlFilter.get(() => this.Ordem)+@",
                    "+SqlFilter.get(() => this.QtdeEstimada)+@",
                    "+SqlFilter.get(() => this.QtdeProduzida)+@",
                    "+SqlFilter.get(() => this.Status)+@",
                    "+SqlFilter.get(() => this.DataAlteracao)+@",
                    "+SqlFilter.get(() => this.StatusProducao)+@",
                    "+SqlFilter.get(() => this.Tipo)+@",
                    "+SqlFilter.get(() => this.MovimentoDesagregado__Ide)+@",
                    "+SqlFilter.get(() => this.MovimentoSubprodutos__Ide)+@",
                    "+SqlFilter.get(() => this.MovimentoPerda__Ide)+@",
                    "+SqlFilter.get(() => this.Produto__Ide)+@",
                    "+SqlFilter.get(() => this.Filial__Codigo)+@",
                    "+SqlFilter.get(() => this.Observacao)+@",
                    "+SqlFilter.get(() => this.SaveWeb)+@"
                    ";
        }
        /// <summary>
        /// Produces the assignment list for an UPDATE, one equalOnlyField entry per written column.
        /// Ide is included, so the key column is assigned from its own parameter as well as being
        /// matched through PK. Id is left out here too.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    "+SqlFilter.equalOnlyField(() => this.Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.Sequencia)+@",
                    "+SqlFilter.equalOnlyField(() => this.Movimento__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.ProdutoProduzido__Codigo)+@",
                    "+SqlFilter.equalOnlyField(() => this.DataProducao)+@",
                    "+SqlFilter.equalOnlyField(() => this.DataValidade)+@",
                    "+SqlFilter.equalOnlyField(() => this.Qtde)+@",
                    "+SqlFilter.equalOnlyField(() => this.Efetivado)+@",
                    "+SqlFilter.equalOnlyField(() => this.EfetivadoData)+@",
                    "+SqlFilter.equalOnlyField(() => this.Efetivado_Por)+@",
                    "+SqlFilter.equalOnlyField(() => this.EfetivadoPor__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.Ordem)+@",
                    "+SqlFilter.equalOnlyField(() => this.QtdeEstimada)+@",
                    "+SqlFilter.equalOnlyField(() => this.QtdeProduzida)+@",
                    "+SqlFilter.equalOnlyField(() => this.Status)+@",
                    "+SqlFilter.equalOnlyField(() => this.DataAlteracao)+@",
                    "+SqlFilter.equalOnlyField(() => this.StatusProducao)+@",
                    "+SqlFilter.equalOnlyField(() => this.Tipo)+@",
                    "+SqlFilter.equalOnlyField(() => this.MovimentoDesagregado__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.MovimentoSubprodutos__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.MovimentoPerda__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.Produto__Ide)+@",
                    "+SqlFilter.equalOnlyField(() => this.Filial__Codigo)+@",
                    "+SqlFilter.equalOnlyField(() => this.Observacao)+@",
                    "+SqlFilter.equalOnlyField(() => this.SaveWeb)+@"
                    ";
        }

        /// <summary>
        /// Creates a new Producao and copies every mapped column into it, Id included, reading each
        /// one at the position stored by the last buildIndex. The converter used for each field
        /// must match the column's SQL type: toGuid for UniqueIdentifier, toDecimal for the
        /// quantities, toBool for the Bit flags. How null column values are handled is left to
        /// those Util.Extensions methods.
        /// </summary>
        public override Producao fill(SqlDataReader dr) {
            var obj = new Producao();
            // The argument is this record's Ide field, the stored column position, not the
            // entity's value.
            obj.Ide = dr.toGuid(Ide);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.ProdutoProduzido__Codigo = dr.toString(ProdutoProduzido__Codigo);
            obj.DataProducao = dr.toDateTime(DataProducao);
            obj.DataValidade = dr.toDateTime(DataValidade);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Efetivado = dr.toBool(Efetivado);
            obj.EfetivadoData = dr.toDateTime(EfetivadoData);
            obj.Efetivado_Por = dr.toInt(Efetivado_Por);
            obj.EfetivadoPor__Ide = dr.toGuid(EfetivadoPor__Ide);
            obj.Ordem = dr.toString(Ordem);
            obj.QtdeEstimada = dr.toDecimal(QtdeEstimada);
            obj.QtdeProduzida = dr.toDecimal(QtdeProduzida);
            obj.Status = dr.toInt(Status);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            // Id is filled here even though no write method sends it back to the table.
            obj.Id = dr.toInt(Id);
            obj.StatusProducao = dr.toInt(StatusProducao);
            obj.Tipo = dr.toInt(Tipo);
            obj.MovimentoDesagregado__Ide = dr.toGuid(MovimentoDesagregado__Ide);
            obj.MovimentoSubprodutos__Ide = dr.toGuid(MovimentoSubprodutos__Ide);
            obj.MovimentoPerda__Ide = dr.toGuid(MovimentoPerda__Ide);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Observacao = dr.toString(Observacao);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// Extends fill with the joined product row and that product's sale unit, all taken from
        /// the same reader row. This depends on buildIndexJoin having set positions on ProdutoDR
        /// and its Unidade_VendaDR first.
        /// </summary>
        public override Producao fillJoin(SqlDataReader dr){
            var obj = fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            // Unidade_VendaDR is a member of ProdutoDR, so its positions come from the
            // ProdutoDR.Unidade_VendaDR.buildIndex call in buildIndexJoin.
            obj.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// Looks up each field's column in the reader through SqlFunction.getIndex and stores the
        /// position in the field of the same name. The optional alias is passed through unchanged,
        /// so it has to match the alias used when allFields built the SELECT list.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            Ide = SqlFunction.getIndex(()=>this.Ide,dr, alias);
            Sequencia = SqlFunction.getIndex(()=>this.Sequencia,dr, alias);
            Movimento__Ide = SqlFunction.getIndex(()=>this.Movimento__Ide,dr, alias);
            ProdutoProduzido__Codigo = SqlFunction.getIndex(()=>this.ProdutoProduzido__Codigo,dr, alias);
            DataProducao = SqlFunction.getIndex(()=>this.DataProducao,dr, alias);
            DataValidade = SqlFunction.getIndex(()=>this.DataValidade,dr, alias);
            Qtde = SqlFunction.getIndex(()=>this.Qtde,dr, alias);
            Efetivado = SqlFunction.getIndex(()=>this.Efetivado,dr, alias);
            EfetivadoData = SqlFunction.getIndex(()=>this.EfetivadoData,dr, alias);
            Efetivado_Por = SqlFunction.getIndex(()=>this.Efetivado_Por,dr, alias);
            EfetivadoPor__Ide = SqlFunction.getIndex(()=>this.EfetivadoPor__Ide,dr, alias);
            Ordem = SqlFunction.getIndex(()=>this.Ordem,dr, alias);
            QtdeEstimada = SqlFunction.getIndex(()=>this.QtdeEstimada,dr, alias);
            QtdeProduzida = SqlFunction.getIndex(()=>this.QtdeProduzida,dr, alias);
            Status = SqlFunction.getIndex(()=>this.Status,dr, alias);
            DataAlteracao = SqlFunction.getIndex(()=>this.DataAlteracao,dr, alias);
            // Id gets a position here like every column in allFields; a reader that lacks this
            // column depends on how getIndex handles a missing name.
            Id = SqlFunction.getIndex(()=>this.Id,dr, alias);
            StatusProducao = SqlFunction.getIndex(()=>this.StatusProducao,dr, alias);
            Tipo = SqlFunction.getIndex(()=>this.Tipo,dr, alias);
            MovimentoDesagregado__Ide = SqlFunction.getIndex(()=>this.MovimentoDesagregado__Ide,dr, alias);
            MovimentoSubprodutos__Ide = SqlFunction.getIndex(()=>this.MovimentoSubprodutos__Ide,dr, alias);
            MovimentoPerda__Ide = SqlFunction.getIndex(()=>this.MovimentoPerda__Ide,dr, alias);
            Produto__Ide = SqlFunction.getIndex(()=>this.Produto__Ide,dr, alias);
            Filial__Codigo = SqlFunction.getIndex(()=>this.Filial__Codigo,dr, alias);
            Observacao = SqlFunction.getIndex(()=>this.Observacao,dr, alias);
            SaveWeb = SqlFunction.getIndex(()=>this.SaveWeb,dr, alias);
        }
        /// <summary>
        /// Sets this record's positions with the given alias, then the product's and its sale
        /// unit's positions. The nested calls pass no alias, so a caller-supplied alias applies
        /// only to the Producao columns and not to the joined ones.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr);
        }

        /// <summary>
        /// Builds the SELECT column list for all 26 mapped columns, including Id, with the optional
        /// alias passed to each SqlField.get. The same alias should later go to buildIndex so that
        /// the positions it looks up match these columns.
        /// </summary>
        public override string allFields(string alias = null) {
            return @"
                "+SqlField.get(() => this.Ide, alias)+@",
                "+SqlField.get(() => this.Sequencia, alias)+@",
                "+SqlField.get(() => this.Movimento__Ide, alias)+@",
                "+SqlField.get(() => this.ProdutoProduzido__Codigo, alias)+@",
                "+SqlField.get(() => this.DataProducao, alias)+@",
                "+SqlField.get(() => this.DataValidade, alias)+@",
                "+SqlField.get(() => this.Qtde, alias)+@",
                "+SqlField.get(() => this.Efetivado, alias)+@",
                "+SqlField.get(() => this.EfetivadoData, alias)+@",
                "+SqlField.get(() => this.Efetivado_Por, alias)+@",
                "+SqlField.get(() => this.EfetivadoPor__Ide, alias)+@",
                "+SqlField.get(() => this.Ordem, alias)+@",
                "+SqlField.get(() => this.QtdeEstimada, alias)+@",
                "+SqlField.get(() => this.QtdeProduzida, alias)+@",
                "+SqlField.get(() => this.Status, alias)+@",
                "+SqlField.get(() => this.DataAlteracao, alias)+@",
                "+SqlField.get(() => this.Id, alias)+@",
                "+SqlField.get(() => this.StatusProducao, alias)+@",
                "+SqlField.get(() => this.Tipo, alias)+@",
                "+SqlField.get(() => this.MovimentoDesagregado__Ide, alias)+@",
                "+SqlField.get(() => this.MovimentoSubprodutos__Ide, alias)+@",
                "+SqlField.get(() => this.MovimentoPerda__Ide, alias)+@",
                "+SqlField.get(() => this.Produto__Ide, alias)+@",
                "+SqlField.get(() => this.Filial__Codigo, alias)+@",
                "+SqlField.get(() => this.Observacao, alias)+@",
                "+SqlField.get(() => this.SaveWeb, alias)+@"
                ";
        }
        
        public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();
        /// <summary>
        /// Nested record used by fillJoin and buildIndexJoin for the joined product columns. One
        /// instance is created per ProducaoCoreDR, and its stored positions therefore change
        /// together with this record's.
        /// </summary>
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
    }
}
