/*
 * Checks the figures that CalculadoraImpostoStrategyBLL.calcularImposto writes back on one sale
 * item for a tax class, with the worked numbers given in each test. Each test builds a fresh item
 * and class, calls the calculator with the same trailing arguments (false, 0 and an empty
 * last-purchase record), and compares the item's fields as tuples. The cases are ICMS with PIS and
 * COFINS on a reduced base, ICMS ST by margin with and without IPI, a table value capping the ST
 * base, and deferred single-phase IBS and CBS.
 */
using DFe;
using DFe.Entity;
using Xunit;

namespace Tests.DFe
{
    public class CalculadoraImpostoTests
    {
        [Fact]
        public void sale_inside_the_state_with_icms_pis_and_cofins()
        {
            // 5 × 15.55 = 77.75; ICMS 18% = 13.995 → 14.00. ICMS is taken off the PIS/COFINS base:
            // 63.75; PIS 1.65% = 1.051875 → 1.05; COFINS 7.6% = 4.845 → ABNT 4.84 (4 is even).
            var item = new MovimentoProdutoDFe { Qtde = 5, Valor_Unit = 15.55m, Valor_Total = 77.75m };
            // DeduzirIcmsPis and DeduzirIcmsCofins take the ICMS off both bases: 77.75 − 14.00 =
            // 63.75.
            var classe = new ClasseImpostoOperacaoDFe
            {
                IcmsCst = "00", IcmsPerc = 18,
                PisCofinsTipo = "01", PisPerc = 1.65m, CofinsPerc = 7.6m,
                DeduzirIcmsPis = true, DeduzirIcmsCofins = true
            };

            new CalculadoraImpostoStrategyBLL().calcularImposto(item, classe, false, 0, new ProdutoUltimaCompraDFe());

            // The ICMS base is the whole item value, 77.75, and ST stays zero under CST 00.
            Assert.Equal(("00", 77.75m, 14.00m, 0m), (item.ICMS_CST, item.Base_ICMS, item.Valor_ICMS, item.Valor_ICMS_ST));
            Assert.Equal((63.75m, 1.05m), (item.Base_PIS, item.Valor_PIS));
            // COFINS rounds half to even: 4.845 gives 4.84, where rounding half away from zero
            // would give 4.85.
            Assert.Equal((63.75m, 4.84m), (item.Base_COFINS, item.Valor_COFINS));
        }

        [Fact]
        public void icms_st_by_mva_over_a_base_with_ipi()
        {
            // IPI 10% of 100 = 10.00; ST base (100 + 10) × 1.40 = 154.00; ST 18% = 27.72 less the
            // item's own ICMS 18% of 100 = 18.00 gives 9.72.
            var item = new MovimentoProdutoDFe { Qtde = 1, Valor_Unit = 100m, Valor_Total = 100m };
            // BcIcmsStSomaIpi adds IPI to the ST base only; the item's own ICMS base stays 100.00.
            var classe = new ClasseImpostoOperacaoDFe
            {
                IcmsCst = "10", IcmsPerc = 18, IcmsPercSt = 18, IcmsBcstMva = 40,
                IpiCst = "50", IpiPerc = 10, BcIcmsStSomaIpi = true
            };

            new CalculadoraImpostoStrategyBLL().calcularImposto(item, classe, false, 0, new ProdutoUltimaCompraDFe());

            Assert.Equal(10.00m, item.Valor_IPI);
            Assert.Equal((100.00m, 18.00m), (item.Base_ICMS, item.Valor_ICMS));
            // ICMS_BCST_MVA keeps the class margin, 40, as given.
            Assert.Equal((154.00m, 40m, 9.72m), (item.Base_ICMS_ST, item.ICMS_BCST_MVA, item.Valor_ICMS_ST));
        }

        [Fact]
        public void icms_st_below_the_items_own_icms_is_zero()
        {
            // ST base 100 × 1.40 = 140.00; ST 12% = 16.80 is below the own ICMS 18% of 100 = 18.00.
            var item = new MovimentoProdutoDFe { Qtde = 1, Valor_Unit = 100m, Valor_Total = 100m };
            // Without IPI, the ST base is 100 × 1.40 with nothing added.
            var classe = new ClasseImpostoOperacaoDFe { IcmsCst = "10", IcmsPerc = 18, IcmsPercSt = 12, IcmsBcstMva = 40 };

            new CalculadoraImpostoStrategyBLL().calcularImposto(item, classe, false, 0, new ProdutoUltimaCompraDFe());

            // The base is still reported, while the negative difference 16.80 − 18.00 = −1.20
            // becomes zero.
            Assert.Equal((140.00m, 0m), (item.Base_ICMS_ST, item.Valor_ICMS_ST));
        }

        [Fact]
        public void a_table_value_caps_the_icms_st_base_with_ipi()
        {
            // 10 × 10.00 + IPI 10% = 110.00 is above 10 × the table value 10.50 = 105.00, so the
            // base is 105.00; ST 18% = 18.90 less the own ICMS 18.00 gives 0.90.
            var item = new MovimentoProdutoDFe { Qtde = 10, Valor_Unit = 10m, Valor_Total = 100m };
            // With TipoBcSt 0, IcmsBcstMva is a value per unit, 10.5, rather than a percentage.
            // Here 10 × 10.5 = 105.00 is below the 110.00 with IPI, so it becomes the base.
            var classe = new ClasseImpostoOperacaoDFe
            {
                IcmsCst = "10", IcmsPerc = 18, IcmsPercSt = 18, IcmsBcstMva = 10.5m, TipoBcSt = 0,
                IpiCst = "50", IpiPerc = 10, BcIcmsStSomaIpi = true
            };

            new CalculadoraImpostoStrategyBLL().calcularImposto(item, classe, false, 0, new ProdutoUltimaCompraDFe());

            Assert.Equal((105.00m, 0.90m), (item.Base_ICMS_ST, item.Valor_ICMS_ST));
        }

        [Fact]
        public void the_deferred_single_phase_ibs_and_cbs_are_a_share_of_the_single_phase_tax()
        {
            // 500 units at the ad rem rates 10 and 20 give a single-phase IBS of 50.00 and CBS of
            // 100.00; 40% of each is deferred.
            var item = new MovimentoProdutoDFe { Qtde = 500, Valor_Unit = 10m, Valor_Total = 5000m };
            // CalculaIbsCbs on the operation turns on the IBS/CBS part; for 500 units, the ad rem
            // rates 10 and 20 are expected to give 50.00 and 100.00.
            var classe = new ClasseImpostoOperacaoDFe
            {
                Operacao = new OperacaoDFe { CalculaIbsCbs = true }, CstIbsCbs = "620", cClassTribIbsCbs = "620003",
                adRemIbs = 10, adRemCbs = 20, pDifMonoIbs = 40, pDifMonoCbs = 40
            };

            new CalculadoraImpostoStrategyBLL().calcularImposto(item, classe, false, 0, new ProdutoUltimaCompraDFe());

            // 40% of 50.00 is 20.00 and 40% of 100.00 is 40.00, while vIbsMono and vCbsMono keep
            // the full single-phase amounts.
            Assert.Equal((50.00m, 100.00m, 20.00m, 40.00m), (item.vIbsMono, item.vCbsMono, item.vIbsMonoDif, item.vCbsMonoDif));
        }
    }
}
