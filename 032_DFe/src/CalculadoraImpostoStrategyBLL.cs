/*
 * Runs every tax calculation for one product movement. It builds a single
 * CalculadoraImpostoStrategy from the movement, the operation tax class and the last-purchase
 * data. It then passes one object per tax through it in a fixed order: IPI, ICMS, FCP, PIS,
 * COFINS, ICMS credit, ISS, PIS-ST, COFINS-ST, IS and IBS/CBS. Nothing is returned, so results
 * exist only in whatever each tax writes to the shared objects.
 */
using DFe.Entity;
using DFe.Entity.ImpostoDFe;

namespace DFe
{
    public class CalculadoraImpostoStrategyBLL
    {
        /// <summary>
        /// calculo de imposto = manutenção
        /// </summary>       
        public void calcularImposto(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao, bool optanteSimples, decimal percCredIcms, ProdutoUltimaCompraDFe dadoUltimaCompra)
        {
            // The constructor sets DadoUltimaCompra on the caller's movement object, so that
            // object is changed before any tax runs.
            CalculadoraImpostoStrategy calculadoraImpostoStrategy = new CalculadoraImpostoStrategy(movimentoProduto, classeImpostoOperacao, dadoUltimaCompra);
            Ipi ipi = new Ipi();
            // ICMS is the only tax here built with the Simples flag, and CreditoIcms the only one
            // built with a rate.
            Icms icms = new Icms(optanteSimples);
            FundoCombatePobreza fundoCombatePobreza = new FundoCombatePobreza();
            Pis pis = new Pis();
            Cofins cofins = new Cofins();
            //imposto de crédito de icms
            CreditoIcms creditoIcms = new CreditoIcms(percCredIcms);
            Iss iss = new Iss();
            PisSt pisSt = new PisSt();
            CofinsSt cofinsSt = new CofinsSt();
            ImpostoSeletivo impostoSeletivo = new ImpostoSeletivo();
            IbsCbs ibsCbs = new IbsCbs();

            //Chamando calculo dos impostos
            calculadoraImpostoStrategy.calcular(ipi);
            calculadoraImpostoStrategy.calcular(icms);
            calculadoraImpostoStrategy.calcular(fundoCombatePobreza);
            calculadoraImpostoStrategy.calcular(pis);
            calculadoraImpostoStrategy.calcular(cofins);
            calculadoraImpostoStrategy.calcular(creditoIcms);

            //Impostos em categoria de serviços
            calculadoraImpostoStrategy.calcular(iss);
            calculadoraImpostoStrategy.calcular(pisSt);
            calculadoraImpostoStrategy.calcular(cofinsSt);

            //Impostos IS e IBSCBS
            calculadoraImpostoStrategy.calcular(impostoSeletivo);
            calculadoraImpostoStrategy.calcular(ibsCbs);
        }
    }
}
