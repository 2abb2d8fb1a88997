using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BLL.Configs;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// What the stock screens (product register, entries, flyers, quotations) ask of products.
    /// </summary>
    public partial class ProdutoBLL
    {
        /// <summary>
        /// A new product for the product screen, with the unit, tax class and CEST that the
        /// product settings give as defaults, and a price row per table the user may see.
        /// </summary>
        public static Produto createProdutoBaseParaCadastro()
        {
            var config = ProdutoConfigBLL.get();
            var produto = new Produto();
            if (config.Unidade__Ide.isNotEmpty())
                produto.Unidade = UnidadeMedidaBLL.get(config.Unidade__Ide) ?? produto.Unidade;
            if (config.ClasseImposto__Ide.isNotEmpty())
                produto.ClasseImposto = ClasseImpostoBLL.get(config.ClasseImposto__Ide) ?? produto.ClasseImposto;
            if (config.CEST__Ide.isNotEmpty())
                produto.CESTobj = CestBLL.get(config.CEST__Ide) ?? produto.CESTobj;
            addPrecosTabelasPermitidas(produto);
            return produto;
        }

        /// <summary>
        /// An empty price row for each table the user may see that the product has no row in:
        /// the product screen's price grid lists only the product's rows and adds none.
        /// </summary>
        private static void addPrecosTabelasPermitidas(Produto produto) =>
            TabelaPrecoBLL.listOnlyTabelaPermitida(true, Login.get.User).Where(t => !produto.PrecosOnlyAtivo.Any(i => i.TabelaPreco__Ide.Equals(t.Ide)))
                .ToList().ForEach(t => produto.Precos.Add(new ProdutoPreco { TabelaPreco = t }));

        /// <summary>
        /// The product with everything the product screen edits, its prices marked as not changed
        /// so that only the ones the user changes are saved as changed.
        /// </summary>
        public static Produto getFullProdutoAndMarcarPrecosComoNaoAlterados(Guid ide) => marcarPrecosComoNaoAlterados(fillForEdit(get(ide)));

        public static Produto getFullProdutoAndMarcarPrecosComoNaoAlterados(string codigo) => marcarPrecosComoNaoAlterados(fillForEdit(get(codigo)));

        private static Produto marcarPrecosComoNaoAlterados(Produto produto)
        {
            if (produto.Precos != null)
                produto.Precos.ForEach(i => i.PrecoAlterado = false);
            return produto;
        }

        /// <summary>
        /// The code of another live product (not the one with codigoProduto) whose EAN is ean;
        /// empty when there is none.
        /// </summary>
        public static string checkEanDuplicado(string codigoProduto, string ean)
        {
            var db = new ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo_EAN) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, ean),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, codigoProduto ?? string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return (db.get() ?? new Produto()).Codigo ?? string.Empty;
        }

        /// <summary>
        /// The products with their unit and tax class.
        /// </summary>
        public static List<Produto> fillList(List<Produto> produtos)
        {
            produtos.ForEach(fillUnidadeEClasseImposto);
            return produtos;
        }

        /// <summary>
        /// The live products of the given codes, filled for a movement; codes with no product are
        /// left out.
        /// </summary>
        public static List<Produto> getByCodigoPadraoFilial(List<string> codigos) =>
            codigos.Select(getAllCodigoForMovimento).Where(i => i != null && i.Ide.isNotEmpty()).ToList();

        /// <summary>
        /// A product's variations need at least one variation kind.
        /// </summary>
        public static void validContemTipoVariacao(Produto produto)
        {
            if (produto.TipoVariacao1__Ide.isEmpty() && produto.TipoVariacao2__Ide.isEmpty() && produto.TipoVariacao3__Ide.isEmpty())
                throw new ExceptionFP("Informe ao menos um tipo de variação no produto.");
        }

        /// <summary>
        /// The three variation kinds of a product are different ones (empty ones aside).
        /// </summary>
        public static void validTipoVariacao(Produto produto)
        {
            var tipos = new List<Guid> { produto.TipoVariacao1__Ide, produto.TipoVariacao2__Ide, produto.TipoVariacao3__Ide }.Where(i => i.isNotEmpty()).ToList();
            if (tipos.Count != tipos.Distinct().Count())
                throw new ExceptionFP("O mesmo tipo de variação foi informado mais de uma vez.");
        }
    }
}
