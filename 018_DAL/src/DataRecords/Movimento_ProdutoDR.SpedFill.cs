/*
 * Turns rows from a SqlDataReader into MovimentoProdutoSpedViewModel objects in two phases. The
 * buildIndex methods run once per reader and store, in this record's own fields, the values
 * SqlFunction.getIndex returns for each column. The fill methods then pass those stored values to
 * the reader's conversion extensions for the current row. The Join variants carry both phases into
 * the nested records held in ProdutoForSpedDR, ProdutoSpedGradeDR and ProdutoComposicaoSpedDR,
 * covering product, unit, CEST, grade with size and colour, and composition. A fill call relies on
 * the matching buildIndex call having been made on the same reader, because otherwise the fields
 * hold no indexes resolved for it.
 */
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : DALCore.DataRecords.Movimento_ProdutoCoreDR
    {
        /// <summary>
        /// Each field is both the key and the destination. It is handed to getIndex through a
        /// lambda along with the reader, and the returned value overwrites that same field. After
        /// this call the field holds the index fillForSped reads from, not its earlier value.
        /// Calling this again for another reader replaces every index.
        /// </summary>
        public void buildIndexForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Ide, dr);
            Movimento__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Movimento__Ide, dr);
            Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Tipo, dr);
            Linha = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Linha, dr);
            Qtde = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Qtde, dr);
            Valor_Total = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Total, dr);
            Valor_Seguro = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Seguro, dr);
            Desc_Valor = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Desc_Valor, dr);
            Valor_Final = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Final, dr);
            Valor_Promocao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Promocao, dr);
            FormaPagamentoDesconto = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => FormaPagamentoDesconto, dr);
            Perc_Cred_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Perc_Cred_ICMS, dr);
            Valor_Cred_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Cred_ICMS, dr);
            Complemento = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Complemento, dr);
            CFOP = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => CFOP, dr);
            vFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vFCP, dr);
            vICMSUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vICMSUFDest, dr);
            vICMSUFRemet = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vICMSUFRemet, dr);
            CSOSN = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => CSOSN, dr);
            ICMS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ICMS_CST, dr);
            Base_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_ICMS, dr);
            ICMS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ICMS_Perc, dr);
            pFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => pFCP, dr);
            Valor_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS, dr);
            IPI_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => IPI_CST, dr);
            PIS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => PIS_CST, dr);
            COFINS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => COFINS_CST, dr);
            Base_PIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_PIS, dr);
            PIS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => PIS_Perc, dr);
            Valor_PIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_PIS, dr);
            Base_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_COFINS, dr);
            COFINS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => COFINS_Perc, dr);
            Valor_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_COFINS, dr);
            Valor_Total = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Total, dr);
            Valor_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS_ST, dr);
            pFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => pFCPST, dr);
            vFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vFCPST, dr);
            Base_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_ICMS_ST, dr);
            ICMS_Perc_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ICMS_Perc_ST, dr);
            Base_IPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_IPI, dr);
            Valor_IPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_IPI, dr);
            pRedBC = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => pRedBC, dr);
            Origem_Mercadoria = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Origem_Mercadoria, dr);
            Produto__Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Produto__Codigo, dr);
            Produto__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Produto__Ide, dr);
            Relacionado__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Relacionado__Ide, dr);
            Efetivado_Estoque_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Efetivado_Estoque_Data, dr);
            DctfNatRecPIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => DctfNatRecPIS, dr);
            NatRecPisCofins = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => NatRecPisCofins, dr);
            DctfNatRecCofins = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => DctfNatRecCofins, dr);
            Valor_Outro = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Outro, dr);
            Valor_ICMS_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS_ST_Ret, dr);
            Base_ICMS_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_ICMS_ST_Ret, dr);
            ICMS_Perc_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ICMS_Perc_ST_Ret, dr);
            AdRemIcmsMonofasico = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => AdRemIcmsMonofasico, dr);
            AdRemIcmsMonofasicoReducao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => AdRemIcmsMonofasicoReducao, dr);
            AdRemIcmsMonofasicoRetido = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => AdRemIcmsMonofasicoRetido, dr);
            PercentualDestinoAdRemIcmsMonofasicoRetencao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => PercentualDestinoAdRemIcmsMonofasicoRetencao, dr);
            PercentualDiferimentoMonofasico = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => PercentualDiferimentoMonofasico, dr);
        }

        /// <summary>
        /// Prepares the indexes for a whole joined row in this order: this record, then the product
        /// with its unit and CEST records, then the grade with its size and colour records, then
        /// the composition record. fillJoinForSped reads exactly these records, so a nested record
        /// added there also needs its buildIndexForSped call here.
        /// </summary>
        public void buildIndexJoinForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            buildIndexForSped(dr);
            ProdutoForSpedDR.buildIndexForSped(dr);
            // The unit record is indexed with aliasUnVnd and the CEST record with null.
            // fillJoinForSped later calls their fillForSped without that argument, so the ordinals
            // resolved here are what connect each nested record to its columns.
            ProdutoForSpedDR.UnidadeVendaDR.buildIndexForSped(dr, aliasUnVnd);
            ProdutoForSpedDR.CESTDR.buildIndexForSped(dr, null);

            ProdutoSpedGradeDR.buildIndexForSped(dr);
            ProdutoSpedGradeDR.TamanhoDR.buildIndexForSped(dr);
            ProdutoSpedGradeDR.CorDR.buildIndexForSped(dr);

            ProdutoComposicaoSpedDR.buildIndexForSped(dr);
        }

        /// <summary>
        /// Builds one view model from the reader's current row, using the indexes set by
        /// buildIndexForSped. It never calls Read, so the caller must move to each row before
        /// calling it. Property names often differ from the field names; for example, Valor_Total
        /// feeds ValorTotal and CFOP feeds Cfop. Adding a column therefore takes a field, a
        /// getIndex line and an assignment here.
        /// </summary>
        public Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel fillForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel result = new Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel();
            // Each value is read through the Util.Extensions conversions imported above, with the
            // matching index field as the column position. The conversion chosen for each column
            // fixes the type of the view-model property.
            result.Ide = dr.toGuid(Ide);
            result.Movimento__Ide = dr.toGuid(Movimento__Ide);
            result.Tipo = dr.toString(Tipo);
            result.Qtde = dr.toDecimal(Qtde);
            result.ValorTotal = dr.toDecimal(Valor_Total);
            result.ValorSeguro = dr.toDecimal(Valor_Seguro);
            result.DescValor = dr.toDecimal(Desc_Valor);
            result.Valor_Final = dr.toDecimal(Valor_Final);
            result.ValorPromocao = dr.toDecimal(Valor_Promocao);
            result.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
            result.PercCredICMS = dr.toDecimal(Perc_Cred_ICMS);
            result.ValorCredICMS = dr.toDecimal(Valor_Cred_ICMS);
            result.Complemento = dr.toString(Complemento);
            // Linha, CFOP and Origem_Mercadoria are read as integers, while CSOSN and the ICMS,
            // IPI, PIS and COFINS CST codes are read as strings.
            result.Linha = dr.toInt(Linha);
            result.Cfop = dr.toInt(CFOP);
            result.vFCP = dr.toDecimal(vFCP);
            result.vICMSUFDest = dr.toDecimal(vICMSUFDest);
            result.vICMSUFRemet = dr.toDecimal(vICMSUFRemet);
            result.Csosn = dr.toString(CSOSN);
            result.IcmsCst = dr.toString(ICMS_CST);
            result.Base_ICMS = dr.toDecimal(Base_ICMS);
            result.ICMS_Perc = dr.toDecimal(ICMS_Perc);
            result.pFCP = dr.toDecimal(pFCP);
            result.Valor_ICMS = dr.toDecimal(Valor_ICMS);
            result.IPI_CST = dr.toString(IPI_CST);
            result.PIS_CST = dr.toString(PIS_CST);
            result.COFINS_CST = dr.toString(COFINS_CST);
            result.Base_PIS = dr.toDecimal(Base_PIS);
            result.PIS_Perc = dr.toDecimal(PIS_Perc);
            result.Valor_PIS = dr.toDecimal(Valor_PIS);
            result.Base_COFINS = dr.toDecimal(Base_COFINS);
            result.COFINS_Perc = dr.toDecimal(COFINS_Perc);
            result.Valor_COFINS = dr.toDecimal(Valor_COFINS);
            result.ValorTotal = dr.toDecimal(Valor_Total);
            result.Valor_ICMS_ST = dr.toDecimal(Valor_ICMS_ST);
            result.pFCPST = dr.toDecimal(pFCPST);
            result.vFCPST = dr.toDecimal(vFCPST);
            result.Base_ICMS_ST = dr.toDecimal(Base_ICMS_ST);
            result.ICMS_Perc_ST = dr.toDecimal(ICMS_Perc_ST);
            result.Base_IPI = dr.toDecimal(Base_IPI);
            result.Valor_IPI = dr.toDecimal(Valor_IPI);
            // The rate is not stored: it is worked out as Movimento_Produto.getIPI_Perc does.
            result.Perc_IPI = result.Valor_IPI > 0 && result.Base_IPI > 0 ? System.Math.Round(result.Valor_IPI / result.Base_IPI * 100, 2, System.MidpointRounding.AwayFromZero) : 0;
            result.pRedBC = dr.toDecimal(pRedBC);
            result.OrigemMercadoria = dr.toInt(Origem_Mercadoria);
            result.Produto__Codigo = dr.toString(Produto__Codigo);
            result.Produto__Ide = dr.toGuid(Produto__Ide);
            result.Relacionado__Ide = dr.toGuid(Relacionado__Ide);
            result.EfetivadoEstoqueData = dr.toDateTime(Efetivado_Estoque_Data);
            result.DctfNatRecPIS = dr.toString(DctfNatRecPIS);
            result.NatRecPisCofins = dr.toString(NatRecPisCofins);
            result.DctfNatRecCofins = dr.toString(DctfNatRecCofins);
            result.ValorOutro = dr.toDecimal(Valor_Outro);
            result.ValorIcmsStRet = dr.toDecimal(Valor_ICMS_ST_Ret);
            result.BaseIcmsStRet = dr.toDecimal(Base_ICMS_ST_Ret);
            result.IcmsPercStRet = dr.toDecimal(ICMS_Perc_ST_Ret);
            result.AdRemIcmsMonofasico = dr.toDecimal(AdRemIcmsMonofasico);
            result.AdRemIcmsMonofasicoReducao = dr.toDecimal(AdRemIcmsMonofasicoReducao);
            result.AdRemIcmsMonofasicoRetido = dr.toDecimal(AdRemIcmsMonofasicoRetido);
            result.PercentualDestinoAdRemIcmsMonofasicoRetencao = dr.toDecimal(PercentualDestinoAdRemIcmsMonofasicoRetencao);
            result.PercentualDiferimentoMonofasico = dr.toDecimal(PercentualDiferimentoMonofasico);
            return result;
        }

        /// <summary>
        /// Fills this record's view model first and then attaches the nested objects. Order
        /// matters: Unidade and CestObj are set on result.Produto, and Tamanho and Cor on
        /// result.Produto.SelectedGrade, so each parent must be assigned before its children. Every
        /// nested record reads from the same current row, which requires buildIndexJoinForSped to
        /// have run on this reader.
        /// </summary>
        public Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel fillJoinForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel result = fillForSped(dr);
            result.Produto = ProdutoForSpedDR.fillForSped(dr);
            result.Produto.Unidade = ProdutoForSpedDR.UnidadeVendaDR.fillForSped(dr);
            result.Produto.CestObj = ProdutoForSpedDR.CESTDR.fillForSped(dr);
            // The grade record fills SelectedGrade on the product, and the size and colour records
            // then fill properties of that grade object.
            result.Produto.SelectedGrade = ProdutoSpedGradeDR.fillForSped(dr);
            result.Produto.SelectedGrade.Tamanho = ProdutoSpedGradeDR.TamanhoDR.fillForSped(dr);
            result.Produto.SelectedGrade.Cor = ProdutoSpedGradeDR.CorDR.fillForSped(dr);
            // Composicao sits on the movement view model itself, not on the product, even though
            // its record is indexed alongside the product records.
            result.Composicao = ProdutoComposicaoSpedDR.fillForSped(dr);
            return result;
        }
    }
}
