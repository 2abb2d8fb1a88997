/*
 * Reads movement report rows into RelMovimentos objects and only reads, since the table name,
 * alias, key, field list, parameters and insert/update text all throw NotSupportedException. Two
 * index-and-fill pairs exist. The first is buildIndex with fill, or buildIndexJoin with fillJoin,
 * and finds columns through this record's own field names. The second is buildIndexMovimentos with
 * fillMovimentos, and finds them through members of the product, movement and movement-product
 * records. The int fields hold the ordinals found by the chosen build step and are shared by the
 * fill methods, so each fill must run after its matching build on the same reader, and the pairs
 * cannot be mixed.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelMovimentosDR : DataRecord<RelMovimentos>
    {
        /// <summary>
        /// Each int field is a column ordinal, not a value; fill converts the column at that
        /// ordinal to the type of the matching RelMovimentos property, for example Cliente to long
        /// and Cli_For__Ide to Guid.
        /// </summary>
        public int Ordem;
        public int Cliente__Nome;
        public int Qtde;
        public int Valor;
        public int Classificacao;
        public int Vendedor;
        public int Filial;
        public int ValorUnitario;
        public int Cli_For__Ide;
        public int Cliente;
        public int ClienteTelefone;
        public int Cliente__CNPJ;
        public int Produto;
        public int Produto_Descricao;
        public int Sequencia;
        public int Data;
        public int Efetivado;
        public int Desefetivado;
        public int Tipo_Operacao;
        public int Operacao;
        public int Tipo;
        public int TipoMP;
        public int Desconto;
        public int Operacao__Codigo;
        public int Movimento__Ide;

        /// <summary>
        /// ProdutoDR keeps its own ordinals for the nested Prod object, while MovimentoDR and
        /// Movimento_ProdutoDR serve in buildIndexMovimentos only as the members named by the
        /// lookup lambdas.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public OperacaoDR OperacaoDR = new OperacaoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public Cli_ForDR ClienteDR = new Cli_ForDR();
        /// <summary>
        /// Reading this property throws, so any shared code that builds table-based SQL from this
        /// record fails at runtime instead of producing a query.
        /// </summary>
        public override string TABLE_NAME => throw new NotSupportedException();

        public override string TABLE_ALIAS => throw new NotSupportedException();

        public override string PK => throw new NotSupportedException();

        /// <summary>
        /// Parameters and insert/update text likewise throw, so no RelMovimentos is written through
        /// this record.
        /// </summary>
        public override SqlParameter[] getParameters(RelMovimentos obj)
        {
            throw new NotSupportedException();
        }

        public override string allInsert()
        {
            throw new NotSupportedException();
        }

        public override string allInsertValues()
        {
            throw new NotSupportedException();
        }

        public override string allUpdateValues()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads all twenty-five mapped columns. Valor comes from its own column and is not
        /// recomputed, so a row with Qtde 2, ValorUnitario 10 and Desconto 1 keeps whatever Valor
        /// the query supplied.
        /// </summary>
        public override RelMovimentos fill(SqlDataReader dr)
        {
            RelMovimentos obj = new RelMovimentos();
            obj.Ordem = dr.toInt(this.Ordem);
            obj.Cliente__Nome = dr.toString(this.Cliente__Nome);
            obj.Qtde = dr.toDecimal(this.Qtde);
            obj.Valor = dr.toDecimal(this.Valor);
            obj.Classificacao = dr.toString(this.Classificacao);
            obj.Vendedor = dr.toInt(this.Vendedor);
            obj.Filial = dr.toInt(this.Filial);
            obj.ValorUnitario = dr.toDecimal(this.ValorUnitario);
            obj.Cli_For__Ide = dr.toGuid(this.Cli_For__Ide);
            obj.Cliente = dr.toLong(this.Cliente);
            obj.ClienteTelefone = dr.toString(this.ClienteTelefone);
            obj.Cliente__CNPJ = dr.toString(this.Cliente__CNPJ);
            obj.Produto = dr.toString(this.Produto);
            obj.Produto_Descricao = dr.toString(this.Produto_Descricao);
            obj.Sequencia = dr.toInt(this.Sequencia);
            obj.Data = dr.toDateTime(this.Data);
            obj.Efetivado = dr.toBool(this.Efetivado);
            obj.Desefetivado = dr.toBool(this.Desefetivado);
            obj.Tipo_Operacao = dr.toString(this.Tipo_Operacao);
            obj.Operacao = dr.toString(this.Operacao);
            obj.Tipo = dr.toString(this.Tipo);
            obj.TipoMP = dr.toString(this.TipoMP);
            obj.Desconto = dr.toDecimal(this.Desconto);
            obj.Operacao__Codigo = dr.toInt(this.Operacao__Codigo);
            obj.Movimento__Ide = dr.toGuid(this.Movimento__Ide);

            return obj;
        }

        /// <summary>
        /// Prod is filled only from ordinals set by ProdutoDR.buildIndex, so buildIndexJoin must
        /// run first.
        /// </summary>
        public override RelMovimentos fillJoin(SqlDataReader dr)
        {
            RelMovimentos obj = this.fill(dr);
            obj.Prod = this.ProdutoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Passes the same alias to every lookup; the product ordinals are set separately in
        /// buildIndexJoin.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ordem = SqlFunction.getIndex(() => this.Ordem, dr, alias);
            this.Cliente__Nome = SqlFunction.getIndex(() => this.Cliente__Nome, dr, alias);
            this.Qtde = SqlFunction.getIndex(() => this.Qtde, dr, alias);
            this.Valor = SqlFunction.getIndex(() => this.Valor, dr, alias);
            this.Classificacao = SqlFunction.getIndex(() => this.Classificacao, dr, alias);
            this.Vendedor = SqlFunction.getIndex(() => this.Vendedor, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
            
            this.ValorUnitario = SqlFunction.getIndex(() => this.ValorUnitario, dr, alias);
            this.Cli_For__Ide = SqlFunction.getIndex(() => this.Cli_For__Ide, dr, alias);
            this.Cliente = SqlFunction.getIndex(() => this.Cliente, dr, alias);
            this.ClienteTelefone = SqlFunction.getIndex(() => this.ClienteTelefone, dr, alias);
            this.Cliente__CNPJ = SqlFunction.getIndex(() => this.Cliente__CNPJ, dr, alias);
            this.Produto = SqlFunction.getIndex(() => this.Produto, dr, alias);
            this.Produto_Descricao = SqlFunction.getIndex(() => this.Produto_Descricao, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Efetivado = SqlFunction.getIndex(() => this.Efetivado, dr, alias);
            this.Desefetivado = SqlFunction.getIndex(() => this.Desefetivado, dr, alias);
            this.Tipo_Operacao = SqlFunction.getIndex(() => this.Tipo_Operacao, dr, alias);
            this.Operacao = SqlFunction.getIndex(() => this.Operacao, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.TipoMP = SqlFunction.getIndex(() => this.TipoMP, dr, alias);
            this.Desconto = SqlFunction.getIndex(() => this.Desconto, dr, alias);
            this.Operacao__Codigo = SqlFunction.getIndex(() => this.Operacao__Codigo, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
        }

        /// <summary>
        /// Indexes the product columns without the alias, so they are resolved by ProdutoDR's own
        /// naming even when the report columns are aliased.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// No field list is offered, so the caller's query must name the columns itself.
        /// </summary>
        public override string allFields(string alias = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indexes the product first so that fillMovimentos can build Prod, then points each report
        /// ordinal at a column named after a member of another record instead of this one.
        /// </summary>
        public void buildIndexMovimentos(SqlDataReader dr, string alias = null)
        {
            this.ProdutoDR.buildIndex(dr);

            // The lambda names ProdutoDR.Codigo, so the Produto ordinal is found under the product
            // record's naming, and the resulting index is stored in this record's Produto field.
            this.Produto = SqlFunction.getIndex(() => this.ProdutoDR.Codigo, dr, alias);
            this.Produto_Descricao = SqlFunction.getIndex(() => this.ProdutoDR.Nome, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.MovimentoDR.Filial__Codigo, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.MovimentoDR.Data, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.MovimentoDR.Sequencia, dr, alias);
            this.Efetivado = SqlFunction.getIndex(() => this.MovimentoDR.Efetivado, dr, alias);
            this.Desefetivado = SqlFunction.getIndex(() => this.MovimentoDR.Desefetivado, dr, alias);
            this.Tipo_Operacao = SqlFunction.getIndex(() => this.MovimentoDR.Tipo_Operacao, dr, alias);
            // The operation name is taken through the movement record's nested OperacaoDR, not
            // through the OperacaoDR field of this class.
            this.Operacao = SqlFunction.getIndex(() => this.MovimentoDR.OperacaoDR.Nome, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.MovimentoDR.Tipo, dr, alias);

            // Quantity, unit value, discount, final value and item type come from the
            // movement-product record's members.
            this.Qtde = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Qtde, dr, alias);
            this.ValorUnitario = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Valor_Unit, dr, alias);
            this.Desconto = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Desc_Valor, dr, alias);
            this.Valor = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Valor_Final, dr, alias);
            this.TipoMP = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Tipo, dr, alias);
        }

        /// <summary>
        /// Fills only the fields indexed by buildIndexMovimentos. Ordem, the client fields,
        /// Vendedor, Classificacao, Operacao__Codigo and Movimento__Ide stay as a new RelMovimentos
        /// sets them.
        /// </summary>
        public RelMovimentos fillMovimentos(SqlDataReader dr)
        {
            RelMovimentos rm = new RelMovimentos();
            rm.Produto = dr.toString(this.Produto);
            rm.Produto_Descricao = dr.toString(this.Produto_Descricao);
            rm.Filial = dr.toInt(this.Filial);
            rm.Data = dr.toDateTime(this.Data);
            rm.Sequencia = dr.toInt(this.Sequencia);
            rm.Efetivado = dr.toBool(this.Efetivado);
            rm.Desefetivado = dr.toBool(this.Desefetivado);
            rm.Tipo_Operacao = dr.toString(this.Tipo_Operacao);
            rm.Operacao = dr.toString(this.Operacao);
            rm.Tipo = dr.toString(this.Tipo);

            rm.Qtde = dr.toDecimal(this.Qtde);
            rm.ValorUnitario = dr.toDecimal(this.ValorUnitario);
            rm.Desconto = dr.toDecimal(this.Desconto);
            rm.Valor = dr.toDecimal(this.Valor);
            rm.TipoMP = dr.toString(this.TipoMP);
            // Prod uses the product ordinals set at the start of buildIndexMovimentos.
            rm.Prod = this.ProdutoDR.fill(dr);
            return rm;
        }
    }
}
