/*
 * Computes taxes for one movement item. It picks the tax-class operation that matches the
 * movement's operation code and the customer's UF, prepares the related data, and delegates the
 * arithmetic to DFe.CalculadoraImpostoStrategyBLL. The entities are converted to DFe types through
 * BaseImpostoMapper, calculated there, and the item's result is mapped back onto the original
 * Movimento_Produto. Validation throws ExceptionFP when no tax class or operation was resolved.
 */
using BLL.ImpostoBLL.Mappers;
using DFe;
using DFe.Entity;
using Entity;
using System;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.ImpostoBLL
{
    public class CalculadoraImpostoStrategyBLL
    {
        public void calcularImposto(Movimento movimento, Movimento_Produto movimentoProduto)
        {
            // Searches the product's already loaded operations first. A match needs the same
            // operation code, a non-deleted UF entry equal to the customer's UF, and a non-deleted
            // status of its own.
            ClasseImpostoOperacao classeImpostoOperacao = movimentoProduto.Produto.ClasseImposto.Operacoes.Where(i => i.Operacao__Codigo.Equals(movimento.Operacao.Codigo) && i.Ufs.Exists(j => j.Uf.Equals(movimento.Cli_For.UF) && j.Status.isNotApagado()) && i.Status.isNotApagado()).FirstOrDefault();
            // On a miss, the operation is loaded through ClasseImpostoOperacaoBLL and appended to
            // the product's list, so later calls with this same product object find it in memory.
            if (classeImpostoOperacao == null || classeImpostoOperacao.Ide.isEmpty())
            {
                classeImpostoOperacao = ClasseImpostoOperacaoBLL.get(movimentoProduto.Produto.ClasseImposto.Ide, movimento.Operacao.Codigo, movimento.Cli_For.UF);
                movimentoProduto.Produto.ClasseImposto.Operacoes.Add(classeImpostoOperacao);
            }

            //  ANÁLISE 1 => TABELA SIMPLES NACIONAL

            if (classeImpostoOperacao.CalculoAutomaticoIssPerc)
                classeImpostoOperacao.AliquotaIssPercAutomatico = TabelaSimplesNacionalBLL.getAliquotaIssPercAutomatico(movimentoProduto.Produto.AnexoSimplesNacional);

            //  ANÁLISE 3 => SETAR ULTIMA COMPRA PARA CST SUBSTITUIÇÃO

            ProdutoUltimaCompra produtoUltimaCompra = new ProdutoUltimaCompra();

            // The last purchase is loaded only for an ST-retained CST on a sale to an ICMS
            // taxpayer; otherwise an empty ProdutoUltimaCompra is passed on to the calculator.
            if (ClasseImposto.listCST_ST_Ret.Contains(classeImpostoOperacao.IcmsCst) && movimento.Operacao.isVenda() && movimento.Cli_For.isContribuinteIcms())
                produtoUltimaCompra = ProdutoUltimaCompraBLL.get(movimentoProduto.Produto__Ide);

            //  ANÁLISE 4 => VERIFICAÇÃO CST

            isValidCalcular(classeImpostoOperacao, movimentoProduto.Produto.getCodigo_PadraoFilial);

            //  ANÁLISE 5 => VERIFICAÇÃO CÓDIGO BENEFICIO

            if(!movimentoProduto.AlteradoXml)
                movimentoProduto.CodigoBenefUf = ClasseImposto.isInstrucaoNormativa1518Goias(movimento, movimentoProduto) ? "SEM CBENEF" : movimentoProduto.Produto.getBenefUf(movimento);

            // ATUALIZA PRODUTO REDUTOR

            movimentoProduto.pRedutor = movimento.pRedutor;

            // CALCULAR IMPOSTOS

            BaseImpostoMapper.Initialize();

            // These maps rely on the mapper built by the Initialize call just above.
            MovimentoProdutoDFe movimentoProdutoDfe = BaseImpostoMapper.mappers.Map<Movimento_Produto, MovimentoProdutoDFe>(movimentoProduto);
            ClasseImpostoOperacaoDFe classeImpostoOperacaoDfe = BaseImpostoMapper.mappers.Map<ClasseImpostoOperacao, ClasseImpostoOperacaoDFe>(classeImpostoOperacao);
            ProdutoUltimaCompraDFe produtoUltimaCompraDfe = BaseImpostoMapper.mappers.Map<ProdutoUltimaCompra, ProdutoUltimaCompraDFe>(produtoUltimaCompra);

            // The Simples regime flag and its percentage come from the logged-in branch, not from
            // the movement.
            new DFe.CalculadoraImpostoStrategyBLL().calcularImposto(movimentoProdutoDfe, classeImpostoOperacaoDfe, Login.get.Filial.isRegimeSimples(), Login.get.Filial.Simples_Perc_Aprov, produtoUltimaCompraDfe);

            // Copies the calculated values back into the existing movimentoProduto instance, and
            // that instance is how the caller sees the result.
            movimentoProduto = BaseImpostoMapper.mappers.Map(movimentoProdutoDfe, movimentoProduto);
        }

        /// <summary>
        /// Throws when the chosen operation has an empty tax-class Ide or an operation code of
        /// zero; the message names the item by its branch code.
        /// </summary>
        private void isValidCalcular(ClasseImpostoOperacao classeImpostoOperacaoItem, string codigoPadraoFilial)
        {
            if (classeImpostoOperacaoItem.ClasseImposto__Ide.isEmpty())
                throw new ExceptionFP("Erro ao selecionar uma classe de imposto para o item " + codigoPadraoFilial);

            if (classeImpostoOperacaoItem.Operacao.Codigo.isZero())
                throw new ExceptionFP("Erro ao selecionar operação para o item " + codigoPadraoFilial);
        }
    }
}
