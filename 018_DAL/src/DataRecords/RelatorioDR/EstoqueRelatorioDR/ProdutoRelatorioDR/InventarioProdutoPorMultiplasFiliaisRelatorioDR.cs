/*
 * Maps rows of a product inventory query, where each row joins product data with current stock for
 * one branch and grade, into InventarioProdutoPorMultiplasFiliaisRelatorio objects. Call
 * buildIndexProdutoAndEstoque once for the reader first: it stores the column positions in the
 * ProdutoDR and Estoque_AtualDR holders. fillProdutoAndEstoque then reads each row through those
 * stored positions. The inherited DataRecord members, including the table metadata, throw
 * NotImplementedException, so only this pair of methods does any work.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using DALCore;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports.EstoqueRelatorio.ProdutoRelatorio;
using Util.Extensions;
using DALCore.Databases;
using DAL.DataRecords;

namespace DAL.DataRecords.RelatorioDR.EstoqueRelatorioDR.ProdutoRelatorioDR
{
    public class InventarioProdutoPorMultiplasFiliaisRelatorioDR : DataRecord<InventarioProdutoPorMultiplasFiliaisRelatorio>
    {
        /// <summary>
        /// Reading this property throws NotImplementedException, and so do TABLE_ALIAS and PK
        /// below.
        /// </summary>
        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        /// <summary>
        /// ProdutoDR and Estoque_AtualDR are the holders whose fields buildIndexProdutoAndEstoque
        /// overwrites with reader positions and fillProdutoAndEstoque reads back.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Estoque_AtualDR Estoque_AtualDR = new Estoque_AtualDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// Each lambda names a field, and the value returned by SqlFunction.getIndex for that field
        /// is stored back into the same field. Run this once per reader, after the query executes
        /// and before the first fillProdutoAndEstoque call.
        /// </summary>
        public void buildIndexProdutoAndEstoque(SqlDataReader dr)
        {
            // ProdutoDR
            this.ProdutoDR.Ide = SqlFunction.getIndex(() => this.ProdutoDR.Ide, dr);
            this.ProdutoDR.Codigo = SqlFunction.getIndex(() => this.ProdutoDR.Codigo, dr);
            this.ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Ordenacao, dr);
            this.ProdutoDR.Nome = SqlFunction.getIndex(() => this.ProdutoDR.Nome, dr);
            this.ProdutoDR.Tipo = SqlFunction.getIndex(() => this.ProdutoDR.Tipo, dr);
            this.ProdutoDR.Fracionado = SqlFunction.getIndex(() => this.ProdutoDR.Fracionado, dr);
            this.ProdutoDR.Qtde_Decimal = SqlFunction.getIndex(() => this.ProdutoDR.Qtde_Decimal, dr);
            // Estoque_AtualDR
            this.Estoque_AtualDR.Filial = SqlFunction.getIndex(() => this.Estoque_AtualDR.Filial, dr);
            this.Estoque_AtualDR.Qtde = SqlFunction.getIndex(() => this.Estoque_AtualDR.Qtde, dr);
            this.Estoque_AtualDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => this.Estoque_AtualDR.ProdutoGrade__Ide, dr);

        }

        /// <summary>
        /// Builds one report object from the reader's current row, using only the positions cached
        /// by buildIndexProdutoAndEstoque, so that method must have run on this reader.
        /// </summary>
        public InventarioProdutoPorMultiplasFiliaisRelatorio fillProdutoAndEstoque(SqlDataReader dr)
        {
            var objProdutoRetorno = new InventarioProdutoPorMultiplasFiliaisRelatorio();

            objProdutoRetorno.Produto.Ide = dr.toGuid(ProdutoDR.Ide);
            objProdutoRetorno.Produto.Codigo = dr.toString(ProdutoDR.Codigo);
            objProdutoRetorno.Produto.Codigo_Ordenacao = dr.toString(ProdutoDR.Codigo_Ordenacao);
            objProdutoRetorno.Produto.Nome = dr.toString(ProdutoDR.Nome);
            objProdutoRetorno.Produto.Tipo = dr.toString(ProdutoDR.Tipo);
            objProdutoRetorno.Produto.Fracionado = dr.toBool(ProdutoDR.Fracionado);
            objProdutoRetorno.Produto.Qtde_Decimal = dr.toInt(ProdutoDR.Qtde_Decimal);
            // Branch and stock quantity come from the same row as the product, so a product
            // stocked in several branches yields one object per branch row.
            objProdutoRetorno.Filial = dr.toInt(Estoque_AtualDR.Filial);
            objProdutoRetorno.QtdeEstoque = dr.toDecimal(Estoque_AtualDR.Qtde);
            // The grade Ide is read from the stock side of the row and placed on
            // Produto.SelectedGrade, not on the product itself.
            objProdutoRetorno.Produto.SelectedGrade.Ide = dr.toGuid(Estoque_AtualDR.ProdutoGrade__Ide);
            return objProdutoRetorno;
        }



        /// <summary>
        /// The write paths and generic read paths required by DataRecord are unsupported here, and
        /// each of them throws when called.
        /// </summary>
        public override SqlParameter[] getParameters(InventarioProdutoPorMultiplasFiliaisRelatorio obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override InventarioProdutoPorMultiplasFiliaisRelatorio fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override InventarioProdutoPorMultiplasFiliaisRelatorio fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
    }
}
