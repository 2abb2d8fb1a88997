/*
 * Holds the settings of the stock entry screen as plain properties, and its constructor gives
 * every property a starting value, so a new instance has no null strings or null nested objects.
 * Most flags start false. AtualizarComposicaoCusto starts true, ComportNovoItem starts as "N", and
 * the Guid and code fields start at Guid.Empty or zero. No method here reads or checks these
 * values; other code fills and reads them.
 */
using System;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators;
using Newtonsoft.Json;
using Util;
using Util.Extensions;
using EntradaEnumerators = Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;

namespace Entity.Configs
{
    public class Entrada_Config
    {
        public string Codigo_Padrao { get; set; }
        public Guid Tabela_Padrao_Custo { get; set; }
        public string ComportNovoItem { get; set; }
        public bool IgnorarDescontoCusto { get; set; }
        public int PlanoContaFrete__Codigo { get; set; }
        public int OperacaoPadrao { get; set; }
        public bool AtualizarNcm { get; set; }
        public bool AtualizarComposicaoCusto { get; set; }
        public bool QtdeManual { get; set; }
        public bool HabilitarClienteComissionado1 { get; set; }
        public bool HabilitarClienteComissionado2 { get; set; }
        /// <summary>
        /// Kept next to CentroCusto__Codigo. The class does not keep the object and the integer
        /// code in step, so code that changes one must set the other itself.
        /// </summary>
        public CentroCusto CentroCusto
        { 
            get; set;
        }
        public bool AdicionarDifalAntecipacaoIcmsCusto { get; set; }
        public bool DesabilitarGeracaoEtiquetaRelacionado { get; set; }
        public PlanoConta1 PlanoConta1
        {
            get; set;
        }
        public int PlanoConta1__Codigo { get; set; }
        public int CentroCusto__Codigo { get; set; }
        public bool AbrirMaximizado { get; set; }
        public bool VerificarProdutosEncomendados { get; set; }
        public bool BloquearEfetivacaoSemDataRecebimento { get; set; }
        /// <summary>
        /// An int, not a flag: it holds a ComportamentoSaveDadoUltimaCompraEnumerator value
        /// converted with toInt, and it starts at that enum's None member.
        /// </summary>
        public int ImplementaImpostoRetidoProduto { get; set; }
        public bool HabilitarVendedor2 { get; set; }
        public Guid FornecedorPadrao { get; set; }
        public Guid FuncionarioPadrao { get; set; }
        public bool VerificarProdutosPendentesEntrega { get; set; }
        public bool NaoIntegraIpiBcDifal { get; set; }
        public bool HigienizadorFiscalAtivo { get; set; }
        public bool BloquearImportacaoCfopMovInvalido { get; set; }

        /// <summary>
        /// String key for this settings set, held as an instance field, whereas Gourmet_Config
        /// keeps its TELA as a static field.
        /// </summary>
        public String TELA = "ENTRADA_CONFIG";
        public Entrada_Config()
        {
            Codigo_Padrao = string.Empty;
            Tabela_Padrao_Custo = Guid.Empty;
            ComportNovoItem = "N";
            IgnorarDescontoCusto = false;
            PlanoContaFrete__Codigo = 0;
            OperacaoPadrao = 0;
            AtualizarNcm = false;
            AtualizarComposicaoCusto = true;
            QtdeManual = false;
            HabilitarClienteComissionado1 = false;
            HabilitarClienteComissionado2 = false;
            AdicionarDifalAntecipacaoIcmsCusto = false;
            DesabilitarGeracaoEtiquetaRelacionado = false;
            PlanoConta1__Codigo = 0;
            CentroCusto__Codigo = 0;
            // Created here so callers can read CentroCusto and PlanoConta1 members on a fresh
            // instance without a null check.
            CentroCusto = new CentroCusto();
            PlanoConta1 = new PlanoConta1();
            VerificarProdutosPendentesEntrega = BloquearEfetivacaoSemDataRecebimento = VerificarProdutosEncomendados = AbrirMaximizado = false;
            ImplementaImpostoRetidoProduto = EntradaEnumerators.ComportamentoSaveDadoUltimaCompraEnumerator.None.toInt();
            HabilitarVendedor2 = false;
            FornecedorPadrao = FuncionarioPadrao = Guid.Empty;
            BloquearImportacaoCfopMovInvalido = NaoIntegraIpiBcDifal = HigienizadorFiscalAtivo = false;
        }
    }
}
