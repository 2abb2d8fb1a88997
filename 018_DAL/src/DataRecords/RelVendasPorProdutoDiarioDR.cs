/*
 * Maps rows of a daily sales-by-product report into RelVendasPorProdutoDiario objects. buildIndex
 * finds each column's ordinal on the reader once. It keeps each ordinal either in this record's
 * own int fields or in the fields of the nested product and movement-product records. fill then
 * reads every row by those ordinals. Join reads take exactly the same path as plain ones, so both
 * expect one column layout.
 */
using System;
using Entity.Reports;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasPorProdutoDiarioDR : DataRecord<RelVendasPorProdutoDiario>
    {
        // A report record: nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasPorProdutoDiario obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// ProdutoDR and Mov_ProdutoDR receive ordinals in buildIndex, while MovimentoDR is only
        /// used to name the date column.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Mov_ProdutoDR = new Movimento_ProdutoDR();
        public Movimento_NFeDR Movimento_NFeDR = new Movimento_NFeDR();
        /// <summary>
        /// These hold column ordinals, not values: buildIndex sets them and fill turns them into
        /// DateTime and decimal values.
        /// </summary>
        public int Data;
        public int Qtde;
        public int Valor;
        public int QtdeVendas { get; set; }

        public override RelVendasPorProdutoDiario fill(SqlDataReader dr)
        {
            var entity = new RelVendasPorProdutoDiario();

            entity.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            entity.Produto.Tipo = dr.toString(ProdutoDR.Tipo);
            // The grade Ide comes from the movement-product column whose ordinal buildIndex stored
            // in Mov_ProdutoDR.
            entity.Produto.SelectedGrade.Ide = dr.toGuid(Mov_ProdutoDR.ProdutoGrade__Ide);
            entity.Data = dr.toDateTime(Data);
            entity.Qtde = dr.toDecimal(Qtde);
            entity.Valor = dr.toDecimal(Valor);

            return entity;
        }

        public override RelVendasPorProdutoDiario fillJoin(SqlDataReader dr)
        {
            return fill(dr);
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            ProdutoDR.Tipo = SqlFunction.getIndex(() => ProdutoDR.Tipo, dr, alias);

            // The date column is looked up through MovimentoDR.Data, but its ordinal is kept in
            // this record's own Data field, which fill reads.
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Mov_ProdutoDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => Mov_ProdutoDR.ProdutoGrade__Ide, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
    }
}
