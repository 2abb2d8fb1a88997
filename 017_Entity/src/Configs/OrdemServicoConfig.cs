/*
 * Configures the OrdemServico screen on top of the settings it inherits from Saida_Config. It adds
 * a default Funcionario, three default Situacao Guids, a default NF operation and a default order
 * type. The constructor runs base() first and then assigns each inherited option it lists, so a
 * new instance holds these values.
 */
using System;
using Util.Extensions;
using System.ComponentModel.DataAnnotations;
using Util.Enumerators;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Util;

namespace Entity.Configs
{
    public class OrdemServicoConfig : Saida_Config
    {

        public Guid FuncionarioPadrao { get; set; }
        public Guid SituacaoPadrao_Abertura_OS { get; set; }
        public Guid SituacaoPadrao_Fechamento_OS { get; set; }
        public Guid SituacaoPadrao_Reabertura_OS { get; set; }

        public int FocoPadrao { get; set; }
        public Operacao OperacaoPadraoNF { get; set; }
        /// <summary>
        /// Reads and writes through to OperacaoPadraoNF, so that object must be non-null. The
        /// constructor creates it before any caller can use this property.
        /// </summary>
        public int OperacaoPadraoNF__Codigo { get { return OperacaoPadraoNF.Codigo; } set { OperacaoPadraoNF.Codigo = value; } }
        public bool RecalcularProdutosMovimento { get; set; }
        public Guid TipoOrdemServicoPadrao__Ide { get; set; }
        public string TELA = "ORDEMSERVICO_CONFIG";

        public OrdemServicoConfig()
            : base()
        {
            // These lines run after base(), so each value here replaces whatever the base
            // constructor left in the same inherited property.
            ProdSemEstoque = true;
            ProdAlteraPreco = false;
            CaixaPadrao = 0;
            BalancaUtiliza = false;
            BalancaDigitos = 0;
            FocoPadrao = 0;
            BalancaEtiquetaTipoRetorno = 0;
            ClienteAtraso = false;
            VerificarContasVencidas = false;
            MostrarTabelaCusto = false;
            QtdeManual = false;
            PermiteCredito = false;
            TrocoEmCredito = false;
            AposEfetivar = 0;
            PrintChaveAcesso = false;
            // The new-item behaviour is stored as the enum's string form, not its int.
            ComportNovoItem = Entity.Enumerators.MovimentoProdutoEnumerators.ComportamentoNovoItemEnumerator.IncluirNovo.toString();
            HabilitaLabelVendedor = false;
            VerificarEstoque = false;
            VerificarEstoqueAntesRecebimento = false;
            AlteraTabelaRecalcula = false;
            ClientePadrao = Guid.Empty;
            FuncionarioPadrao = Guid.Empty;
            ManterVendedorDoMovimento = false;
            TrocarVendedorAlteraMovProd = false;
            AbrirMaximizado = false;
            SituacaoPadrao_Fechamento_OS = SituacaoPadrao_Reabertura_OS = Guid.Empty;
            SituacaoPadrao_Abertura_OS = Guid.Empty;
            Exibir_Estoque = false;
            ExibirNumeroMesa = false;
            VerificarLimiteCredito = true;
            NaoExibirLimiteCredito = NaoVenderSemLimite = false;
            ExibirQtdeItens = false;
            ExibirObsCliente = false;
            TabelaPadrao = System.Guid.Empty;
            OperacaoPadrao = new Operacao();
            HabilitarClienteComissionado2 = HabilitarClienteComissionado1 = false;
            ValidadeVenda = 0;
            EnvioEmailAutomaticamenteNFe = false;
            // Must stay assigned here, because OperacaoPadraoNF__Codigo dereferences this object.
            OperacaoPadraoNF = new Operacao();
            RecalcularProdutosMovimento = false;
            UtilizarTef = false;
            HabilitarVendedor2 = false;
            // The receipt screen type is kept as an int, starting at the Padrao enum value.
            TipoTelaRecebimento = TipoTelaRecebimentoEnumerator.Padrao.toInt();
            ClienteBloqueado = ExibirAlertaSpc = false;
            TipoOrdemServicoPadrao__Ide = Guid.Empty;
        }

        public bool IsExibirLimiteCredito()
        {
            // Inverts the stored NaoExibirLimiteCredito flag. The constructor sets that flag to
            // false, so a new config shows the limit.
            return !NaoExibirLimiteCredito;
        }
    }
}
