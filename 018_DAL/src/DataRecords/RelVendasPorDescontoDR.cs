/*
 * Maps rows of a report of discounted sales into RelVendasPorDesconto objects. buildIndex resolves
 * movement and item columns into this record's ordinal fields and stores the discount ordinals on
 * MovimentoProdutoDR. fill computes the total discount from those. buildIndexJoin also indexes the
 * movement, product, item, seller, cashier and reason records. fillJoin then attaches each of
 * them. Two FuncionarioDR instances read different columns in the same row by way of distinct
 * aliases.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasPorDescontoDR : DataRecord<RelVendasPorDesconto>
    {
        /// <summary>
        /// Each int field is a column ordinal in the current reader.
        /// </summary>
        public int Filial__Codigo;
        public int Sequencia;
        public int Data;
        public int ValorNormal;
        public int ValorDesconto;
        public int ValorFinal;
        public int Tipo_Operacao;
        public int Movimento_Produto__Tipo;
        public int Efetivado;
        public int Desefetivado;
        public int Operacao__codigo;
        public int Operador_Caixa__Codigo;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        /// <summary>
        /// Both seller and cashier use FuncionarioDR. They are told apart only by the alias each
        /// gets in buildIndexJoin.
        /// </summary>
        public FuncionarioDR Operador_CaixaDR = new FuncionarioDR();
        public MotivoCancelamentoDR MotivoDR = new MotivoCancelamentoDR();

        /// <summary>
        /// Passed as the alias to the seller and cashier records, so that each resolves its own
        /// employee columns.
        /// </summary>
        public const string aliasVendedor = "Vendedor";
        public const string aliasOperadorCx = "OperadorCx";

        public override string TABLE_NAME { get; } = "RelVendasPorDesconto";
        public override string TABLE_ALIAS { get; } = $"RelVendasPorDesconto AS {nameof(RelVendasPorDescontoDR)}";

        /// <summary>
        /// The key filter compares on the Filial__Codigo field.
        /// </summary>
        public override string PK =>
            SqlFilter.equalOnlyField(() => Filial__Codigo);

        /// <summary>
        /// Reads this record's own ordinals, which buildIndex sets. The discount columns use
        /// ordinals held by MovimentoProdutoDR, which buildIndex also sets.
        /// </summary>
        public override RelVendasPorDesconto fill(SqlDataReader dr)
        {
            var obj = new RelVendasPorDesconto();
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.ValorNormal = dr.toDecimal(ValorNormal);
            // The total discount adds the plain discount and the promotion value. For example,
            // Desc_Valor 5.00 plus Valor_Promocao 2.50 gives ValorDesconto 7.50.
            obj.ValorDesconto = dr.toDecimal(MovimentoProdutoDR.Desc_Valor) + dr.toDecimal(MovimentoProdutoDR.Valor_Promocao);
            obj.ValorFinal = dr.toDecimal(ValorFinal);
            obj.Tipo_Operacao = dr.toString(Tipo_Operacao);
            obj.Data = dr.toDateTime(Data);
            obj.Movimento_Produto__Tipo = dr.toString(Movimento_Produto__Tipo);
            obj.Efetivado = dr.toBool(Efetivado);
            obj.Desefetivado = dr.toBool(Desefetivado);
            obj.Operacao__Codigo = dr.toInt(Operacao__codigo);
            return obj;
        }

        /// <summary>
        /// Each nested fill relies on the ordinals buildIndexJoin set, so it must follow that call
        /// on the same reader.
        /// </summary>
        public override RelVendasPorDesconto fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Movimento = MovimentoDR.fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            obj.Vendedor = VendedorDR.fill(dr);
            obj.Operador_Caixa = Operador_CaixaDR.fill(dr);
            obj.Motivo = MotivoDR.fill(dr);
            // Writes through obj.Produto.SelectedGrade, so ProdutoDR.fill must return a product
            // whose SelectedGrade is set.
            obj.Produto.SelectedGrade.Ide = dr.toGuid(MovimentoProdutoDR.ProdutoGrade__Ide);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            // ValorNormal takes the item's Valor_Total column, not its unit value.
            ValorNormal = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Total, dr, alias);
            ValorFinal = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Final, dr, alias);
            // The discount ordinals are stored on the nested item record and not in this record's
            // fields.
            MovimentoProdutoDR.Desc_Valor = SqlFunction.getIndex(() => MovimentoProdutoDR.Desc_Valor, dr, alias);
            MovimentoProdutoDR.Valor_Promocao = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Promocao, dr, alias);
            Tipo_Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr, alias);
            Movimento_Produto__Tipo = SqlFunction.getIndex(() => MovimentoProdutoDR.Tipo, dr, alias);
            Efetivado = SqlFunction.getIndex(() => MovimentoDR.Efetivado, dr, alias);
            Desefetivado = SqlFunction.getIndex(() => MovimentoDR.Desefetivado, dr, alias);
            Operacao__codigo = SqlFunction.getIndex(() => MovimentoDR.Operacao__Codigo, dr, alias);
        }

        /// <summary>
        /// buildIndex runs first. The nested MovimentoProdutoDR.buildIndex runs after it, so any
        /// ordinal it sets for Desc_Valor or Valor_Promocao replaces the one buildIndex stored.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            MovimentoDR.buildIndex(dr);
            MovimentoProdutoDR.buildIndex(dr);
            VendedorDR.buildIndex(dr, aliasVendedor);
            Operador_CaixaDR.buildIndex(dr, aliasOperadorCx);
            MotivoDR.buildIndex(dr);
        }

        /// <summary>
        /// Returns an empty string instead of throwing like the other write members.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return string.Empty;
        }

        public override SqlParameter[] getParameters(RelVendasPorDesconto obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert() { throw new NotImplementedException(); }
        public override string allInsertValues() { throw new NotImplementedException(); }
        public override string allUpdateValues() { throw new NotImplementedException(); }
    }
}
