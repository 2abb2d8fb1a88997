/*
 * Maps rows of several integration and report queries on product movement lines into input and
 * view models. Each area comes as a pair: a buildIndex method stores column ordinals from the
 * SqlDataReader in this record's int fields and in those of nested records such as ProdutoDR and
 * MovimentoDR, and the matching fill method reads the current row through those ordinals. The
 * build call must run on the reader before fill is called for each row, because both share the
 * stored ordinals and each build sets the fields its fill reads. getField then picks one of the
 * product code ordinals according to the default branch setting.
 */
namespace DAL.DataRecords
{
    using System.Linq.Expressions;
    using DALCore.Databases.SqlRecords;
    using DALCore.Databases;
    using DALCore.DataRecords;
    using Entity;
    using System.Data.SqlClient;
    using Util.Extensions;

    public partial class Movimento_ProdutoDR : Movimento_ProdutoCoreDR
    {
        /// <summary>
        /// Nested record for the movement header; its Data and NFeDR ordinals are set by the acerto
        /// pair and the daily tax pair.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        /// <summary>
        /// Further product, grade and composition records, each keeping its own ordinals apart from
        /// those of ProdutoDR.
        /// </summary>
        public ProdutoDR ProdutoForSpedDR = new ProdutoDR();
        public ProdutoGradeDR ProdutoSpedGradeDR = new ProdutoGradeDR();
        public ProdutoComposicaoDR ProdutoComposicaoSpedDR = new ProdutoComposicaoDR();

        public bool NeedsVendedor = false;

        #region buildIndexForProdutoCotacao

        /// <summary>
        /// Stores the ordinals read by fillForProdutoCotacao, including all four product code
        /// columns that getField can later choose from.
        /// </summary>
        public void buildIndexForProdutoCotacao(SqlDataReader dr)
        {
            // Each field is passed to getIndex as an expression naming itself, and the ordinal
            // returned replaces the field's value.
            Movimento__Ide = dr.getIndex(() => Movimento__Ide);
            ProdutoDR.Nome = dr.getIndex(() => ProdutoDR.Nome);
            Qtde = dr.getIndex(() => Qtde);
            ProdutoDR.ProdutoPrecoDR.Preco = dr.getIndex(() => ProdutoDR.ProdutoPrecoDR.Preco);
            ProdutoDR.Estoque_AtualDR.Qtde = dr.getIndex(() => ProdutoDR.Estoque_AtualDR.Qtde);
            ProdutoDR.Unidade_VendaDR.Codigo = dr.getIndex(() => ProdutoDR.Unidade_VendaDR.Codigo);
            ProdutoDR.Codigo = dr.getIndex(() => ProdutoDR.Codigo);
            ProdutoDR.Codigo_Fabricante1 = dr.getIndex(() => ProdutoDR.Codigo_Fabricante1);
            ProdutoDR.Codigo_Fabricante2 = dr.getIndex(() => ProdutoDR.Codigo_Fabricante2);
            ProdutoDR.Codigo_EAN = dr.getIndex(() => ProdutoDR.Codigo_EAN);
        }

        /// <summary>
        /// Reads the current row with the ordinals from buildIndexForProdutoCotacao, so that method
        /// must have run on the same reader first.
        /// </summary>
        public Entity.Models.Input.ClubCotacaoInputModels.ProdutoCotacaoInputModel fillForProdutoCotacao(SqlDataReader dr)
        {
            var produtoCotacaoInputModel = new Entity.Models.Input.ClubCotacaoInputModels.ProdutoCotacaoInputModel();

            produtoCotacaoInputModel.Ide = dr.toGuid(Movimento__Ide);
            produtoCotacaoInputModel.name = dr.toString(ProdutoDR.Nome);
            produtoCotacaoInputModel.quantity = dr.toDecimal(Qtde);
            produtoCotacaoInputModel.last_offer_price = dr.toDecimal(ProdutoDR.ProdutoPrecoDR.Preco);
            produtoCotacaoInputModel.stock = dr.toDecimal(ProdutoDR.Estoque_AtualDR.Qtde);
            produtoCotacaoInputModel.packing = dr.toString(ProdutoDR.Unidade_VendaDR.Codigo);
            // Normalises the sales unit and appends a pack size of one: "UNID" becomes "UN 1" and
            // "CX" becomes "CX 1". The comparison is exact, so "unid" stays "unid 1".
            produtoCotacaoInputModel.packing = (produtoCotacaoInputModel.packing.Equals("UNID") ? "UN" : produtoCotacaoInputModel.packing) + " 1";
            produtoCotacaoInputModel.Codigo = dr.toString(ProdutoDR.Codigo);
            produtoCotacaoInputModel.CodigoFabricante1 = dr.toString(ProdutoDR.Codigo_Fabricante1);
            produtoCotacaoInputModel.CodigoFabricante2 = dr.toString(ProdutoDR.Codigo_Fabricante2);
            produtoCotacaoInputModel.CodigoEan = dr.toString(ProdutoDR.Codigo_EAN);

            return produtoCotacaoInputModel;
        }

        #endregion //END CODE buildIndexForProdutoCotacao

        #region buildIndexMovimentacaoAcertoForMedicaoItem

        /// <summary>
        /// Only the movement date, the line Ide and the quantity are indexed, which are exactly the
        /// columns the fill below reads.
        /// </summary>
        public void buildIndexMovimentacaoAcertoForMedicaoItem(SqlDataReader dr)
        {
            MovimentoDR.Data = dr.getIndex(() => MovimentoDR.Data);
            Ide = dr.getIndex(() => Ide);
            Qtde = dr.getIndex(() => Qtde);
        }

        public Entity.Models.View.MedicaoViewModels.MovimentacaoItemAcertoViewModel fillMovimentacaoAcertoForMedicaoItem(SqlDataReader dr)
        {
            var movimentacaoAcertoViewModel = new Entity.Models.View.MedicaoViewModels.MovimentacaoItemAcertoViewModel();

            movimentacaoAcertoViewModel.DataMovimentacao = dr.toDateTime(MovimentoDR.Data);
            // Ide is this line's own key, mapped to MovimentoProduto__Ide rather than to the
            // movement key.
            movimentacaoAcertoViewModel.MovimentoProduto__Ide = dr.toGuid(Ide);
            movimentacaoAcertoViewModel.Qtde = dr.toDecimal(Qtde);

            return movimentacaoAcertoViewModel;
        }

        #endregion //END CODE buildIndexMovimentacaoAcertoForMedicaoItem

        #region buildIndexForEntregaProgramadaParaValorFrete

        /// <summary>
        /// Indexes every value column of the line, so the frete view model carries discounts,
        /// interest, insurance and totals beside Valor_Frete.
        /// </summary>
        public void buildIndexForEntregaProgramadaParaValorFrete(SqlDataReader dr)
        {
            Ide = dr.getIndex(() => Ide);
            Movimento__Ide = dr.getIndex(() => Movimento__Ide);
            Valor_Frete = dr.getIndex(() => Valor_Frete);
            Valor_Outro = dr.getIndex(() => Valor_Outro);
            Desc_Valor = dr.getIndex(() => Desc_Valor);
            Valor_Promocao = dr.getIndex(() => Valor_Promocao);
            FormaPagamentoDesconto = dr.getIndex(() => FormaPagamentoDesconto);
            FormaPagamentoJuros = dr.getIndex(() => FormaPagamentoJuros);
            Valor_Seguro = dr.getIndex(() => Valor_Seguro);
            Valor_Unit = dr.getIndex(() => Valor_Unit);
            Valor_Total = dr.getIndex(() => Valor_Total);
            Valor_Final = dr.getIndex(() => Valor_Final);
            Qtde = dr.getIndex(() => Qtde);
        }

        /// <summary>
        /// Each column is copied as read; no total is recomputed here.
        /// </summary>
        public Entity.Models.View.MovimentoProdutoEntregaViewModels.MovimentoProdutoComValorFreteViewModel fillForEntregaProgramadaParaValorFrete(SqlDataReader dr)
        {
            var movimentoProdutoViewModel = new Entity.Models.View.MovimentoProdutoEntregaViewModels.MovimentoProdutoComValorFreteViewModel();

            movimentoProdutoViewModel.MovimentoProduto__Ide = dr.toGuid(Ide);
            movimentoProdutoViewModel.Movimento__Ide = dr.toGuid(Movimento__Ide);
            movimentoProdutoViewModel.ValorFrete = dr.toDecimal(Valor_Frete);
            movimentoProdutoViewModel.ValorOutro = dr.toDecimal(Valor_Outro);
            movimentoProdutoViewModel.ValorDesconto = dr.toDecimal(Desc_Valor);
            movimentoProdutoViewModel.DescontoPromocao = dr.toDecimal(Valor_Promocao);
            movimentoProdutoViewModel.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
            movimentoProdutoViewModel.FormaPagamentoJuros = dr.toDecimal(FormaPagamentoJuros);
            movimentoProdutoViewModel.ValorSeguro = dr.toDecimal(Valor_Seguro);
            movimentoProdutoViewModel.ValorUnitario = dr.toDecimal(Valor_Unit);
            movimentoProdutoViewModel.ValorTotal = dr.toDecimal(Valor_Total);
            movimentoProdutoViewModel.ValorFinal = dr.toDecimal(Valor_Final);
            movimentoProdutoViewModel.Qtde = dr.toDecimal(Qtde);

            return movimentoProdutoViewModel;
        }

        #endregion //END CODE buildIndexForEntregaProgramadaParaValorFrete

        #region buildIndexJoinCresceVendas

        /// <summary>
        /// Indexes product, category, subcategory and unit columns plus the line values;
        /// Codigo_Fabricante1 and Codigo_Fabricante2 are indexed even though fillJoinCresceVendas
        /// does not read them, so getField can still use them afterwards.
        /// </summary>
        public void buildIndexJoinCresceVendas(SqlDataReader dr)
        {
            ProdutoDR.Nome = dr.getIndex(() => ProdutoDR.Nome);
            ProdutoDR.ClasseDR.Nome = dr.getIndex(() => ProdutoDR.ClasseDR.Nome);
            ProdutoDR.SubclasseDR.Nome = dr.getIndex(() => ProdutoDR.SubclasseDR.Nome);
            ProdutoDR.Codigo_EAN = dr.getIndex(() => ProdutoDR.Codigo_EAN);
            ProdutoDR.Codigo = dr.getIndex(() => ProdutoDR.Codigo);
            ProdutoDR.Codigo_Fabricante1 = dr.getIndex(() => ProdutoDR.Codigo_Fabricante1);
            ProdutoDR.Codigo_Fabricante2 = dr.getIndex(() => ProdutoDR.Codigo_Fabricante2);
            ProdutoDR.Unidade_VendaDR.Nome = dr.getIndex(() => ProdutoDR.Unidade_VendaDR.Nome);

            Valor_Unit = dr.getIndex(() => Valor_Unit);
            Qtde = dr.getIndex(() => Qtde);
            Valor_Final = dr.getIndex(() => Valor_Final);
            Desc_Valor = dr.getIndex(() => Desc_Valor);
            FormaPagamentoDesconto = dr.getIndex(() => FormaPagamentoDesconto);

            Movimento__Ide = dr.getIndex(() => Movimento__Ide);
            DescontoValeComprasCresceVendas = dr.getIndex(() => DescontoValeComprasCresceVendas);
        }

        public Entity.Models.Input.CresceVendasInputModels.CresceVendasEnvioVendaFinalItemsInputModel fillJoinCresceVendas(SqlDataReader dr)
        {
            var cresceVendasItens = new Entity.Models.Input.CresceVendasInputModels.CresceVendasEnvioVendaFinalItemsInputModel();

            cresceVendasItens.product_name = dr.toString(ProdutoDR.Nome);
            cresceVendasItens.category = dr.toString(ProdutoDR.ClasseDR.Nome);
            cresceVendasItens.subcategory = dr.toString(ProdutoDR.SubclasseDR.Nome);
            // The EAN is the item code, with whenDefaultReturn given the internal Codigo as the
            // alternative when the EAN is a default value.
            cresceVendasItens.code = dr.toString(ProdutoDR.Codigo_EAN).whenDefaultReturn(dr.toString(ProdutoDR.Codigo));
            cresceVendasItens.unit_type = dr.toString(ProdutoDR.Unidade_VendaDR.Nome);
            // getRound is called with 2 for the unit value and 3 for the quantity, so the two are
            // sent with different precisions.
            cresceVendasItens.unit_value = dr.toDecimal(Valor_Unit).getRound(2);
            cresceVendasItens.quantity = dr.toDecimal(Qtde).getRound(3);
            cresceVendasItens.desconto = dr.toDecimal(Desc_Valor);
            cresceVendasItens.formaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
            // The coupon is the movement's Guid as text, so every line of one movement carries the
            // same coupon.
            cresceVendasItens.coupon = dr.toGuid(Movimento__Ide).ToString();
            // The total adds the vale compras discount back onto Valor_Final: a final value of 90
            // with a discount of 10 gives 100.
            cresceVendasItens.total_value = dr.toDecimal(Valor_Final) + dr.toDecimal(DescontoValeComprasCresceVendas);

            return cresceVendasItens;
        }

        #endregion //END CODE buildIndexJoinCresceVendas


        #region Programador

        // The Bridge's default branch, whose PriorizarCodigo chooses the code column.
        private static Filial FilialPadraoObj => Login.get.Bridge.FilialPadraoObj;

        /// <summary>
        /// Returns the ordinal of the product code column named by PriorizarCodigo, so a buildIndex
        /// that sets all four code ordinals must run first. Matching uses string Equals, which is
        /// exact and case-sensitive; any other value, including a differently cased name, falls
        /// through to Codigo_EAN. Example: "Codigo_Fabricante2" returns
        /// ProdutoDR.Codigo_Fabricante2.
        /// </summary>
        public int getField()
        {
            if (FilialPadraoObj.PriorizarCodigo.Equals("Codigo"))
                return ProdutoDR.Codigo;

            if (FilialPadraoObj.PriorizarCodigo.Equals("Codigo_Fabricante1"))
                return ProdutoDR.Codigo_Fabricante1;

            if (FilialPadraoObj.PriorizarCodigo.Equals("Codigo_Fabricante2"))
                return ProdutoDR.Codigo_Fabricante2;

            return ProdutoDR.Codigo_EAN;
        }


        #endregion //END CODE Programador

        #region RelatorioDiarioImposto

        /// <summary>
        /// Indexes the movement date, the NF-e authorisation and emission dates, and the per-line
        /// tax values, including vIbsUf, vIbsMun and vCbs.
        /// </summary>
        public void buildIndexRelatorioDiarioImposto(SqlDataReader dr)
        {
            MovimentoDR.Data = dr.getIndex(() => MovimentoDR.Data);
            MovimentoDR.NFeDR.Data_Autorizacao = dr.getIndex(() => MovimentoDR.NFeDR.Data_Autorizacao);
            MovimentoDR.NFeDR.Data_Emissao = dr.getIndex(() => MovimentoDR.NFeDR.Data_Emissao);
            Valor_ICMS = dr.getIndex(() => Valor_ICMS);
            Valor_PIS = dr.getIndex(() => Valor_PIS);
            Valor_COFINS = dr.getIndex(() => Valor_COFINS);
            Valor_IPI = dr.getIndex(() => Valor_IPI);
            vIbsUf = dr.getIndex(() => vIbsUf);
            vIbsMun = dr.getIndex(() => vIbsMun);
            vCbs = dr.getIndex(() => vCbs);
        }
        /// <summary>
        /// Builds one daily tax chart entry per row, keeping the movement, authorisation and
        /// emission dates as separate fields beside the tax amounts.
        /// </summary>
        public Entity.Models.View.MovimentoViewModels.GraficoDiarioImpostoViewModel fillRelatorioDiarioImposto(SqlDataReader dr)
        {
            var movimentoViewModel = new Entity.Models.View.MovimentoViewModels.GraficoDiarioImpostoViewModel();

            movimentoViewModel.Data = dr.toDateTime(MovimentoDR.Data);
            movimentoViewModel.DataAutorizacao = dr.toDateTime(MovimentoDR.NFeDR.Data_Autorizacao);
            movimentoViewModel.DataEmissao = dr.toDateTime(MovimentoDR.NFeDR.Data_Emissao);
            movimentoViewModel.ValorIcmsAtual = dr.toDecimal(Valor_ICMS);
            movimentoViewModel.ValorPisAtual = dr.toDecimal(Valor_PIS);
            movimentoViewModel.ValorCofinsAtual = dr.toDecimal(Valor_COFINS);
            movimentoViewModel.ValorIpiAtual = dr.toDecimal(Valor_IPI);
            movimentoViewModel.ValorIbsUfAtual = dr.toDecimal(vIbsUf);
            movimentoViewModel.ValorIbsMunAtual = dr.toDecimal(vIbsMun);
            movimentoViewModel.ValorCbsAtual = dr.toDecimal(vCbs);

            return movimentoViewModel;
        }
        #endregion //END CODE RelatorioDiarioImposto
    }
}
