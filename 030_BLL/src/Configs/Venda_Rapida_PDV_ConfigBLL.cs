/*
 * Stores and loads the point-of-sale settings in two places: an XML file in the application base
 * directory, and configuration rows saved through ConfiguracaoBLL with the current branch code.
 * leXmlPDV_Config reads the file into a new Venda_Rapida_PDV_Config and writes a default file when
 * loading fails. The small getX methods each return one value from that file read. get() lays the
 * stored rows, the Operacao lookups and four fallback values over the file values. save() writes
 * the rows, rewrites the file through geraXmlPDV_Config and then rebuilds Login.get.PDV through
 * get(). Four static flags pass state from the file read to get(), and a separate group of methods
 * keeps a daily order-password counter in the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util;
using Util.CustomClasses;
using static Entity.Produto;
using System.IO;
using Util.Extensions;
using Util.Exceptions;
using GourmetEnumerators = Entity.Enumerators.GourmetEnumerators;
using PdvEnumerators = Entity.Enumerators.PdvEnumerators;

namespace BLL.Configs
{
    /// <summary>
    /// A static-only class with no instance state. All shared state is the four flags and the file
    /// path, so every caller in the process sees the same flag values.
    /// </summary>
    public class Venda_Rapida_PDV_ConfigBLL
    {
        /// <summary>
        /// Set to true by leXmlPDV_Config when the file has an AposEfetivar element. While it is
        /// false, get() loads AposEfetivar from the Gourmet screen row instead. Nothing in this
        /// class sets it back to false, so once raised it stays raised for the rest of the process,
        /// even across later reads of a file without that element.
        /// </summary>
        private static bool Carregado_AposEfetivar;
        /// <summary>
        /// Same role for OperacaoPadrao. geraXmlDefault does not write that element, so after a
        /// default file is generated this flag stays false unless an earlier read raised it.
        /// </summary>
        private static bool Carregado_OperacaoPadrao;
        /// <summary>
        /// Same role for NaoImprimirNFCeAuto: it is raised when the file element exists, and it
        /// blocks get()'s bool fallback from the Gourmet screen rows.
        /// </summary>
        private static bool Carregado_NaoImprimirNFCeAuto;
        /// <summary>
        /// Same role for Solicitar_CPF_APartir_De. It is raised before the element's text is
        /// converted, so the flag reflects only that the element exists.
        /// </summary>
        private static bool carregadoSolicitarCPFApartirDe;
        /// <summary>
        /// Like every getX below, this loads and parses the whole XML file again on each call and
        /// never touches the stored rows. Edits to the file show up on the next call, and any parse
        /// error from the file surfaces here as an exception.
        /// </summary>
        public static int getFilial_Padrao()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.FilialPadrao;
        }

        public static int getModo_AberturaPDV()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.Modo_AberturaPDV;
        }
        /// <summary>
        /// HabilitarTotemInicial is read with Boolean.Parse. File text other than True or False (in
        /// any letter case), for example "sim", makes leXmlPDV_Config throw before this returns.
        /// </summary>
        public static bool getHabilitarTotemInicial()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.HabilitarTotemInicial;
        }

        /// <summary>
        /// TempoOciosidadeTotem is read through the toInt extension, and a generated default file
        /// stores 0 here. On the first call after a failed load, the constructor value comes back
        /// instead, because leXmlPDV_Config then returns an object it never filled.
        /// </summary>
        public static int getTempoOciosidadeTotem()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.TempoOciosidadeTotem;
        }

        /// <summary>
        /// Returns Forcar_Renderizacao_Por_Software. The method name does not match the property
        /// name, so search for the property when tracing where the value is written.
        /// </summary>
        public static bool getForcarRenderizacaoPadrao()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.Forcar_Renderizacao_Por_Software;
        }
        /// <summary>
        /// Multiplas_Intancias is parsed with Boolean.Parse. geraXmlDefault writes "true" for it,
        /// so once a default file exists, later calls return true.
        /// </summary>
        public static bool getMultiplas_Intancias()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.Multiplas_Intancias;
        }

        /// <summary>
        /// ModeloLeitorDigital is kept as the integer of an enumerator value. geraXmlDefault writes
        /// the integer of a ModeloLeitorDigitalEnumerator member under a literal element name.
        /// </summary>
        public static int getModeloLeitorDigital()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.ModeloLeitorDigital;
        }

        /// <summary>
        /// CaixaPadrao is read with toInt, and the default file writes 1 for it.
        /// </summary>
        public static int getCaixaPadrao()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.CaixaPadrao;
        }

        /// <summary>
        /// geraXmlDefault does not write SerialPOS. With a default-generated file the element is
        /// absent, and this returns whatever the Venda_Rapida_PDV_Config constructor leaves in the
        /// field.
        /// </summary>
        public static string getSerialPos()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.SerialPOS;
        }

        /// <summary>
        /// TerminalPinpad follows the same pattern: it is read with toString from the file and is
        /// absent from the default file.
        /// </summary>
        public static string getTerminalPinpad()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.TerminalPinpad;
        }

        /// <summary>
        /// QrCodePinpad is stored as an integer in the file and read with toInt; the default file
        /// does not write it either.
        /// </summary>
        public static int getQrCodePinpad()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.QrCodePinpad;
        }
        /// <summary>
        /// Maps to AtivarMenuFiscal, which geraXmlDefault writes as false.
        /// </summary>
        public static bool getMenuFiscal()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            return obj.AtivarMenuFiscal;
        }

        /// <summary>
        /// Builds the full configuration in layers. File values come first, then the stored rows
        /// for the same screen overwrite matching fields. Next, operation codes are expanded into
        /// Operacao records, and last, four values fall back to Gourmet screen rows when the file
        /// did not supply them. Because rows are applied after the file, a field found in both
        /// sources ends up with the row's value; ValorParaSangriaCaixa and
        /// NaoExibirTelaAguardandoBalanca are examples.
        /// </summary>
        public static Venda_Rapida_PDV_Config get()
        {
            Venda_Rapida_PDV_Config obj = leXmlPDV_Config();
            // Rows are selected by obj.TELA in this call. Each row carries a Config key and its
            // value as text in Valor.
            List<Configuracao> listPDV = ConfiguracaoBLL.listByTela(obj.TELA);

            // An empty list leaves every field as the file read or the constructor set it.
            foreach (Configuracao conf in listPDV)
            {

                // Keys are compared with case-sensitive string.Equals in one if/else-if chain. The
                // first matching branch wins, and a row with an unknown key is ignored. Branches
                // using Boolean.Parse, Int32.Parse, decimal.Parse or Guid.Parse throw on malformed
                // text, which aborts the whole get(); branches using toBool, toInt, toDecimal or
                // toGuid depend on those helpers instead. save() writes booleans as True or False,
                // which Boolean.Parse reads back.
                if (conf.Config.Equals(obj.NameProdSemEstoque))
                    obj.ProdSemEstoque = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(obj.NameProdAlteraPreco))
                    obj.ProdAlteraPreco = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ClientePadrao)))
                    obj.ClientePadrao = Guid.Parse(conf.Valor);

                else if (conf.Config.Equals(obj.NameBalancaUtiliza))
                    obj.BalancaUtiliza = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(obj.NameBalancaDigitos))
                    obj.BalancaDigitos = Int32.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.BalancaEtiquetaTipoRetorno)))
                    obj.BalancaEtiquetaTipoRetorno = Int32.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExigeSenhaRemoverItem)))
                    obj.ExigeSenhaRemoverItem = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExigeSenhaRemoverItemExcetoUltimo)))
                    obj.ExigeSenhaRemoverItemExcetoUltimo = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExigeSenhaFecharTela)))
                    obj.ExigeSenhaFecharTela = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExigeSenhaFechar)))
                    obj.ExigeSenhaFechar = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.UsarSenhaBarras)))
                    obj.UsarSenhaBarras = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(obj.NameClienteAtraso))
                    obj.ClienteAtraso = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.PermiteCredito)))
                    obj.PermiteCredito = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.TrocoEmCredito)))
                    obj.TrocoEmCredito = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.PrintChaveAcesso)))
                    obj.PrintChaveAcesso = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.HabilitaLabelVendedor)))
                    obj.HabilitaLabelVendedor = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Nao_Solicita_Confirmacao_Fechar)))
                    obj.Nao_Solicita_Confirmacao_Fechar = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Qtde_Modo_Manual)))
                    obj.Qtde_Modo_Manual = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Utiliza_Controle_Abastecimento)))
                    obj.Utiliza_Controle_Abastecimento = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Solicita_Leitura_Comanda_Ao_Bipar)))
                    obj.Solicita_Leitura_Comanda_Ao_Bipar = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Solicita_Leitura_Sequencia)))
                    obj.Solicita_Leitura_Sequencia = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Time_Modo_Contingencia)))
                    obj.Time_Modo_Contingencia = Int32.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Solicitar_CPF_APartir_De)))
                    obj.Solicitar_CPF_APartir_De = decimal.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Solicitar_Senha_Vendedor)))
                    obj.Solicitar_Senha_Vendedor = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Leitura_Comanda_Vendedor_Na_Busca)))
                    obj.Leitura_Comanda_Vendedor_Na_Busca = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Solicita_Dados_Condutor_E_Veiculo)))
                    obj.Solicita_Dados_Condutor_E_Veiculo = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ManterVendedorDoMovimento)))
                    obj.ManterVendedorDoMovimento = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Recalcular_Produtos_Movimento)))
                    obj.Recalcular_Produtos_Movimento = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Exibir_Operacao)))
                    obj.Exibir_Operacao = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.GravarManual)))
                    obj.GravarManual = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ProdExibirPreco)))
                    obj.ProdExibirPreco = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.AlteraTabelaRecalcula)))
                    obj.AlteraTabelaRecalcula = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.VerificarContasVencidas)))
                    obj.VerificarContasVencidas = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.MostrarTabelaCusto)))
                    obj.MostrarTabelaCusto = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.Exibir_Estoque)))
                    obj.Exibir_Estoque = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirNumeroMesa)))
                    obj.ExibirNumeroMesa = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ImprimirDesefetivacao)))
                    obj.ImprimirDesefetivacao = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.VerificarLimiteCredito)))
                    obj.VerificarLimiteCredito = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.NaoVenderSemLimite)))
                    obj.NaoVenderSemLimite = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ValorParaSangriaCaixa)))
                    obj.ValorParaSangriaCaixa = Decimal.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.SolicitarObservacao)))
                    obj.SolicitarObservacao = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirAlertaSpc)))
                    obj.ExibirAlertaSpc = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.FiltrarVendedoresDaFilial)))
                    obj.FiltrarVendedoresDaFilial = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.TrocoMomento)))
                    obj.TrocoMomento = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirSequencia)))
                    obj.ExibirSequencia = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirQtdeItens)))
                    obj.ExibirQtdeItens = conf.Valor.toBool();

                else if (conf.Config.Equals("ExibirValorPromocional"))
                    obj.ExibirValorPromocional = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.EmiteNfceAoSolicitarCpf)))
                    obj.EmiteNfceAoSolicitarCpf = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.HabilitarAdicionais)))
                    obj.HabilitarAdicionais = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.SelecionaItemAuto)))
                    obj.SelecionaItemAuto = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.OperacaoTroca__Codigo)))
                    obj.OperacaoTroca__Codigo = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirObsCliente)))
                    obj.ExibirObsCliente = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.PriorizarLogoPartner)))
                    obj.PriorizarLogoPartner = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.OperacaoBaixaReserva__Codigo)))
                    obj.OperacaoBaixaReservaPDV__Codigo = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.OperacaoRetornoReserva__Codigo)))
                    obj.OperacaoRetornoReservaPDV__Codigo = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.PermiteZerarCaixa)))
                    obj.PermiteZerarCaixa = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.AtivarDelivery)))
                    obj.AtivarDelivery = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.HabilitaNfceDeliverySemCpf)))
                    obj.HabilitaNfceDeliverySemCpf = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.TipoCobrancaTaxaEntrega)))
                    obj.TipoCobrancaTaxaEntrega = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ValorTaxaEntrega)))
                    obj.ValorTaxaEntrega = conf.Valor.toDecimal();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.TipoGerarSenhaPedido)))
                    obj.TipoGerarSenhaPedido = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.VerificarEstoque)))
                    obj.VerificarEstoque = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.VerificarEstoqueAntesRecebimento)))
                    obj.VerificarEstoqueAntesRecebimento = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.MargemErroBalanca)))
                    obj.MargemErroBalanca = conf.Valor.toDecimal();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.QtdCopiasImpressaoCozinha)))
                    obj.QtdCopiasImpressaoCozinha = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ExibirCodigoProdutoNaLista)))
                    obj.ExibirCodigoProdutoNaLista = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.QtdViasEntradaRetiradaCaixa)))
                    obj.QtdViasEntradaRetiradaCaixa = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.QtdCopiasImpressaoNFCe)))
                    obj.QtdCopiasImpressaoNFCe = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.TipoBaixaEstoqueDelivery)))
                    obj.TipoBaixaEstoqueDelivery = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.VisualizarComandas)))
                    obj.VisualizarComandas = conf.Valor.toInt();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.NaoExibirTelaAguardandoBalanca)))
                    obj.NaoExibirTelaAguardandoBalanca = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.ModoKds)))
                    obj.ModoKds = conf.Valor.toBool();

                else if (conf.Config.Equals(Tool.GETNAME(x => obj.SomaCreditoClienteDeTodasFiliais)))
                    obj.SomaCreditoClienteDeTodasFiliais = conf.Valor.toBool();

                else if (conf.Config.Equals("TrocarVendedorAlteraMovProd"))
                    obj.TrocarVendedorAlteraMovProd = conf.Valor.toBool();

                else if (conf.Config.Equals("ModeloCatraca"))
                    obj.ModeloCatraca = conf.Valor.toInt();

                else if (conf.Config.Equals("CaminhoArquivoCatraca"))
                    obj.CaminhoArquivoCatraca = conf.Valor.toString();

                else if (conf.Config.Equals("AposImprimir"))
                    obj.AposImprimir = conf.Valor.toInt();

                else if (conf.Config.Equals("BloqueiaTerminalAtengiuSangria"))
                    obj.BloqueiaTerminalAtengiuSangria = conf.Valor.toBool();

                else if (conf.Config.Equals("VerificarPrestacoesEmAberto"))
                    obj.VerificarPrestacoesEmAberto = conf.Valor.toBool();

                else if (conf.Config.Equals("SolicitarTelefone"))
                    obj.SolicitarTelefone = conf.Valor.toBool();

                else if (conf.Config.Equals("LeituraPinpadAutomatica"))
                    obj.LeituraPinpadAutomatica = conf.Valor.toBool();

                else if (conf.Config.Equals("SolicitarCpfCnpj"))
                    obj.SolicitarCpfCnpj = conf.Valor.toBool();

                else if (conf.Config.Equals("NaoExibirLimiteCredito"))
                    obj.NaoExibirLimiteCredito = conf.Valor.toBool();

                else if (conf.Config.Equals("BuscarOrcamentoAbertoAoTrocarCliente"))
                    obj.BuscarOrcamentoAbertoAoTrocarCliente = conf.Valor.toInt();

                else if (conf.Config.Equals("CalcularFreteAutomatico"))
                    obj.CalcularFreteAutomatico = conf.Valor.toBool();

                else if (conf.Config.Equals("TipoFretePadrao"))
                    obj.TipoFretePadrao = conf.Valor.toInt();

                else if (conf.Config.Equals("MostrarEntregaProgramada"))
                    obj.MostrarEntregaProgramada = conf.Valor.toBool();

                else if (conf.Config.Equals("ClienteBloqueado"))
                    obj.ClienteBloqueado = Boolean.Parse(conf.Valor);

                else if (conf.Config.Equals("TabelaParaAtacado"))
                    obj.TabelaParaAtacado = conf.Valor.toGuid();

                else if (conf.Config.Equals("ValorMinimo"))
                    obj.ValorMinimo = conf.Valor.toDecimal();

                else if (conf.Config.Equals("QtdMinimo"))
                    obj.QtdMinimo = conf.Valor.toInt();

                else if (conf.Config.Equals("BloqueiaDeliveryParaConsumidor"))
                    obj.BloqueiaDeliveryParaConsumidor = conf.Valor.toBool();

                else if (conf.Config.Equals("ObrigatorioInformarClienteDevolucao"))
                    obj.ObrigatorioInformarClienteDevolucao = conf.Valor.toBool();

                else if (conf.Config.Equals("ImprimirBoletoComNfe"))
                    obj.ImprimirBoletoComNfe = conf.Valor.toBool();

                else if (conf.Config.Equals("AlterarNfceParaNfeCasoCnpj"))
                    obj.AlterarNfceParaNfeCasoCnpj = conf.Valor.toBool();
            }

            // OperacaoTroca starts as a stub holding only a code. A non-zero code replaces it with
            // the full record from OperacaoBLL.get, and a zero code leaves the stub untouched.
            if (obj.OperacaoTroca.Codigo.isNotZero())
                obj.OperacaoTroca = OperacaoBLL.get(obj.OperacaoTroca.Codigo);

            // Same expansion for OperacaoBaixaReservaPDV, driven by the code the row loop stored
            // in OperacaoBaixaReservaPDV__Codigo.
            if (obj.OperacaoBaixaReservaPDV__Codigo.isNotZero())
                obj.OperacaoBaixaReservaPDV = OperacaoBLL.get(obj.OperacaoBaixaReservaPDV__Codigo);

            // Same expansion for OperacaoRetornoReservaPDV. These lookups run after the loop
            // because the codes are known only once the rows have been applied.
            if (obj.OperacaoRetornoReservaPDV__Codigo.isNotZero())
                obj.OperacaoRetornoReservaPDV = OperacaoBLL.get(obj.OperacaoRetornoReservaPDV__Codigo);

            // This fallback runs only when no file read so far has raised the flag. The value
            // comes from the row for the logged-in branch under Gourmet_Config.TELA, which is a
            // different screen key from obj.TELA, so Login.get.Filial must be set before calling.
            if (!Carregado_AposEfetivar)
            {
                string valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => obj.AposEfetivar), Gourmet_Config.TELA);

                Int32 valorInt;
                // The row text is kept only if it parses as an integer and is a declared member of
                // Saida_Config.APOS_EFETIVAR. Text such as "abc", a missing row, or an integer
                // outside the enum leaves the existing value in place.
                if (Int32.TryParse(valor, out valorInt) && Enum.IsDefined(typeof(Saida_Config.APOS_EFETIVAR), valorInt))
                    obj.AposEfetivar = valorInt;
            }

            // Same fallback for OperacaoPadrao. The default file lacks this element, so after
            // defaults are generated this branch runs unless an earlier read raised the flag.
            if (!Carregado_OperacaoPadrao)
            {
                string valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => obj.OperacaoPadrao), Gourmet_Config.TELA);

                Int32 valorInt;
                // Only the Codigo of the existing OperacaoPadrao object is set. Unlike
                // OperacaoTroca, it is not expanded through OperacaoBLL here, and non-numeric text
                // leaves it unchanged.
                if (Int32.TryParse(valor, out valorInt))
                    obj.OperacaoPadrao.Codigo = valorInt;
            }

            // bool.TryParse accepts True or False in any letter case. It returns false for
            // anything else, including the null of a missing row, and the field is then left as
            // the file or constructor set it.
            if (!Carregado_NaoImprimirNFCeAuto)
            {
                string valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => obj.NaoImprimirNFCeAuto), Gourmet_Config.TELA);

                bool valorbool;
                if (bool.TryParse(valor, out valorbool))
                    obj.NaoImprimirNFCeAuto = valorbool;
            }

            // This fallback differs from the other three: it assigns the toDecimal result
            // directly, so missing or odd text yields whatever that helper returns. It also
            // overwrites the value the row loop took from obj.TELA. When the flag is true, any row
            // value from the loop stands over the file value.
            if (!carregadoSolicitarCPFApartirDe)
            {
                string valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => obj.Solicitar_CPF_APartir_De), Gourmet_Config.TELA);
                obj.Solicitar_CPF_APartir_De = valor.toDecimal();
            }
            // A new object is built on each call from fresh reads of the file and the rows;
            // reloadPdvConfigs stores one such object in Login.get.PDV.
            return obj;
        }

        /// <summary>
        /// Persists a configuration in three steps. First, one ConfiguracaoBLL.save call per
        /// setting, each row tagged with the current branch code and obj.TELA and holding the
        /// value's ToString() text. Then the file-only settings through geraXmlPDV_Config, then a
        /// reload. The reload must come last so Login.get.PDV is rebuilt from what was just stored.
        /// Some fields that get() reads from rows (ValorParaSangriaCaixa, TabelaParaAtacado,
        /// ValorMinimo, QtdMinimo) are written by this method only to the file.
        /// </summary>
        public static void save(Venda_Rapida_PDV_Config obj)
        {
            // Every call dereferences Login.get.Filial.Codigo, so a branch must be set on the
            // login before saving. Each key here must be produced by the same expression that
            // get() compares against, or the value is not picked up on load.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = obj.NameProdSemEstoque, Valor = obj.ProdSemEstoque.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = obj.NameProdAlteraPreco, Valor = obj.ProdAlteraPreco.ToString() }, true);
            // ClientePadrao is written with Guid.ToString(), which gives the hyphenated text form
            // that Guid.Parse in get() reads back.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ClientePadrao), Valor = obj.ClientePadrao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = obj.NameBalancaUtiliza, Valor = obj.BalancaUtiliza.ToString() }, true);
            // BalancaDigitos is stored as plain integer text and read back with Int32.Parse, so
            // the two sides match for any int value.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = obj.NameBalancaDigitos, Valor = obj.BalancaDigitos.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.BalancaEtiquetaTipoRetorno), Valor = obj.BalancaEtiquetaTipoRetorno.ToString() }, true);
            // The order of these writes differs from the order of the get() chain. That is
            // harmless, because each row is found by its own key.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExigeSenhaFecharTela), Valor = obj.ExigeSenhaFecharTela.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExigeSenhaFechar), Valor = obj.ExigeSenhaFechar.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExigeSenhaRemoverItem), Valor = obj.ExigeSenhaRemoverItem.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExigeSenhaRemoverItemExcetoUltimo), Valor = obj.ExigeSenhaRemoverItemExcetoUltimo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.UsarSenhaBarras), Valor = obj.UsarSenhaBarras.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = obj.NameClienteAtraso, Valor = obj.ClienteAtraso.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.PermiteCredito), Valor = obj.PermiteCredito.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.TrocoEmCredito), Valor = obj.TrocoEmCredito.ToString() }, true);
            // Time_Modo_Contingencia round-trips through int.ToString and Int32.Parse.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Time_Modo_Contingencia), Valor = obj.Time_Modo_Contingencia.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.HabilitaLabelVendedor), Valor = obj.HabilitaLabelVendedor.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Nao_Solicita_Confirmacao_Fechar), Valor = obj.Nao_Solicita_Confirmacao_Fechar.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Qtde_Modo_Manual), Valor = obj.Qtde_Modo_Manual.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Utiliza_Controle_Abastecimento), Valor = obj.Utiliza_Controle_Abastecimento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Solicita_Leitura_Comanda_Ao_Bipar), Valor = obj.Solicita_Leitura_Comanda_Ao_Bipar.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Solicita_Leitura_Sequencia), Valor = obj.Solicita_Leitura_Sequencia.ToString() }, true);
            // The decimal is written with ToString in the current culture, and decimal.Parse in
            // get() also uses the current culture, so the round trip holds while both run under
            // the same culture. For example, 150.5 under a comma-decimal culture is stored as
            // "150,5".
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Solicitar_CPF_APartir_De), Valor = obj.Solicitar_CPF_APartir_De.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Solicitar_Senha_Vendedor), Valor = obj.Solicitar_Senha_Vendedor.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Leitura_Comanda_Vendedor_Na_Busca), Valor = obj.Leitura_Comanda_Vendedor_Na_Busca.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Solicita_Dados_Condutor_E_Veiculo), Valor = obj.Solicita_Dados_Condutor_E_Veiculo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ManterVendedorDoMovimento), Valor = obj.ManterVendedorDoMovimento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Recalcular_Produtos_Movimento), Valor = obj.Recalcular_Produtos_Movimento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Exibir_Operacao), Valor = obj.Exibir_Operacao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.GravarManual), Valor = obj.GravarManual.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ProdExibirPreco), Valor = obj.ProdExibirPreco.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.AlteraTabelaRecalcula), Valor = obj.AlteraTabelaRecalcula.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.MostrarTabelaCusto), Valor = obj.MostrarTabelaCusto.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.VerificarContasVencidas), Valor = obj.VerificarContasVencidas.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.Exibir_Estoque), Valor = obj.Exibir_Estoque.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirNumeroMesa), Valor = obj.ExibirNumeroMesa.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ImprimirDesefetivacao), Valor = obj.ImprimirDesefetivacao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.VerificarLimiteCredito), Valor = obj.VerificarLimiteCredito.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.NaoVenderSemLimite), Valor = obj.NaoVenderSemLimite.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.SolicitarObservacao), Valor = obj.SolicitarObservacao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirAlertaSpc), Valor = obj.ExibirAlertaSpc.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.FiltrarVendedoresDaFilial), Valor = obj.FiltrarVendedoresDaFilial.ToString() }, true);
            // TrocoMomento is stored as an integer and read back with toInt rather than
            // Int32.Parse.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.TrocoMomento), Valor = obj.TrocoMomento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirSequencia), Valor = obj.ExibirSequencia.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirQtdeItens), Valor = obj.ExibirQtdeItens.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirValorPromocional), Valor = obj.ExibirValorPromocional.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.EmiteNfceAoSolicitarCpf), Valor = obj.EmiteNfceAoSolicitarCpf.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.HabilitarAdicionais), Valor = obj.HabilitarAdicionais.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.SelecionaItemAuto), Valor = obj.SelecionaItemAuto.ToString() }, true);
            // The operation is stored by code only. get() reads the code back with toInt before
            // its OperacaoBLL lookups.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.OperacaoTroca__Codigo), Valor = obj.OperacaoTroca__Codigo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirObsCliente), Valor = obj.ExibirObsCliente.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.PriorizarLogoPartner), Valor = obj.PriorizarLogoPartner.ToString() }, true);
            // The key comes from the OperacaoBaixaReserva__Codigo expression, while the value
            // comes from OperacaoBaixaReservaPDV__Codigo. get() reads the same key into
            // OperacaoBaixaReservaPDV__Codigo, so the pair lines up only while both sides keep
            // these two expressions together; the next line follows the same pairing for the
            // return operation.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.OperacaoBaixaReserva__Codigo), Valor = obj.OperacaoBaixaReservaPDV__Codigo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.OperacaoRetornoReserva__Codigo), Valor = obj.OperacaoRetornoReservaPDV__Codigo.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.PermiteZerarCaixa), Valor = obj.PermiteZerarCaixa.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.AtivarDelivery), Valor = obj.AtivarDelivery.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.HabilitaNfceDeliverySemCpf), Valor = obj.HabilitaNfceDeliverySemCpf.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.TipoCobrancaTaxaEntrega), Valor = obj.TipoCobrancaTaxaEntrega.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ValorTaxaEntrega), Valor = obj.ValorTaxaEntrega.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.TipoGerarSenhaPedido), Valor = obj.TipoGerarSenhaPedido.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.VerificarEstoque), Valor = obj.VerificarEstoque.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.VerificarEstoqueAntesRecebimento), Valor = obj.VerificarEstoqueAntesRecebimento.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.MargemErroBalanca), Valor = obj.MargemErroBalanca.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(i => obj.QtdCopiasImpressaoCozinha), Valor = obj.QtdCopiasImpressaoCozinha.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ExibirCodigoProdutoNaLista), Valor = obj.ExibirCodigoProdutoNaLista.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(i => obj.QtdViasEntradaRetiradaCaixa), Valor = obj.QtdViasEntradaRetiradaCaixa.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(i => obj.QtdCopiasImpressaoNFCe), Valor = obj.QtdCopiasImpressaoNFCe.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.TipoBaixaEstoqueDelivery), Valor = obj.TipoBaixaEstoqueDelivery.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.VisualizarComandas), Valor = obj.VisualizarComandas.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.ModoKds), Valor = obj.ModoKds.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = Tool.GETNAME(x => obj.SomaCreditoClienteDeTodasFiliais), Valor = obj.SomaCreditoClienteDeTodasFiliais.ToString() }, true);
            // From here on the keys are string literals. get() compares against the same literals,
            // so renaming one side alone drops that setting on the next load.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "TrocarVendedorAlteraMovProd", Valor = obj.TrocarVendedorAlteraMovProd.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "ModeloCatraca", Valor = obj.ModeloCatraca.ToString() }, true);
            // CaminhoArquivoCatraca is a plain string, stored as is and read back with toString.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "CaminhoArquivoCatraca", Valor = obj.CaminhoArquivoCatraca.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "AposImprimir", Valor = obj.AposImprimir.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "BloqueiaTerminalAtengiuSangria", Valor = obj.BloqueiaTerminalAtengiuSangria.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "VerificarPrestacoesEmAberto", Valor = obj.VerificarPrestacoesEmAberto.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "SolicitarTelefone", Valor = obj.SolicitarTelefone.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "LeituraPinpadAutomatica", Valor = obj.LeituraPinpadAutomatica.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "SolicitarCpfCnpj", Valor = obj.SolicitarCpfCnpj.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "NaoExibirLimiteCredito", Valor = obj.NaoExibirLimiteCredito.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "BuscarOrcamentoAbertoAoTrocarCliente", Valor = obj.BuscarOrcamentoAbertoAoTrocarCliente.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "CalcularFreteAutomatico", Valor = obj.CalcularFreteAutomatico.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "TipoFretePadrao", Valor = obj.TipoFretePadrao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "MostrarEntregaProgramada", Valor = obj.MostrarEntregaProgramada.ToString() }, true);
            // ClienteBloqueado is read back with Boolean.Parse, so its stored text must stay True
            // or False.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "ClienteBloqueado", Valor = obj.ClienteBloqueado.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "BloqueiaDeliveryParaConsumidor", Valor = obj.BloqueiaDeliveryParaConsumidor.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "ObrigatorioInformarClienteDevolucao", Valor = obj.ObrigatorioInformarClienteDevolucao.ToString() }, true);
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "ImprimirBoletoComNfe", Valor = obj.ImprimirBoletoComNfe.ToString() }, true);
            // This is the last row write. If any save call above throws, the file rewrite and the
            // reload below do not run, and rows already written keep their new values.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = obj.TELA, Config = "AlterarNfceParaNfeCasoCnpj", Valor = obj.AlterarNfceParaNfeCasoCnpj.ToString() }, true);

            // Rewrites the local file from obj, including the values kept only there, such as the
            // F-key assignments, print areas and sectors.
            geraXmlPDV_Config(obj);
            // Rebuilds Login.get.PDV by running get() again. That re-reads the file just written
            // and the rows just saved, and refreshes the expanded Operacao records.
            reloadPdvConfigs();
        }

        /// <summary>
        /// Assigns a new object instead of updating the old one, so code holding a reference to the
        /// previous Login.get.PDV keeps seeing the previous values.
        /// </summary>
        private static void reloadPdvConfigs()
        {
            Login.get.PDV = Venda_Rapida_PDV_ConfigBLL.get();
        }

        /// <summary>
        /// Reads Qtde_Modo_Manual straight from the row for the current branch, bypassing the file
        /// and get(); new config instances supply only the key and TELA. A missing row (null)
        /// becomes "false" and returns false, while any text other than True or False makes
        /// Boolean.Parse throw.
        /// </summary>
        public static bool getQdeModoManual()
        {
            string valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => new Venda_Rapida_PDV_Config().Qtde_Modo_Manual), new Venda_Rapida_PDV_Config().TELA) ?? "false";
            return Boolean.Parse(valor);
        }

        /// <summary>
        /// Same direct row read for SomaCreditoClienteDeTodasFiliais, with the same "false" default
        /// for a missing row, but converted with the toBool extension instead of Boolean.Parse.
        /// </summary>
        public static bool getSomaCreditoClienteDeTodasFiliais()
        {
            return (ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => new Venda_Rapida_PDV_Config().SomaCreditoClienteDeTodasFiliais), new Venda_Rapida_PDV_Config().TELA) ?? "false").toBool();
        }

        /// <summary>
        /// Returns the last order password handed out for the current branch, or 0 when no row
        /// exists yet. The key comes from the LastSenhaPedido expression on Gourmet_Config, and the
        /// screen is the PDV TELA.
        /// </summary>
        public static int getLastSenhaPedido()
        {
            String valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => new Gourmet_Config().LastSenhaPedido), new Venda_Rapida_PDV_Config().TELA);
            return valor == null ? 0 : valor.toInt();
        }

        /// <summary>
        /// Returns the day of the last counter reset with the time cut off by .Date. When no row
        /// exists, Tool.getDefaultDateTime() is used and truncated the same way.
        /// </summary>
        public static DateTime getDateLastSenhaPedido()
        {
            String valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME(x => new Gourmet_Config().DateLastSenhaPedido), new Venda_Rapida_PDV_Config().TELA);
            return (valor == null ? Tool.getDefaultDateTime() : valor.toDateTime()).Date;
        }

        /// <summary>
        /// Hands out the next order password for the current branch, restarting from 1 each day.
        /// When the stored date is not today's local date, the date row is rewritten and the
        /// counter restarts from 0 before the increment. Example: 41 stored yesterday gives 1, and
        /// a second call the same day reads 1 and returns 2. A stored 41 with today's date returns
        /// 42.
        /// </summary>
        public static int generateNewSenhaPedido()
        {
            int senha = getLastSenhaPedido();
            DateTime data = getDateLastSenhaPedido();
            // DateTime.Now is local time, so the reset happens at local midnight on the machine
            // running this code.
            if (!data.Date.Equals(DateTime.Now.Date))
            {
                data = DateTime.Now.Date;
                senha = 0;
                // Today's date is saved here so the next call sees it and keeps counting instead
                // of resetting again.
                saveDateLastSenha(data);
            }

            senha++;
            // The incremented value is written back before it is returned, so the next call
            // continues from it.
            saveLastSenha(senha);

            return senha;
        }

        private static void saveLastSenha(int senha)
        {
            // Writes the counter under the key from the Venda_Rapida_PDV_Config.LastSenhaPedido
            // expression, with the PDV TELA and the current branch.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = new Venda_Rapida_PDV_Config().TELA, Config = Tool.GETNAME(i => new Venda_Rapida_PDV_Config().LastSenhaPedido), Valor = senha.ToString() }, true);
        }

        private static void saveDateLastSenha(DateTime data)
        {
            // The date is stored with DateTime.ToString() in the current culture, and
            // getDateLastSenhaPedido converts it back with toDateTime. Only the day matters, and
            // the midnight time in the text is dropped again by .Date on reading.
            ConfiguracaoBLL.save(new Configuracao() { Filial = Login.get.Filial.Codigo, Tela = new Venda_Rapida_PDV_Config().TELA, Config = Tool.GETNAME(i => new Venda_Rapida_PDV_Config().DateLastSenhaPedido), Valor = data.ToString() }, true);
        }


        /// <summary>
        /// Path of the settings file: the application base directory joined with PDV_Configs.txt
        /// and normalized by Path.GetFullPath. Despite the .txt extension, the content is XML
        /// written by geraXmlPDV_Config or geraXmlDefault. The value is computed once, when the
        /// class is first initialized.
        /// </summary>
        private static string pathPDV_Config = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\PDV_Configs.txt");

        /// <summary>
        /// Replaces the whole settings file with values from conf. It writes a root element named
        /// by conf.TELA that holds one child per file-kept setting, one Areas element per print
        /// area, and a Setores list. Element names must match what leXmlPDV_Config looks up; a
        /// mismatched element is skipped on the next read, because each lookup checks for null
        /// first.
        /// </summary>
        public static void geraXmlPDV_Config(Venda_Rapida_PDV_Config conf)
        {
            XmlTextWriter xmlPDV_Config = null;
            try
            {
                // File.Create returns an open stream, so it is closed at once to release the
                // handle before XmlTextWriter opens the same path.
                if (!File.Exists(pathPDV_Config))
                    File.Create(pathPDV_Config).Close();

                // A null encoding makes XmlTextWriter write UTF-8, and opening the path replaces
                // any earlier content.
                xmlPDV_Config = new XmlTextWriter(pathPDV_Config, null);
                xmlPDV_Config.WriteStartDocument(); // <xml>
                // Indentation is turned on before any element is written, so the whole tree comes
                // out indented.
                xmlPDV_Config.Formatting = Formatting.Indented;
                // The XML comment is only for people reading the file; the GetElementsByTagName
                // lookups in leXmlPDV_Config never match comment nodes.
                xmlPDV_Config.WriteComment("Arquivo utilizado para configurações padrão de abertura do PDV"); //<!-- comentario -->

                //--------------------------------------------------------------------//
                //Escrevendo tabela no xml
                xmlPDV_Config.WriteStartElement(conf.TELA);
                // Each setting becomes a simple element whose text is the value's ToString().
                // Booleans come out as True or False, which Boolean.Parse on the read side
                // accepts.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FilialPadrao), conf.FilialPadrao.ToString()); // <FilialPadrao>2</FilialPadrao>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.HabilitarTotemInicial), conf.HabilitarTotemInicial.ToString()); // <HabilitarTotemInicial>False</HabilitarTotemInicial>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.TempoOciosidadeTotem), conf.TempoOciosidadeTotem.ToString()); // <TempoOciosidadeTotem>10</TempoOciosidadeTotem>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.HabilitarDetalhesProdutosInicial), conf.HabilitarDetalhesProdutosInicial.ToString()); // <HabilitarDetalhesProdutosInicial>False</HabilitarDetalhesProdutosInicial>
                // AposEfetivar is written as its integer. When this element exists, the next file
                // read raises Carregado_AposEfetivar, and get() skips the Gourmet row fallback.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.AposEfetivar), conf.AposEfetivar.ToString());
                // Written under a literal name, while leXmlPDV_Config looks it up through the key
                // expression for OperacaoPadrao. Only the code is stored, and it is read back into
                // OperacaoPadrao.Codigo.
                xmlPDV_Config.WriteElementString("OperacaoPadrao", conf.OperacaoPadrao.Codigo.ToString());
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Forcar_Renderizacao_Por_Software), conf.Forcar_Renderizacao_Por_Software.ToString()); // <Forcar_Renderizacao_Por_Software>False</Forcar_Renderizacao_Por_Software>
                // The decimal text follows the current culture, and leXmlPDV_Config reads it with
                // decimal.Parse under the current culture. A file moved between machines with
                // different separators can therefore misread: "1,5" written under a comma-decimal
                // culture parses as 15 under a period-decimal one.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.ValorParaSangriaCaixa), conf.ValorParaSangriaCaixa.ToString());
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Multiplas_Intancias), conf.Multiplas_Intancias.ToString());
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.SolicVendLimparTela), conf.SolicVendLimparTela.ToString()); // <SolicVendLimparTela>False</SolicVendLimparTela>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Exibir_Tabela_Preco), conf.Exibir_Tabela_Preco.ToString()); // <Exibir_Tabela_Preco>False</Exibir_Tabela_Preco>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Modo_AberturaPDV), conf.Modo_AberturaPDV.ToString()); // <Modo_AberturaPDV>1</Modo_AberturaPDV>
                // TabelaPadrao is written as a Guid in its standard hyphenated text and read back
                // with toGuid.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.TabelaPadrao), conf.TabelaPadrao.ToString()); // <TabelaPadrao>00000000-0000-0000-0000-000000000000</TabelaPadrao>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.CaixaPadrao), conf.CaixaPadrao.ToString()); // <CaixaPadrao>0</CaixaPadrao>
                // These two use literal element names, matched by the same literal lookups in
                // leXmlPDV_Config.
                xmlPDV_Config.WriteElementString("HabilitarClienteComissionado1", conf.HabilitarClienteComissionado1.ToString()); // <HabilitarClienteComissionado1>False</HabilitarClienteComissionado1>
                xmlPDV_Config.WriteElementString("HabilitarClienteComissionado2", conf.HabilitarClienteComissionado2.ToString()); // <HabilitarClienteComissionado2>False</HabilitarClienteComissionado2>

                #region Areas Impressao
                // Writes one Areas element per configured print area, each holding the area id,
                // printer name and area name. leXmlPDV_Config collects every Areas element in the
                // document.
                foreach (AreaImpressaoSaidaConfig area in conf.AreasImpressao)
                {
                    xmlPDV_Config.WriteStartElement("Areas");
                    // nArea is the 1-based position found by IndexOf, so three distinct areas get
                    // 1, 2 and 3. IndexOf returns the first equal entry, so equal entries would
                    // share a number. The reader never uses this attribute.
                    xmlPDV_Config.WriteAttributeString("nArea", (conf.AreasImpressao.IndexOf(area) + 1).ToString());
                    xmlPDV_Config.WriteElementString("AreaImpressao__Ide", area.AreaImpressao__Ide.ToString());
                    xmlPDV_Config.WriteElementString("PrinterName", area.PrinterName.ToString());
                    xmlPDV_Config.WriteElementString("AreaImpressao__Nome", area.AreaImpressao__Nome.ToString());
                    xmlPDV_Config.WriteEndElement();
                }
                #endregion

                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.ImprimeItemAuto), conf.ImprimeItemAuto.ToString());
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.ImprimeCancelAuto), conf.ImprimeCancelAuto.ToString()); // <ImprimeCancelAuto>False</ImprimeCancelAuto>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.ImprimeConferenciaAuto), conf.ImprimeConferenciaAuto.ToString()); // <ImprimeConferenciaAuto>False</ImprimeConferenciaAuto>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.NaoImprimirNFCeAuto), conf.NaoImprimirNFCeAuto.ToString()); // <NaoImprimirNFCeAuto>False</NaoImprimirNFCeAuto>
                // getCodigoOrFormaPagamentoIde supplies as text either a payment-form id or a
                // built-in button code. leXmlPDV_Config tells the two apart by trying a Guid first
                // and then a non-zero integer.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF4__CodigoOrIde), conf.FuncaoF4.getCodigoOrFormaPagamentoIde); // <FuncaoF4>1</FuncaoF4>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF6__CodigoOrIde), conf.FuncaoF6.getCodigoOrFormaPagamentoIde); // <FuncaoF6>2</FuncaoF6>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF7__CodigoOrIde), conf.FuncaoF7.getCodigoOrFormaPagamentoIde); // <FuncaoF7>3</FuncaoF7>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF8__CodigoOrIde), conf.FuncaoF8.getCodigoOrFormaPagamentoIde); // <FuncaoF8>5</FuncaoF8>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF9__CodigoOrIde), conf.FuncaoF9.getCodigoOrFormaPagamentoIde); // <FuncaoF9>9</FuncaoF9>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF10__CodigoOrIde), conf.FuncaoF10.getCodigoOrFormaPagamentoIde); // <FuncaoF10>10</FuncaoF10>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF11__CodigoOrIde), conf.FuncaoF11.getCodigoOrFormaPagamentoIde); // <FuncaoF11>11</FuncaoF11>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.FuncaoF12__CodigoOrIde), conf.FuncaoF12.getCodigoOrFormaPagamentoIde); // <FuncaoF12>12</FuncaoF12>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.ModeloLeitorDigital), conf.ModeloLeitorDigital.ToString()); // <ModeloLeitorDigital>0</ModeloLeitorDigital>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.TrabalharComMultiNf), conf.TrabalharComMultiNf.ToString()); // <TrabalharComMultiNf>False</TrabalharComMultiNf>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.IntervaloConsultaMultiNf), conf.IntervaloConsultaMultiNf.ToString()); // <IntervaloConsultaMultiNf>3</IntervaloConsultaMultiNf>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.TimeoutRetornoMultiNf), conf.TimeoutRetornoMultiNf.ToString()); // <TimeoutRetornoMultiNf>60</TimeoutRetornoMultiNf>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.NaoCobrarComissaoEmPedidos), conf.NaoCobrarComissaoEmPedidos.ToString()); // <NaoCobrarComissaoEmPedidos>False</NaoCobrarComissaoEmPedidos>
                // The CPF threshold is a decimal in current-culture text, and its presence in the
                // file raises carregadoSolicitarCPFApartirDe on the next read.
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Solicitar_CPF_APartir_De), conf.Solicitar_CPF_APartir_De.ToString()); // <Solicitar_CPF_APartir_De>99999999.99</Solicitar_CPF_APartir_De>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.VisualizarComandas), conf.VisualizarComandas.ToString()); // <VisualizarComandas>0</VisualizarComandas>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.NaoExibirTelaAguardandoBalanca), conf.NaoExibirTelaAguardandoBalanca.ToString());
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.MostrarPrecoUnitComDesconto), conf.MostrarPrecoUnitComDesconto.ToString()); // <MostrarPrecoUnitComDesconto>False</MostrarPrecoUnitComDesconto>
                xmlPDV_Config.WriteElementString(Tool.GETNAME(i => conf.Solicita_Leitura_Comanda), conf.Solicita_Leitura_Comanda.ToString()); // <Solicita_Leitura_Comanda>False</Solicita_Leitura_Comanda>
                // POS and pinpad settings are written under literal names and read back with the
                // same literals.
                xmlPDV_Config.WriteElementString("SerialPOS", conf.SerialPOS.ToString()); // <SerialPOS></SerialPOS>
                xmlPDV_Config.WriteElementString("TerminalPinpad", conf.TerminalPinpad.ToString()); // <TerminalPinpad></TerminalPinpad>
                xmlPDV_Config.WriteElementString("QrCodePinpad", conf.QrCodePinpad.ToString()); // <QrCodePinpad>0</QrCodePinpad>
                xmlPDV_Config.WriteElementString("ImpressaoComprovanteTef", conf.ImpressaoComprovanteTef.ToString()); //<ImpressaoComprovanteTef> </ImpressaoComprovanteTef >
                xmlPDV_Config.WriteElementString("IgnorarExigeSenhaParaMesaComanda", conf.IgnorarExigeSenhaParaMesaComanda.ToString()); //<IgnorarExigeSenhaParaMesaComanda> </IgnorarExigeSenhaParaMesaComanda >
                // TabelaParaAtacado, ValorMinimo and QtdMinimo are written here and are also read
                // from rows in get(), where a row with the same key overrides the file value.
                xmlPDV_Config.WriteElementString("TabelaParaAtacado", conf.TabelaParaAtacado.ToString()); //<TabelaParaAtacado />
                xmlPDV_Config.WriteElementString("ValorMinimo", conf.ValorMinimo.ToString()); //<ValorMinimo />
                xmlPDV_Config.WriteElementString("QtdMinimo", conf.QtdMinimo.ToString()); //<QtdMinimo />
                // ModoPdv holds the integer of a ModoPdvEnumerator value; geraXmlDefault writes
                // PDV_SIMPLIFICADO.
                xmlPDV_Config.WriteElementString("ModoPdv", conf.ModoPdv.ToString()); //<ModoPdv />
                xmlPDV_Config.WriteElementString("AtivarMenuFiscal", conf.AtivarMenuFiscal.ToString());
                // TicketSorteio__Ide is written as Guid text. geraXmlDefault does not write it, so
                // it appears only after a save.
                xmlPDV_Config.WriteElementString("TicketSorteio__Ide", conf.TicketSorteio__Ide.ToString());
                xmlPDV_Config.WriteElementString("PerguntarSeDesejaImprimirTicketCozinha", conf.PerguntarSeDesejaImprimirTicketCozinha.ToString());
                
                // Sectors are written as a Setores element with one Setor child per Guid. An empty
                // list still writes an empty Setores element, and the reader then finds no Setor
                // and falls back to looking for a SetorPadrao element.
                xmlPDV_Config.WriteStartElement("Setores");
                foreach (var item in conf.Setores)
                    xmlPDV_Config.WriteElementString("Setor", item.ToString());
                xmlPDV_Config.WriteEndElement();

                // Closes the root element opened with conf.TELA. It comes after the Setores end
                // tag so the list stays inside the root.
                xmlPDV_Config.WriteEndElement();

                // Closing flushes the buffered XML and releases the file; the finally block below
                // handles the exception paths.
                xmlPDV_Config.Close();
            }
            catch (Exception ex)
            { throw ex; }
            finally
            {
                // The writer is closed here when an exception stops the write before the explicit
                // Close above runs.
                if (xmlPDV_Config != null)
                    xmlPDV_Config.Close();
            }
        }

        /// <summary>
        /// Loads the settings file into a new Venda_Rapida_PDV_Config. If loading fails, the file
        /// is recreated with defaults and the unfilled new object is returned, so constructor
        /// defaults apply on that call and the file defaults only from the next one. Otherwise each
        /// known element is copied in when present; absent elements keep their constructor values,
        /// except the F-keys, which get fixed fallbacks. Along the way it raises the static flags
        /// that get() checks.
        /// </summary>
        public static Venda_Rapida_PDV_Config leXmlPDV_Config()
        {
            Venda_Rapida_PDV_Config gou = new Venda_Rapida_PDV_Config();

            try
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    // XmlDocument.Load throws for a missing file, an empty file or XML that is not
                    // well-formed. The bare catch below treats all of these the same way.
                    doc.Load(pathPDV_Config);
                }
                catch 
                {
                    // File.Create makes sure the file exists and is closed at once; geraXmlDefault
                    // then overwrites it with the default content.
                    File.Create(pathPDV_Config).Close();
                    geraXmlDefault();
                    // Returns without reading the new file and without raising any flag, so on
                    // this call get() applies every fallback whose flag was not raised by an
                    // earlier read.
                    return gou;
                }                

                // Every lookup below goes through gouConfigs[0], the first element named after
                // TELA. If the file has no such element, the indexer gives null, and the first
                // GetElementsByTagName call throws NullReferenceException, which the outer catch
                // rethrows.
                XmlNodeList gouConfigs = doc.GetElementsByTagName(gou.TELA);
                // XmlNodeList returns null for an index past its end, which is how each "[0] !=
                // null" test detects an absent element. The search covers all descendants of the
                // root, not only its direct children. FilialPadrao uses Int32.Parse, so
                // non-numeric text throws out of the whole read.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FilialPadrao))[0] != null)
                    gou.FilialPadrao = Int32.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FilialPadrao))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.HabilitarTotemInicial))[0] != null)
                    gou.HabilitarTotemInicial = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.HabilitarTotemInicial))[0].InnerText);

                // NaoExibirTelaAguardandoBalanca uses toBool instead of Boolean.Parse, and get()
                // may still replace it with a row value for the same key.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoExibirTelaAguardandoBalanca))[0] != null)
                    gou.NaoExibirTelaAguardandoBalanca = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoExibirTelaAguardandoBalanca))[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.HabilitarDetalhesProdutosInicial))[0] != null)
                    gou.HabilitarDetalhesProdutosInicial = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.HabilitarDetalhesProdutosInicial))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TempoOciosidadeTotem))[0] != null)
                    gou.TempoOciosidadeTotem = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TempoOciosidadeTotem))[0].InnerText.toInt();

                // The flag is raised before the parse. It therefore stays true even if Int32.Parse
                // then throws on bad text and the read fails.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.AposEfetivar))[0] != null)
                {
                    Carregado_AposEfetivar = true;
                    gou.AposEfetivar = Int32.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.AposEfetivar))[0].InnerText);
                }

                // Same pattern for OperacaoPadrao: the element's presence raises
                // Carregado_OperacaoPadrao and fills only Codigo, and get() then skips its row
                // fallback.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.OperacaoPadrao))[0] != null)
                {
                    Carregado_OperacaoPadrao = true;
                    gou.OperacaoPadrao.Codigo = Int32.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.OperacaoPadrao))[0].InnerText);
                }

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Forcar_Renderizacao_Por_Software))[0] != null)
                    gou.Forcar_Renderizacao_Por_Software = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Forcar_Renderizacao_Por_Software))[0].InnerText);

                // ValorParaSangriaCaixa uses decimal.Parse under the current culture, matching the
                // culture-dependent text that geraXmlPDV_Config writes. get() later lets a row
                // with the same key replace it.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ValorParaSangriaCaixa))[0] != null)
                    gou.ValorParaSangriaCaixa = decimal.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ValorParaSangriaCaixa))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Multiplas_Intancias))[0] != null)
                    gou.Multiplas_Intancias = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Multiplas_Intancias))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.CaixaPadrao))[0] != null)
                    gou.CaixaPadrao = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.CaixaPadrao))[0].InnerText.toInt();

                // Print areas are searched across the whole document rather than only under the
                // root, and the nArea attribute is ignored, so areas load in document order.
                XmlNodeList areas = doc.GetElementsByTagName("Areas");
                foreach (XmlElement areaImpressao in areas)
                {
                    // A new AreaImpressaoSaidaConfig is created for each Areas element, and each
                    // of its three children is optional.
                    AreaImpressaoSaidaConfig areaImpSaidaCfg = new AreaImpressaoSaidaConfig();

                    if (areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.AreaImpressao__Ide))[0] != null)
                        areaImpSaidaCfg.AreaImpressao__Ide = areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.AreaImpressao__Ide))[0].InnerText.toGuid();

                    if (areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.PrinterName))[0] != null)
                        areaImpSaidaCfg.PrinterName = areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.PrinterName))[0].InnerText;

                    if (areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.AreaImpressao__Nome))[0] != null)
                        areaImpSaidaCfg.AreaImpressao__Nome = areaImpressao.GetElementsByTagName(Tool.GETNAME(i => areaImpSaidaCfg.AreaImpressao__Nome))[0].InnerText;

                    // Only areas whose id passes isNotEmpty are added; others are skipped without
                    // an error.
                    if (areaImpSaidaCfg.AreaImpressao__Ide.isNotEmpty())
                        gou.AreasImpressao.Add(areaImpSaidaCfg);
                }

                #region 15-02-13 - novas areas de impressão

                // Every Setor element in the document is converted with toGuid and added, in
                // document order.
                XmlNodeList setoresTags = doc.GetElementsByTagName("Setor");
                foreach(XmlElement setorTag in setoresTags)
                {
                    gou.Setores.Add(setorTag.InnerText.toGuid());
                }

                // When no Setor element was found, a single SetorPadrao element under the root
                // supplies one sector. It is parsed with Guid.Parse, which throws on malformed
                // text.
                if (gou.Setores.isEmpty() && ((XmlElement)gouConfigs[0]).GetElementsByTagName("SetorPadrao")[0] != null)
                    gou.Setores.Add(Guid.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName("SetorPadrao")[0].InnerText));

                #endregion


                // ImprimeItemAuto is an integer here (Int32.Parse), not a boolean like the two
                // settings that follow; geraXmlDefault writes 1 for it.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeItemAuto))[0] != null)
                    gou.ImprimeItemAuto = Int32.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeItemAuto))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeCancelAuto))[0] != null)
                    gou.ImprimeCancelAuto = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeCancelAuto))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeConferenciaAuto))[0] != null)
                    gou.ImprimeConferenciaAuto = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ImprimeConferenciaAuto))[0].InnerText);

                // NaoImprimirNFCeAuto raises its flag before Boolean.Parse, as AposEfetivar does.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoImprimirNFCeAuto))[0] != null)
                {
                    Carregado_NaoImprimirNFCeAuto = true;
                    gou.NaoImprimirNFCeAuto = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoImprimirNFCeAuto))[0].InnerText);
                }

                #region funcoes F(4 a 12)

                // Each F-key value is resolved in three steps. Text giving a non-empty Guid is
                // looked up as a payment form through FormaPagamentoBLL. Otherwise, a non-zero
                // integer selects the built-in ButtonItem with that Codigo, cloned. Otherwise, or
                // when the element is absent, the key's fallback applies. An unmatched code gives
                // a blank ButtonItem for F4 to F9 and the key's own default for F10 to F12.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF4__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF4 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF4__CodigoOrIde))[0].InnerText;

                    if(valorFuncaoF4.toGuid().isNotEmpty())
                        gou.FuncaoF4 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF4.toGuid());

                    else if(valorFuncaoF4.toInt().isNotZero())
                        gou.FuncaoF4 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF4.toInt())) ?? new ButtonItem());

                    else
                        gou.FuncaoF4 = new ButtonItem();
                }
                else
                    gou.FuncaoF4 = new ButtonItem();

                // F6 follows the F4 rules, with the same blank ButtonItem as its fallback.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF6__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF6 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF6__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF6.toGuid().isNotEmpty())
                        gou.FuncaoF6 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF6.toGuid());

                    else if (valorFuncaoF6.toInt().isNotZero())
                        gou.FuncaoF6 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF6.toInt())) ?? new ButtonItem());

                    else
                        gou.FuncaoF6 = new ButtonItem();

                }
                else
                    gou.FuncaoF6 = new ButtonItem();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF7__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF7 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF7__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF7.toGuid().isNotEmpty())
                        gou.FuncaoF7 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF7.toGuid());

                    else if (valorFuncaoF7.toInt().isNotZero())
                        gou.FuncaoF7 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF7.toInt())) ?? new ButtonItem());

                    else
                        gou.FuncaoF7 = new ButtonItem();

                }
                else
                    gou.FuncaoF7 = new ButtonItem();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF8__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF8 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF8__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF8.toGuid().isNotEmpty())
                        gou.FuncaoF8 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF8.toGuid());

                    else if (valorFuncaoF8.toInt().isNotZero())
                        gou.FuncaoF8 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF8.toInt())) ?? new ButtonItem());

                    else
                        gou.FuncaoF8 = new ButtonItem();

                }
                else
                    gou.FuncaoF8 = new ButtonItem();

                // For F9, an absent element or a value that is neither a Guid nor a non-zero
                // integer gives a clone of OutrasFormas. A non-zero code with no matching built-in
                // item still yields a blank ButtonItem.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF9__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF9 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF9__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF9.toGuid().isNotEmpty())
                        gou.FuncaoF9 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF9.toGuid());

                    else if (valorFuncaoF9.toInt().isNotZero())
                        gou.FuncaoF9 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF9.toInt())) ?? new ButtonItem());

                    else
                        gou.FuncaoF9 = (ButtonItem)Converter.Clone(ButtonItem.OutrasFormas);

                }
                else
                    gou.FuncaoF9 = (ButtonItem)Converter.Clone(ButtonItem.OutrasFormas);

                // From F10 on, an unmatched non-zero code also falls back to the key's default,
                // here CancelarItem, which goes through Converter.Clone just like a matched item.
                // Example: a code with no entry in ButtonItens gives CancelarItem.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF10__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF10 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF10__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF10.toGuid().isNotEmpty())
                        gou.FuncaoF10 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF10.toGuid());

                    else if (valorFuncaoF10.toInt().isNotZero())
                        gou.FuncaoF10 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF10.toInt())) ?? ButtonItem.CancelarItem);

                    else
                        gou.FuncaoF10 = (ButtonItem)Converter.Clone(ButtonItem.CancelarItem);

                }
                else
                    gou.FuncaoF10 = (ButtonItem)Converter.Clone(ButtonItem.CancelarItem);

                // F11 uses BuscaCliente for every fallback case: absent element, unusable value,
                // or unmatched code.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF11__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF11 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF11__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF11.toGuid().isNotEmpty())
                        gou.FuncaoF11 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF11.toGuid());

                    else if (valorFuncaoF11.toInt().isNotZero())
                        gou.FuncaoF11 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF11.toInt())) ?? ButtonItem.BuscaCliente);

                    else
                        gou.FuncaoF11 = (ButtonItem)Converter.Clone(ButtonItem.BuscaCliente);

                }
                else
                    gou.FuncaoF11 = (ButtonItem)Converter.Clone(ButtonItem.BuscaCliente);

                // F12 uses OutrasOpcoes for every fallback case. geraXmlDefault writes
                // OutrasOpcoes' Codigo for it, so a default file selects the button by code when
                // ButtonItens contains it.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF12__CodigoOrIde))[0] != null)
                {
                    string valorFuncaoF12 = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.FuncaoF12__CodigoOrIde))[0].InnerText;

                    if (valorFuncaoF12.toGuid().isNotEmpty())
                        gou.FuncaoF12 = FormaPagamentoBLL.getFormaAndConvertToButtonItem(valorFuncaoF12.toGuid());

                    else if (valorFuncaoF12.toInt().isNotZero())
                        gou.FuncaoF12 = (ButtonItem)Converter.Clone(ButtonItem.ButtonItens.FirstOrDefault(i => i.Codigo.Equals(valorFuncaoF12.toInt())) ?? ButtonItem.OutrasOpcoes);

                    else
                        gou.FuncaoF12 = (ButtonItem)Converter.Clone(ButtonItem.OutrasOpcoes);

                }
                else
                    gou.FuncaoF12 = (ButtonItem)Converter.Clone(ButtonItem.OutrasOpcoes);

                // Shortcut labels are set after resolution, so each key carries its label
                // whichever branch produced the item, including payment forms from
                // FormaPagamentoBLL.
                gou.FuncaoF4.Shortcut = "F4";
                gou.FuncaoF6.Shortcut = "F6";
                gou.FuncaoF7.Shortcut = "F7";
                gou.FuncaoF8.Shortcut = "F8";
                gou.FuncaoF9.Shortcut = "F9";
                gou.FuncaoF10.Shortcut = "F10";
                gou.FuncaoF11.Shortcut = "F11";
                gou.FuncaoF12.Shortcut = "F12";
                #endregion

                // For the MultiNf settings, the on/off flag uses Boolean.Parse, and the interval
                // and timeout that follow use toInt.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TrabalharComMultiNf))[0] != null)
                    gou.TrabalharComMultiNf = Boolean.Parse(((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TrabalharComMultiNf))[0].InnerText);

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.IntervaloConsultaMultiNf))[0] != null)
                    gou.IntervaloConsultaMultiNf = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.IntervaloConsultaMultiNf))[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TimeoutRetornoMultiNf))[0] != null)
                    gou.TimeoutRetornoMultiNf = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TimeoutRetornoMultiNf))[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ModeloLeitorDigital))[0] != null)
                    gou.ModeloLeitorDigital = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.ModeloLeitorDigital))[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoCobrarComissaoEmPedidos))[0] != null)
                    gou.NaoCobrarComissaoEmPedidos = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.NaoCobrarComissaoEmPedidos))[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.MostrarPrecoUnitComDesconto))[0] != null)
                    gou.MostrarPrecoUnitComDesconto = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.MostrarPrecoUnitComDesconto))[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.SolicVendLimparTela))[0] != null)
                    gou.SolicVendLimparTela = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.SolicVendLimparTela))[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Exibir_Tabela_Preco))[0] != null)
                    gou.Exibir_Tabela_Preco = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Exibir_Tabela_Preco))[0].InnerText.toBool();

                // Modo_AberturaPDV is stored as 1 in the generated default file.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Modo_AberturaPDV))[0] != null)
                    gou.Modo_AberturaPDV = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Modo_AberturaPDV))[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TabelaPadrao))[0] != null)
                    gou.TabelaPadrao = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.TabelaPadrao))[0].InnerText.toGuid();

                // The element's presence raises carregadoSolicitarCPFApartirDe before the
                // toDecimal conversion. get() then keeps this value unless a row for obj.TELA with
                // the same key replaces it in the loop.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Solicitar_CPF_APartir_De))[0] != null)
                {
                    carregadoSolicitarCPFApartirDe = true;
                    gou.Solicitar_CPF_APartir_De = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Solicitar_CPF_APartir_De))[0].InnerText.toDecimal();
                }

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.VisualizarComandas))[0] != null)
                    gou.VisualizarComandas = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.VisualizarComandas))[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Solicita_Leitura_Comanda))[0] != null)
                    gou.Solicita_Leitura_Comanda = ((XmlElement)gouConfigs[0]).GetElementsByTagName(Tool.GETNAME(i => gou.Solicita_Leitura_Comanda))[0].InnerText.toBool();

                // These literal-named elements match the same literals in geraXmlPDV_Config.
                // SerialPOS, TerminalPinpad and QrCodePinpad are not written by geraXmlDefault, so
                // a default file leaves them at constructor values.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("SerialPOS")[0] != null)
                    gou.SerialPOS = ((XmlElement)gouConfigs[0]).GetElementsByTagName("SerialPOS")[0].InnerText.toString();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("TerminalPinpad")[0] != null)
                    gou.TerminalPinpad = ((XmlElement)gouConfigs[0]).GetElementsByTagName("TerminalPinpad")[0].InnerText.toString();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("QrCodePinpad")[0] != null)
                    gou.QrCodePinpad = ((XmlElement)gouConfigs[0]).GetElementsByTagName("QrCodePinpad")[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("HabilitarClienteComissionado1")[0] != null)
                    gou.HabilitarClienteComissionado1 = ((XmlElement)gouConfigs[0]).GetElementsByTagName("HabilitarClienteComissionado1")[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("HabilitarClienteComissionado2")[0] != null)
                    gou.HabilitarClienteComissionado2 = ((XmlElement)gouConfigs[0]).GetElementsByTagName("HabilitarClienteComissionado2")[0].InnerText.toBool();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("ImpressaoComprovanteTef")[0] != null)
                    gou.ImpressaoComprovanteTef = ((XmlElement)gouConfigs[0]).GetElementsByTagName("ImpressaoComprovanteTef")[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("IgnorarExigeSenhaParaMesaComanda")[0] != null)
                    gou.IgnorarExigeSenhaParaMesaComanda = ((XmlElement)gouConfigs[0]).GetElementsByTagName("IgnorarExigeSenhaParaMesaComanda")[0].InnerText.toBool();

                // TabelaParaAtacado, ValorMinimo and QtdMinimo read here can be overridden in
                // get() by rows with the same literal keys.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("TabelaParaAtacado")[0] != null)
                    gou.TabelaParaAtacado = ((XmlElement)gouConfigs[0]).GetElementsByTagName("TabelaParaAtacado")[0].InnerText.toGuid();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("ValorMinimo")[0] != null)
                    gou.ValorMinimo = ((XmlElement)gouConfigs[0]).GetElementsByTagName("ValorMinimo")[0].InnerText.toDecimal();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("QtdMinimo")[0] != null)
                    gou.QtdMinimo = ((XmlElement)gouConfigs[0]).GetElementsByTagName("QtdMinimo")[0].InnerText.toInt();

                // ModoPdv is read as an integer. The default file stores the integer of
                // ModoPdvEnumerator.PDV_SIMPLIFICADO.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("ModoPdv")[0] != null)
                    gou.ModoPdv = ((XmlElement)gouConfigs[0]).GetElementsByTagName("ModoPdv")[0].InnerText.toInt();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("AtivarMenuFiscal")[0] != null)
                    gou.AtivarMenuFiscal = ((XmlElement)gouConfigs[0]).GetElementsByTagName("AtivarMenuFiscal")[0].InnerText.toBool();

                // TicketSorteio__Ide is converted through toGuid. Only geraXmlPDV_Config writes
                // it, so it is absent from a default file.
                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("TicketSorteio__Ide")[0] != null)
                    gou.TicketSorteio__Ide = ((XmlElement)gouConfigs[0]).GetElementsByTagName("TicketSorteio__Ide")[0].InnerText.toGuid();

                if (((XmlElement)gouConfigs[0]).GetElementsByTagName("PerguntarSeDesejaImprimirTicketCozinha")[0] != null)
                    gou.PerguntarSeDesejaImprimirTicketCozinha = ((XmlElement)gouConfigs[0]).GetElementsByTagName("PerguntarSeDesejaImprimirTicketCozinha")[0].InnerText.toBool();

            }
            catch (Exception ex)
            { throw ex; }

            // Returns the filled object; any flags raised above stay raised for later calls.
            return gou;
        }
        /// <summary>
        /// Writes a new settings file with fixed defaults. It writes fewer settings than
        /// geraXmlPDV_Config: no OperacaoPadrao, F6 to F8, print areas, sectors or pinpad values.
        /// On the next read those keep constructor values or F-key fallbacks. With no
        /// OperacaoPadrao element, get() keeps using the row fallback for it unless the flag was
        /// raised earlier.
        /// </summary>
        private static void geraXmlDefault()
        {
            // Opening the writer on the path overwrites the empty file File.Create left there; as
            // in geraXmlPDV_Config, a null encoding gives UTF-8.
            XmlTextWriter xmlPDV_Config = new XmlTextWriter(pathPDV_Config, null);
            xmlPDV_Config.WriteStartDocument(); // <xml>
            xmlPDV_Config.Formatting = Formatting.Indented;
            xmlPDV_Config.WriteComment("Arquivo utilizado para configurações padrão de abertura do PDV"); //<!-- comentario -->

            //--------------------------------------------------------------------//
            //Escrevendo tabela no xml
            xmlPDV_Config.WriteStartElement(new Venda_Rapida_PDV_Config().TELA); // <Venda_Rapida_PDV_Config>

            // A blank instance used only to supply the key expressions for element names; none of
            // its field values are written.
            Venda_Rapida_PDV_Config defaultConfig = new Venda_Rapida_PDV_Config();
            // Booleans here are lowercase "false" or "true", which Boolean.Parse accepts because
            // it ignores case.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FilialPadrao), "1"); // <FilialPadrao>2</FilialPadrao>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.HabilitarTotemInicial), "false"); // <HabilitarTotemInicial>False</HabilitarTotemInicial>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.NaoExibirTelaAguardandoBalanca), "false");
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.HabilitarDetalhesProdutosInicial), "false"); // <HabilitarDetalhesProdutosInicial>False</HabilitarDetalhesProdutosInicial>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.TempoOciosidadeTotem), "0"); // <TempoOciosidadeTotem>10</TempoOciosidadeTotem>
            // The default AposEfetivar is the integer of Saida_Config.APOS_EFETIVAR.NADA. Writing
            // this element means the next read raises Carregado_AposEfetivar.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.AposEfetivar), ((int)Saida_Config.APOS_EFETIVAR.NADA).ToString());
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Forcar_Renderizacao_Por_Software), "false"); // <Forcar_Renderizacao_Por_Software>False</Forcar_Renderizacao_Por_Software>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.ValorParaSangriaCaixa), "0");
            // Multiplas_Intancias is the only boolean this method writes as true.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Multiplas_Intancias), "true");

            // ImprimeItemAuto is written as the integer 1, matching the Int32.Parse used to read
            // it.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.ImprimeItemAuto), 1.ToString());
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.ImprimeCancelAuto), "false"); // <ImprimeCancelAuto>False</ImprimeCancelAuto>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.ImprimeConferenciaAuto), "false"); // <ImprimeConferenciaAuto>False</ImprimeConferenciaAuto>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.NaoImprimirNFCeAuto), "false"); // <NaoImprimirNFCeAuto>False</NaoImprimirNFCeAuto>
            // Only F4 and F9 to F12 get defaults, each a built-in button's Codigo. F6 to F8 are
            // not written and resolve to blank ButtonItems on reading.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FuncaoF4__CodigoOrIde), ButtonItem.Ticket.Codigo.ToString()); // <FuncaoF4>1</FuncaoF4>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FuncaoF9__CodigoOrIde), ButtonItem.OutrasFormas.Codigo.ToString()); // <FuncaoF9>9</FuncaoF9>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FuncaoF10__CodigoOrIde), ButtonItem.CancelarItem.Codigo.ToString()); // <FuncaoF10>10</FuncaoF10>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FuncaoF11__CodigoOrIde), ButtonItem.BuscaCliente.Codigo.ToString()); // <FuncaoF11>11</FuncaoF11>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.FuncaoF12__CodigoOrIde), ButtonItem.OutrasOpcoes.Codigo.ToString()); // <FuncaoF12>12</FuncaoF12>
            // A literal element name is written here, while the reader looks the element up
            // through the key expression for ModeloLeitorDigital.
            xmlPDV_Config.WriteElementString("ModeloLeitorDigital", ((int)GourmetEnumerators.ModeloLeitorDigitalEnumerator.Sagem_MSO_300).ToString()); // <ModeloLeitorDigital>0</ModeloLeitorDigital>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.NaoCobrarComissaoEmPedidos), "false"); // <NaoCobrarComissaoEmPedidos>False</NaoCobrarComissaoEmPedidos>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.MostrarPrecoUnitComDesconto), "false"); // <MostrarPrecoUnitComDesconto>False</MostrarPrecoUnitComDesconto>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.SolicVendLimparTela), "false"); // <SolicVendLimparTela>False</SolicVendLimparTela>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Exibir_Tabela_Preco), "false"); // <Exibir_Tabela_Preco>False</Exibir_Tabela_Preco>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Modo_AberturaPDV), "1"); // <Modo_AberturaPDV>1</Modo_AberturaPDV>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.TabelaPadrao), Guid.Empty.ToString()); // <TabelaPadrao>00000000-0000-0000-0000-000000000000</TabelaPadrao>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.CaixaPadrao), "1");
            // Writes 0 as the CPF threshold. The element's presence makes the next read raise
            // carregadoSolicitarCPFApartirDe.
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Solicitar_CPF_APartir_De), "0");
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.VisualizarComandas), "0"); // <VisualizarComandas>0</VisualizarComandas>
            xmlPDV_Config.WriteElementString(Tool.GETNAME(i => defaultConfig.Solicita_Leitura_Comanda), "false"); // <Solicita_Leitura_Comanda>False</Solicita_Leitura_Comanda>
            xmlPDV_Config.WriteElementString("HabilitarClienteComissionado1", "false"); // <HabilitarClienteComissionado1>False</HabilitarClienteComissionado1>
            xmlPDV_Config.WriteElementString("HabilitarClienteComissionado2", "false"); // <HabilitarClienteComissionado2>False</HabilitarClienteComissionado2>
            // ModoPdv and the last two settings use literal names, read back by the same literals.
            xmlPDV_Config.WriteElementString("ModoPdv", ((int)PdvEnumerators.ModoPdvEnumerator.PDV_SIMPLIFICADO).ToString());
            xmlPDV_Config.WriteElementString("AtivarMenuFiscal", "false");
            xmlPDV_Config.WriteElementString("PerguntarSeDesejaImprimirTicketCozinha", "false");

            xmlPDV_Config.WriteEndElement(); // </Venda_Rapida_PDV_Config>

            // Closing releases the file, so the next leXmlPDV_Config call can load it.
            xmlPDV_Config.Close();
        }

        /// <summary>
        /// Adds a print-area and printer pairing to selObj in memory only. It reaches the file when
        /// that object is passed to save(), which calls geraXmlPDV_Config. Validation runs first,
        /// so invalid input throws before the list changes.
        /// </summary>
        public static void addAreaImpressao(Venda_Rapida_PDV_Config selObj, Area_Impressao selAreaImpressao, string PrinterName)
        {
            validAreaImpressao(selAreaImpressao, PrinterName);

            // The entry copies the area's id and name as well as the printer name, because the
            // file stores all three and the reader rebuilds entries from them alone.
            AreaImpressaoSaidaConfig areaImpressao = new AreaImpressaoSaidaConfig
            {
                AreaImpressao__Ide = selAreaImpressao.Ide,
                AreaImpressao__Nome = selAreaImpressao.Nome,
                PrinterName = PrinterName,
            };

            // se já tiver um igual, retorna e não adiciona
            if (selObj.AreasImpressao.Any(i => i.AreaImpressao__Ide.Equals(areaImpressao.AreaImpressao__Ide) && i.PrinterName.Equals(areaImpressao.PrinterName)))
                return;

            // Duplicates are judged by area id plus printer name, compared with case-sensitive
            // string.Equals. The same area on two different printers gives two entries, while
            // adding the same area on "PrinterA" twice keeps one.
            selObj.AreasImpressao.Add(areaImpressao);
        }

        /// <summary>
        /// Throws ExceptionFP with a message for the user. The area is checked first, so when both
        /// area and printer are missing, only the area error is raised.
        /// </summary>
        public static void validAreaImpressao(Area_Impressao selAreaImpressao, string PrinterName)
        {
            if (selAreaImpressao.Ide.isEmpty())
                throw new ExceptionFP("Área de impressão não selecionada");

            if (PrinterName.isEmpty())
                throw new ExceptionFP("Impressora não selecionada");
        }
    }
}
