/*
 * Turns rows of a favorites query joined to product, photo and price data into Gourmet view
 * models. buildIndexForGourmet stores each needed column's index in the nested ProdutoDR, its
 * FotoDR and ProdutoPrecoDR, and this record's own Ordem field. fillJoinForGourmet then reads
 * every row through those stored indexes. The build step must therefore run on the reader before
 * any row is filled.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DAL.DataRecords
{
    public class Favorito_ProdutoDR : DALCore.DataRecords.Favorito_ProdutoCoreDR
    {
        #region Gourmet
        //Este método serve apenas para ser usado no módulo Gourmet
        public void buildIndexForGourmet(SqlDataReader dr)
        {
            ProdutoDR.Ide = getIndex(() => ProdutoDR.Ide, dr);
            ProdutoDR.Codigo = getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Nome = getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.FotoDR.Imagem = getIndex(() => ProdutoDR.FotoDR.Imagem, dr);

            ProdutoDR.ProdutoPrecoDR.Preco = getIndex(() => ProdutoDR.ProdutoPrecoDR.Preco, dr);
            ProdutoDR.Preco_Decimal = getIndex(() => ProdutoDR.Preco_Decimal, dr);
            ProdutoDR.Qtde_Decimal = getIndex(() => ProdutoDR.Qtde_Decimal, dr);
            ProdutoDR.Venda_Por_Preco = getIndex(() => ProdutoDR.Venda_Por_Preco, dr);

            // Ordem comes from the favorite record itself rather than the product, and it is what
            // fills OrdemFavorito.
            Ordem = getIndex(() => this.Ordem, dr);
        }
        //Este método serve apenas para ser usado no módulo Gourmet
        public ProdutoGourmetPorClassificacaoMercadologicaViewModel fillJoinForGourmet(SqlDataReader dr)
        {
            ProdutoGourmetPorClassificacaoMercadologicaViewModel objeto = new ProdutoGourmetPorClassificacaoMercadologicaViewModel();

            objeto.Ide = dr.toGuid(ProdutoDR.Ide);
            objeto.Codigo = dr.toString(ProdutoDR.Codigo);
            objeto.Nome = dr.toString(ProdutoDR.Nome);
            // The photo image is read as raw bytes.
            objeto.Foto = dr.toByteArray(ProdutoDR.FotoDR.Imagem);
            objeto.Preco = dr.toDecimal(ProdutoDR.ProdutoPrecoDR.Preco);
            // Preco_Decimal and Qtde_Decimal are read as integers, unlike Preco, which is read as
            // a decimal.
            objeto.Preco_Decimal = dr.toInt(ProdutoDR.Preco_Decimal);
            objeto.Qtde_Decimal = dr.toInt(ProdutoDR.Qtde_Decimal);
            objeto.Venda_Por_Preco = dr.toBool(ProdutoDR.Venda_Por_Preco);
            objeto.OrdemFavorito = dr.toInt(Ordem);

            return objeto;
        }
        #endregion Gourmet
    }
}
