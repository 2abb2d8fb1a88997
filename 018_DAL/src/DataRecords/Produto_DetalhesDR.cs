/*
 * Adds two read shapes to the core product details record. The branch stock pair resolves and
 * reads the branch code, branch name and stock quantity columns. The stock detail pair has the
 * movement product record, and the movement, customer or supplier and seller records it holds,
 * build their ordinals. It then fills each of them into a Movimento_ProdutoWrapper. In both pairs
 * the index method must run before the fill.
 */
using Entity;
using System.Data.SqlClient;
using DALCore;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class Produto_DetalhesDR : DALCore.DataRecords.Produto_DetalhesCoreDR
    {

        #region Estoque e Filial do Produto

        public void buildIndexEstoqueFilial(SqlDataReader dr, string alias = null)
        {
            // Ordinals go into this record's own fields and are found by the names of
            // FilialDR.Codigo, FilialDR.Nome and Estoque_AtualDR.Qtde.
            Codigo__Filial = SqlFunction.getIndex(() => this.FilialDR.Codigo, dr, alias);
            Nome__Filial = SqlFunction.getIndex(() => this.FilialDR.Nome, dr, alias);
            Estoque = SqlFunction.getIndex(() => this.Estoque_AtualDR.Qtde, dr, alias);
        }

        public Produto_Detalhes fillEstoqueFilial(SqlDataReader dr)
        {
            Produto_Detalhes obj = new Produto_Detalhes();
            obj.Codigo__Filial = dr.toInt(Codigo__Filial);
            obj.Nome__Filial = dr.toString(Nome__Filial);
            obj.Estoque = dr.toDecimal(Estoque);
            return obj;
        }

        public void buildIndexEstoqueDetalhes(SqlDataReader dr, string alias = null)
        {
            this.MovimentoProdutoDR.buildIndex(dr);
            this.MovimentoProdutoDR.MovimentoDR.buildIndex(dr);
            this.MovimentoProdutoDR.MovimentoDR.Cli_ForDR.buildIndex(dr);
            this.MovimentoProdutoDR.MovimentoDR.VendedorDR.buildIndex(dr);
        }

        public Movimento_ProdutoWrapper fillEstoqueDetalhes(SqlDataReader dr)
        {
            Movimento_ProdutoWrapper obj = new Movimento_ProdutoWrapper();
            obj.Movimento_Produto = this.MovimentoProdutoDR.fill(dr);
            obj.Movimento = this.MovimentoProdutoDR.MovimentoDR.fill(dr);
            // The Cli_ForDR row becomes the wrapper's Fornecedor.
            obj.Fornecedor = this.MovimentoProdutoDR.MovimentoDR.Cli_ForDR.fill(dr);
            obj.Vendedor = this.MovimentoProdutoDR.MovimentoDR.VendedorDR.fill(dr);
            return obj;
        }
        #endregion

        public Produto_DetalhesDR( ) : base( )
        {
        }
    }
}
