/*
 * Maps rows of a report of sales with surcharges into RelVendasPorAcrescimo objects. buildIndex
 * resolves columns named after members of the movement, item, product and employee records. Most
 * ordinals go into this record's int fields, but some are stored on the nested ProdutoDR and
 * MovimentoProdutoDR. fill reads filial, seller, product, dates and the normal, surcharge and
 * final values. The join variants add the cancellation reason through MotivoDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasPorAcrescimoDR : DataRecord<RelVendasPorAcrescimo>
    {
        /// <summary>
        /// Each int field is a column ordinal, set by buildIndex and read by fill.
        /// </summary>
        public int Filial__Codigo;
        public int Vendedor__Nome;
        public int Vendedor__Codigo;
        public int Produto__Nome;
        public int Sequencia;
        public int Data;
        public int ValorNormal;
        public int ValorAcrescimo;
        public int ValorFinal;
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        /// <summary>
        /// The seller is read with an employee record, so Vendedor columns use FuncionarioDR's
        /// names.
        /// </summary>
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public MotivoCancelamentoDR MotivoDR = new MotivoCancelamentoDR();

        public override string TABLE_NAME { get; } = "RelVendasPorAcrescimo";
        public override string TABLE_ALIAS { get; } = $"RelVendasPorAcrescimo AS {nameof(RelVendasPorAcrescimoDR)}";

        public override string PK => throw new NotImplementedException();

        /// <summary>
        /// Writes through obj.Produto and obj.Produto.SelectedGrade. A new RelVendasPorAcrescimo
        /// must therefore have both set, or a NullReferenceException follows.
        /// </summary>
        public override RelVendasPorAcrescimo fill(SqlDataReader dr)
        {
            var obj = new RelVendasPorAcrescimo();

            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
            obj.Vendedor__Nome = dr.toString(Vendedor__Nome);
            obj.Produto.Nome = dr.toString(Produto__Nome);
            // ProdutoDR.Tipo holds the ordinal stored by buildIndex, not a product value.
            obj.Produto.Tipo = dr.toString(ProdutoDR.Tipo);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Data = dr.toDateTime(Data);
            obj.ValorNormal = dr.toDecimal(ValorNormal);
            obj.ValorAcrescimo = dr.toDecimal(ValorAcrescimo);
            obj.ValorFinal = dr.toDecimal(ValorFinal);
            // The grade id's ordinal lives on MovimentoProdutoDR, where buildIndex placed it.
            obj.Produto.SelectedGrade.Ide = dr.toGuid(MovimentoProdutoDR.ProdutoGrade__Ide);

            return obj;
        }

        public override RelVendasPorAcrescimo fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            // MotivoDR reads with ordinals set only by buildIndexJoin, so this must follow that
            // method.
            obj.Motivo = MotivoDR.fill(dr);

            return obj;
        }

        /// <summary>
        /// Values come from the item columns: ValorNormal from Valor_Unit, ValorAcrescimo from
        /// Valor_Outro and ValorFinal from Valor_Final.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            Vendedor__Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr, alias);
            Vendedor__Codigo = SqlFunction.getIndex(() => VendedorDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            // Overwrites the nested record's Tipo and ProdutoGrade__Ide fields with ordinals from
            // this reader, which fill then reads.
            ProdutoDR.Tipo = SqlFunction.getIndex(() => ProdutoDR.Tipo, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            ValorNormal = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Unit, dr, alias);
            ValorAcrescimo = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Outro, dr, alias);
            ValorFinal = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Final, dr, alias);
            MovimentoProdutoDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoGrade__Ide, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // MotivoDR is indexed without the alias.
            MotivoDR.buildIndex(dr);
        }
        /// <summary>
        /// Returns an empty string instead of throwing like the other write members.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return string.Empty;
        }
 
        public override SqlParameter[] getParameters(RelVendasPorAcrescimo obj)
        {
            throw new NotImplementedException();
        }
    
        public override string allInsert() { throw new NotImplementedException(); }
        public override string allInsertValues() { throw new NotImplementedException(); }
        public override string allUpdateValues() { throw new NotImplementedException(); }
    }
}
