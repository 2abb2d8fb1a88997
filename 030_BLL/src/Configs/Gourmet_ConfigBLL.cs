/*
 * Loads and stores the Gourmet point-of-sale settings, which live in two places: per-branch
 * key/value rows handled by ConfiguracaoBLL under the Gourmet_Config.TELA screen, and an XML file
 * next to the executable for settings of this machine. save writes each database setting as its
 * own row and then rewrites the XML. get builds the object from the XML first and then overlays
 * the branch's rows. setConfig puts the result into Login.get and resolves the related records.
 * Two static flags, set while the XML is read, decide whether get still fetches ImprimeMovAuto and
 * OperacaoPadrao from the database; the same rows also hold a per-day order number counter.
 */
using DAL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using static Entity.Keys;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    /// <summary>
    /// All members are static, so the paths and the two loading flags are shared by every caller in
    /// the process.
    /// </summary>
    public class Gourmet_ConfigBLL
    {
        /// <summary>
        /// Only the file name; the three paths below combine it with the base directory, so
        /// renaming it moves all three locations at once.
        /// </summary>
        private static string gourmetConfigFileName = "Gourmet_Configs.txt";
        /// <summary>
        /// The main path is the file beside the executable, in the base directory.
        /// </summary>
        private static string pathGourmetConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, gourmetConfigFileName));
        /// <summary>
        /// Same file one directory above the base directory. getPathConfig tries it first for the
        /// droid variant and falls back to it when both candidates are missing or empty.
        /// </summary>
        private static string alternativePathGourmetConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", gourmetConfigFileName));
        /// <summary>
        /// Same file in a bin subfolder of the base directory. Only the droid lookup uses it, and
        /// only when the parent-directory file is missing or empty.
        /// </summary>
        private static string devPathGourmetConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", gourmetConfigFileName));

        /// <summary>
        /// Set to true by readXmlGourmet_Config when the XML holds an ImprimeMovAuto element; while
        /// it is true, get keeps the XML value and skips the database lookup. Nothing in this class
        /// sets it back to false, so after one such read it stays true for the rest of the process.
        /// </summary>
        private static bool Carregado_ImprimeMovAuto = false;
        /// <summary>
        /// Same role as the flag above, for OperacaoPadrao. The default XML written by
        /// geraXmlDefault has no OperacaoPadrao element, so on a freshly created file this flag
        /// stays false and get reads the value from the database. After geraXmlGourmet_Config has
        /// written the file, the element is present and the flag turns true on the next read.
        /// </summary>
        private static bool Carregado_OperacaoPadrao = false;

        /// <summary>
        /// Persists the database-backed settings of obj for the logged-in user's branch, one
        /// Configuracao row per setting, and then rewrites the local XML. Each row is saved on its
        /// own: if one save throws, the rows after it are not attempted and the XML is not
        /// rewritten. Login.get.Filial must be set before the call. get also reads keys that this
        /// method does not write, such as OrdemPadrao and Produto_Couvert_Ativo, so those rows are
        /// left as they are.
        /// </summary>
        public static void save(Gourmet_Config obj)
        {
            // Every block repeats the same four fields: branch code, the screen name
            // Gourmet_Config.TELA, the key and the value text. A fresh Configuracao is built each
            // time instead of reusing the one just saved.
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            // The key comes from Tool.GETNAME over a lambda that reads the property. get compares
            // rows against the same expression, so both sides agree on the key whatever text
            // Tool.GETNAME returns. Changing the lambda here without changing it in get leaves the
            // row unread.
            config.Config = Tool.GETNAME((Guid i) => obj.ClientePadrao);
            // Guid.ToString gives the 36-character hyphenated form, which get reads back with
            // Guid.Parse. A row that does not parse makes get throw.
            config.Valor = obj.ClientePadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((Guid i) => obj.TabelaPadrao);
            // get parses this row only when it is longer than 30 characters. A Guid written here
            // is 36 characters long, so it parses. An empty or shorter value reads back as
            // Guid.Empty and then fails validTabelaPadraoGourmet.
            config.Valor = obj.TabelaPadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.ProdSemEstoque);
            // bool.ToString writes True or False, and Boolean.Parse in get accepts either case, so
            // the row round-trips.
            config.Valor = obj.ProdSemEstoque.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.ProdAlteraPreco);
            config.Valor = obj.ProdAlteraPreco.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            // int values are written with ToString. get reads them back with Int32.Parse for the
            // first keys and with the toInt extension for the later ones.
            config.Config = Tool.GETNAME((int i) => obj.CaixaPadrao);
            config.Valor = obj.CaixaPadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.BancoPadrao);
            config.Valor = obj.BancoPadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.CartaoPadrao);
            config.Valor = obj.CartaoPadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.ClienteAtraso);
            config.Valor = obj.ClienteAtraso.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.PermiteCredito);
            config.Valor = obj.PermiteCredito.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.TrocoEmCredito);
            config.Valor = obj.TrocoEmCredito.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.AposEfetivar);
            config.Valor = obj.AposEfetivar.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.TamanhoButtonProdutos);
            config.Valor = obj.TamanhoButtonProdutos.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.ObrigaQtde_Pessoas);
            config.Valor = obj.ObrigaQtde_Pessoas.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.Tipo_Cobranca_Couvert);
            config.Valor = obj.Tipo_Cobranca_Couvert.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.Nao_Solicitar_Qtde_Pessoas);
            config.Valor = obj.Nao_Solicitar_Qtde_Pessoas.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.SelecionaItemAuto);
            config.Valor = obj.SelecionaItemAuto.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.Delivery_Ativo);
            config.Valor = obj.Delivery_Ativo.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.Tipo_Cobranca_Taxa_Entrega);
            config.Valor = obj.Tipo_Cobranca_Taxa_Entrega.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            // decimal.ToString here and Decimal.Parse in get both follow the current culture, so
            // reading back needs the same culture that wrote the value. For example, 5.5 written
            // under a comma-decimal culture is stored as 5,5.
            config.Config = Tool.GETNAME((decimal i) => obj.Valor_Taxa_Entrega);
            config.Valor = obj.Valor_Taxa_Entrega.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            // The same culture rule as for Valor_Taxa_Entrega applies to this threshold.
            config.Config = Tool.GETNAME((decimal i) => obj.Solicitar_CPF_APartir_De);
            config.Valor = obj.Solicitar_CPF_APartir_De.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.Exibe_Preco_Produtos_Nos_Tiles);
            config.Valor = obj.Exibe_Preco_Produtos_Nos_Tiles.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.Obriga_Associar_Mesa);
            config.Valor = obj.Obriga_Associar_Mesa.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.Tipo_Calculo_Combinacoes);
            config.Valor = obj.Tipo_Calculo_Combinacoes.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.Timer_Modo_Contingencia);
            config.Valor = obj.Timer_Modo_Contingencia.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.FormatoTempoPreBloqueio);
            config.Valor = obj.FormatoTempoPreBloqueio.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.TempoPadraoPreBloqueio);
            config.Valor = obj.TempoPadraoPreBloqueio.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.VerificarLimiteCredito);
            config.Valor = obj.VerificarLimiteCredito.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool x) => obj.NaoVenderSemLimite);
            config.Valor = obj.NaoVenderSemLimite.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.TempoOciosidadeMesa);
            config.Valor = obj.TempoOciosidadeMesa.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.InformarEntregador);
            config.Valor = obj.InformarEntregador.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.HabilitaNfceDeliverySemCpf);
            config.Valor = obj.HabilitaNfceDeliverySemCpf.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.ComportamentoGerenciarDelivery);
            config.Valor = obj.ComportamentoGerenciarDelivery.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.TipoGerarSenhaPedido);
            config.Valor = obj.TipoGerarSenhaPedido.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.VerificarEstoque);
            config.Valor = obj.VerificarEstoque.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.VerificarEstoqueAntesRecebimento);
            config.Valor = obj.VerificarEstoqueAntesRecebimento.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.BalancaUtiliza);
            config.Valor = obj.BalancaUtiliza.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.BalancaDigitos);
            config.Valor = obj.BalancaDigitos.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.BalancaEtiquetaTipoRetorno);
            config.Valor = obj.BalancaEtiquetaTipoRetorno.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.QtdCopiasImpressaoCozinha);
            config.Valor = obj.QtdCopiasImpressaoCozinha.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.QtdViasEntradaRetiradaCaixa);
            config.Valor = obj.QtdViasEntradaRetiradaCaixa.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => obj.TipoBaixaEstoqueDelivery);
            config.Valor = obj.TipoBaixaEstoqueDelivery.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.TecladoEmbaralhadoNaTelaDeLogin);
            config.Valor = obj.TecladoEmbaralhadoNaTelaDeLogin.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.ModoKds);
            config.Valor = obj.ModoKds.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((bool i) => obj.PermiteZerarCaixa);
            config.Valor = obj.PermiteZerarCaixa.ToString();
            ConfiguracaoBLL.save(config);

            //-------------------------------------------------------------------------------
            //Modelo de catraca
            config = new Configuracao();
            // From here the keys are literal strings rather than Tool.GETNAME results. get and
            // getSomaCreditoClienteDeTodasFiliais match these exact literals, so a rename has to
            // change every copy.
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "ModeloCatraca";
            config.Valor = obj.ModeloCatraca.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "CaminhoArquivoCatraca";
            // ToString is called on the path itself. A null CaminhoArquivoCatraca therefore raises
            // NullReferenceException here, and the remaining rows and the XML are not written.
            config.Valor = obj.CaminhoArquivoCatraca.ToString();
            ConfiguracaoBLL.save(config);
            //-------------------------------------------------------------------------------

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "LeituraPinpadAutomatica";
            config.Valor = obj.LeituraPinpadAutomatica.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "SolicitarTelefone";
            config.Valor = obj.SolicitarTelefone.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "SolicitarCpfCnpj";
            config.Valor = obj.SolicitarCpfCnpj.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            // getSomaCreditoClienteDeTodasFiliais reads this row directly from the database
            // without going through get.
            config.Config = "SomaCreditoClienteDeTodasFiliais";
            config.Valor = obj.SomaCreditoClienteDeTodasFiliais.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "IncluirPedidoEmEsperaSemObservacao";
            config.Valor = obj.IncluirPedidoEmEsperaSemObservacao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "UsarSenhaBarras";
            config.Valor = obj.UsarSenhaBarras.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "ImpressaoComprovanteTef";
            // ImpressaoComprovanteTef is saved both here and in the XML. get overlays the database
            // row on the XML value, so the row wins for the current branch.
            config.Valor = obj.ImpressaoComprovanteTef.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "NaoPermiteAbrirMesaClienteBloqueado";
            config.Valor = obj.NaoPermiteAbrirMesaClienteBloqueado.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = "BloqueiaDeliveryParaConsumidor";
            config.Valor = obj.BloqueiaDeliveryParaConsumidor.ToString();
            ConfiguracaoBLL.save(config);

            // Runs last, after every row has been saved. It writes the machine-level part of obj
            // to the main path beside the executable, not to the droid path.
            geraXmlGourmet_Config(obj);
        }

        /// <summary>
        /// Stores the last issued order number for the current branch. The new Gourmet_Config
        /// instance only supplies the key name to Tool.GETNAME; its values are not used.
        /// </summary>
        private static void saveLastSenha(int senha)
        {
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((int i) => new Gourmet_Config().LastSenhaPedido);
            config.Valor = senha.ToString();
            ConfiguracaoBLL.save(config);
        }

        /// <summary>
        /// Stores the day the counter was last reset, using DateTime.ToString in the current
        /// culture. getDateLastSenhaPedido parses it with the toDateTime extension and keeps only
        /// the date part.
        /// </summary>
        private static void saveDateLastSenha(DateTime data)
        {
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = Gourmet_Config.TELA;
            config.Config = Tool.GETNAME((DateTime i) => new Gourmet_Config().DateLastSenhaPedido);
            config.Valor = data.ToString();
            ConfiguracaoBLL.save(config);
        }

        /// <summary>
        /// Builds the full configuration. readXmlGourmet_Config first supplies the machine settings
        /// and class defaults, then each database row for the branch overwrites the matching
        /// property. With filialPadrao, the branch is the XML's FilialPadrao instead of the
        /// logged-in branch, so Login.get.Filial need not be set yet. droid selects the XML path
        /// through getPathConfig. Rows with unknown keys are ignored, and a malformed value for a
        /// key read with a Parse method throws and aborts the call.
        /// </summary>
        public static Gourmet_Config get(bool filialPadrao = false, bool droid = false)
        {
            // The XML read must come first: it sets the two static flags checked further down and
            // supplies FilialPadrao for the branch choice.
            Gourmet_Config obj = readXmlGourmet_Config(droid);
            // Example: with filialPadrao true and an XML FilialPadrao of 1, the rows of branch 1
            // are loaded even if the logged-in branch is another one.
            List<Configuracao> values = ConfiguracaoBLL.listByTelaFilialPadrao(filialPadrao ? obj.FilialPadrao : Login.get.Filial.Codigo, Gourmet_Config.TELA);
            // This loop runs after the XML read. Settings kept in both places, such as
            // SolicitaObservacaoAoLimparPedido, NaoCobrarComissaoEmPedidos and
            // ImpressaoComprovanteTef, therefore end up with the database value whenever a row
            // exists. If two rows share a key, the later one in the list wins.
            foreach (Configuracao config in values)
            {
                // Guid.Parse throws FormatException on text that is not a Guid, so a bad
                // ClientePadrao row stops the whole load.
                if (config.Config.Equals(Tool.GETNAME((Guid x) => obj.ClientePadrao))) obj.ClientePadrao = Guid.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((Guid x) => obj.TabelaPadrao))) obj.TabelaPadrao = config.Valor.Length > 30 ? Guid.Parse(config.Valor) : Guid.Empty;
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.ProdSemEstoque))) obj.ProdSemEstoque = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((string x) => obj.OrdemPadrao))) obj.OrdemPadrao = config.Valor;
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.ProdAlteraPreco))) obj.ProdAlteraPreco = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.CaixaPadrao))) obj.CaixaPadrao = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.BancoPadrao))) obj.BancoPadrao = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.CartaoPadrao))) obj.CartaoPadrao = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.ClienteAtraso))) obj.ClienteAtraso = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.PermiteCredito))) obj.PermiteCredito = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.TrocoEmCredito))) obj.TrocoEmCredito = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.AposEfetivar))) obj.AposEfetivar = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.TamanhoButtonProdutos))) obj.TamanhoButtonProdutos = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.ObrigaQtde_Pessoas))) obj.ObrigaQtde_Pessoas = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((string x) => obj.Produto_Couvert_Ativo))) obj.Produto_Couvert_Ativo = config.Valor;
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.Tipo_Cobranca_Couvert))) obj.Tipo_Cobranca_Couvert = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.Nao_Solicitar_Qtde_Pessoas))) obj.Nao_Solicitar_Qtde_Pessoas = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.SelecionaItemAuto))) obj.SelecionaItemAuto = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.Delivery_Ativo))) obj.Delivery_Ativo = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.Tipo_Cobranca_Taxa_Entrega))) obj.Tipo_Cobranca_Taxa_Entrega = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((decimal x) => obj.Valor_Taxa_Entrega))) obj.Valor_Taxa_Entrega = Decimal.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((decimal x) => obj.Solicitar_CPF_APartir_De))) obj.Solicitar_CPF_APartir_De = Decimal.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.Exibe_Preco_Produtos_Nos_Tiles))) obj.Exibe_Preco_Produtos_Nos_Tiles = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.Obriga_Associar_Mesa))) obj.Obriga_Associar_Mesa = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.Tipo_Calculo_Combinacoes))) obj.Tipo_Calculo_Combinacoes = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.Timer_Modo_Contingencia))) obj.Timer_Modo_Contingencia = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.FormatoTempoPreBloqueio))) obj.FormatoTempoPreBloqueio = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.TempoPadraoPreBloqueio))) obj.TempoPadraoPreBloqueio = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.VerificarLimiteCredito))) obj.VerificarLimiteCredito = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.NaoVenderSemLimite))) obj.NaoVenderSemLimite = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.SolicitaObservacaoAoLimparPedido))) obj.SolicitaObservacaoAoLimparPedido = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.TempoOciosidadeMesa))) obj.TempoOciosidadeMesa = Int32.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.InformarEntregador))) obj.InformarEntregador = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.HabilitaNfceDeliverySemCpf))) obj.HabilitaNfceDeliverySemCpf = Boolean.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.ComportamentoGerenciarDelivery))) obj.ComportamentoGerenciarDelivery = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.TipoGerarSenhaPedido))) obj.TipoGerarSenhaPedido = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.VerificarEstoque))) obj.VerificarEstoque = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.VerificarEstoqueAntesRecebimento))) obj.VerificarEstoqueAntesRecebimento = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.BalancaUtiliza))) obj.BalancaUtiliza = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.BalancaDigitos))) obj.BalancaDigitos = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.BalancaEtiquetaTipoRetorno))) obj.BalancaEtiquetaTipoRetorno = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.QtdCopiasImpressaoCozinha))) obj.QtdCopiasImpressaoCozinha = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.NaoCobrarComissaoEmPedidos))) obj.NaoCobrarComissaoEmPedidos = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.QtdViasEntradaRetiradaCaixa))) obj.QtdViasEntradaRetiradaCaixa = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((int x) => obj.TipoBaixaEstoqueDelivery))) obj.TipoBaixaEstoqueDelivery = config.Valor.toInt();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.TecladoEmbaralhadoNaTelaDeLogin))) obj.TecladoEmbaralhadoNaTelaDeLogin = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.ModoKds))) obj.ModoKds = config.Valor.toBool();
                else if (config.Config.Equals(Tool.GETNAME((bool x) => obj.PermiteZerarCaixa))) obj.PermiteZerarCaixa = config.Valor.toBool();
                //-------------------------------------------------------------------------------
                else if (config.Config.Equals("ModeloCatraca")) obj.ModeloCatraca = config.Valor.toInt();
                else if (config.Config.Equals("CaminhoArquivoCatraca")) obj.CaminhoArquivoCatraca = config.Valor.toString();
                //-------------------------------------------------------------------------------
                else if (config.Config.Equals("LeituraPinpadAutomatica")) obj.LeituraPinpadAutomatica = config.Valor.toBool();
                else if (config.Config.Equals("SolicitarTelefone")) obj.SolicitarTelefone = config.Valor.toBool();
                else if (config.Config.Equals("SolicitarCpfCnpj")) obj.SolicitarCpfCnpj = config.Valor.toBool();
                else if (config.Config.Equals("SomaCreditoClienteDeTodasFiliais")) obj.SomaCreditoClienteDeTodasFiliais = config.Valor.toBool();
                else if (config.Config.Equals("IncluirPedidoEmEsperaSemObservacao")) obj.IncluirPedidoEmEsperaSemObservacao = config.Valor.toBool();
                else if (config.Config.Equals("UsarSenhaBarras")) obj.UsarSenhaBarras = config.Valor.toBool();
                else if (config.Config.Equals("ImpressaoComprovanteTef")) obj.ImpressaoComprovanteTef = config.Valor.toInt();
                else if (config.Config.Equals("NaoPermiteAbrirMesaClienteBloqueado")) obj.NaoPermiteAbrirMesaClienteBloqueado = config.Valor.toBool();
                else if (config.Config.Equals("BloqueiaDeliveryParaConsumidor")) obj.BloqueiaDeliveryParaConsumidor = config.Valor.toBool();
            }

            // ImprimeMovAuto and OperacaoPadrao are not in the loop above. They are read
            // separately, and only when the XML did not already provide them.
            String valueImprimeMovAuto;
            int imprimeMovAuto;
            if (!Carregado_ImprimeMovAuto)
            {
                valueImprimeMovAuto = ConfiguracaoBLL.getValor(filialPadrao ? obj.FilialPadrao : Login.get.Filial.Codigo, Tool.GETNAME((int x) => obj.ImprimeMovAuto), Gourmet_Config.TELA);
                // The value is accepted only if it parses as an int and is a defined member of
                // TipoImpressaoAutomaticaMovimento. A missing row, non-numeric text or an
                // undefined number keeps the XML or class default.
                if (Int32.TryParse(valueImprimeMovAuto, out imprimeMovAuto) && Enum.IsDefined(typeof(TipoImpressaoAutomaticaMovimento), imprimeMovAuto)) obj.ImprimeMovAuto = imprimeMovAuto;
            }

            String valueOperacaoPadrao;
            int OperacaoPadrao;
            // There is no enum check here: any integer in the row replaces the default, and a
            // missing or non-numeric row keeps it. validOperacaoPadraoGourmet later rejects zero.
            if (!Carregado_OperacaoPadrao)
            {
                valueOperacaoPadrao = ConfiguracaoBLL.getValor(filialPadrao ? obj.FilialPadrao : Login.get.Filial.Codigo, Tool.GETNAME((int x) => obj.OperacaoPadrao), Gourmet_Config.TELA);
                if (Int32.TryParse(valueOperacaoPadrao, out OperacaoPadrao)) obj.OperacaoPadrao = OperacaoPadrao;
            }
            return obj;
        }

        /// <summary>
        /// Startup setup of the session. It loads the configuration for the XML's default branch
        /// and makes that branch the logged-in one. It records the machine name and MAC address and
        /// resolves the default client, operation, price table and couvert product into full
        /// objects. Login.get.Gourmet and config are the same instance, so the lookups below fill
        /// the object the session holds.
        /// </summary>
        public static void setConfig()
        {
            // get(true, false) is used because the logged-in branch is not decided yet; it reads
            // the main XML path.
            Gourmet_Config config = get(true, false);
            // From here on, Login.get.Filial.Codigo equals the XML FilialPadrao, so later saves in
            // this class go to that branch.
            Login.get.Filial = FilialBLL.get(config.FilialPadrao, false);
            Login.get.Gourmet = config;

            Login.get.Machine_Name = System.Environment.MachineName.ToString().Trim();
            Login.get.Machine_Mac = Tool.getMACAdderess().ToUpper();
            Login.get.TabelaPrecoConfig = Tabela_Preco_ConfigBLL.get();
            Login.get.Gourmet = config;
            Login.get.ModoBridge = Bridge_ConfigBLL.get(false).Ativado;
            // BridgeServer is only ever set to true here, when bridge mode is off and
            // Usuarios_Ativos_LogBLL reports any log. Otherwise it keeps its previous value.
            if ((Login.get.ModoBridge == false) && (Usuarios_Ativos_LogBLL.verifyAnyUALog())) Login.get.BridgeServer = true;

            // Each lookup replaces the related object with the record fetched by the id held on
            // config's own object property.
            Login.get.Gourmet.ClientePadraoObj = Cli_ForBLL.get(config.ClientePadraoObj.Ide, true);
            Login.get.Gourmet.OperacaoPadraoObj = OperacaoBLL.get(config.OperacaoPadraoObj.Codigo);
            Login.get.Gourmet.TabelaPadraoObj = TabelaPrecoBLL.get(config.TabelaPadraoObj.Ide);
            Login.get.Gourmet.Produto_Couvert_AtivoObj = ProdutoBLL.get(config.Produto_Couvert_Ativo);
            Login.get.SerialPrincipal = KeysBLL.getSerial(TIPO.SERVIDOR);

            // Runs after the couvert product was fetched above and fetches it again. This time it
            // also clears the setting if the product is not marked as a couvert product.
            loadProdutoCouvert();
        }

        /// <summary>
        /// Checks that the configured couvert product is still flagged Produto_Couvert. If not, the
        /// code and the object in Login.get.Gourmet are cleared, and an empty value is saved for
        /// the current branch so the next get also sees no couvert product. Login.get.Gourmet must
        /// be set; an empty code leaves everything unchanged.
        /// </summary>
        public static void loadProdutoCouvert()
        {
            if (Login.get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
            {
                Login.get.Gourmet.Produto_Couvert_AtivoObj = ProdutoBLL.get(Login.get.Gourmet.Produto_Couvert_Ativo);
                if (!Login.get.Gourmet.Produto_Couvert_AtivoObj.Produto_Couvert)
                {
                    Login.get.Gourmet.Produto_Couvert_Ativo = string.Empty;
                    Login.get.Gourmet.Produto_Couvert_AtivoObj = new Produto();
                    Configuracao config = new Configuracao();
                    config.Filial = Login.get.Filial.Codigo;
                    config.Tela = Gourmet_Config.TELA;
                    // The key is built the same way get builds it, so the empty row overrides the
                    // old product code on the next load.
                    config.Config = Tool.GETNAME((string x) => new Gourmet_Config().Produto_Couvert_Ativo);
                    config.Valor = string.Empty;
                    ConfiguracaoBLL.save(config);
                }
            }
        }

        /// <summary>
        /// Reads the row straight from the database on each call, and a missing row counts as
        /// false. The literal key must match the one used in save and get.
        /// </summary>
        public static bool getSomaCreditoClienteDeTodasFiliais() => (ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, "SomaCreditoClienteDeTodasFiliais", Gourmet_Config.TELA) ?? "false").toBool();

        /// <summary>
        /// Loads the configuration on demand when setConfig has not run, using the default branch
        /// and the droid XML path. Unlike setConfig, it does not resolve the related objects or
        /// change Login.get.Filial.
        /// </summary>
        private static void reloadGourmetConfigIfNull()
        {
            if (Login.get.Gourmet == null)
                Login.get.Gourmet = get(true, true);
        }

        /// <summary>
        /// Each valid method below follows the same pattern: reload the configuration if it is
        /// absent, then throw ExceptionFP with a user-facing message when the checked value is
        /// unset.
        /// </summary>
        public static void validTabelaPadraoGourmet()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            // isEmpty also catches a TabelaPadrao row of 30 characters or fewer, which get turned
            // into Guid.Empty.
            if (Login.get.Gourmet.TabelaPadrao.isEmpty())
                throw new ExceptionFP("Não foi possível definir a tabela de preço padrão.");
        }

        public static void validFilialPadraoGourmet()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            // FilialPadrao comes only from the XML, never from the database rows. The default file
            // written by geraXmlDefault sets it to 1.
            if (Login.get.Gourmet.FilialPadrao.isZero())
                throw new ExceptionFP("Não foi possível definir a filial padrão.");
        }

        public static void validClientePadraoGourmet()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            if (Login.get.Gourmet.ClientePadrao.isEmpty())
                throw new ExceptionFP("Não foi possível definir o cliente padrão.");
        }

        public static void validOperacaoPadraoGourmet()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            // OperacaoPadrao comes from the XML or, when the XML lacks it, from the database row
            // read in get.
            if (Login.get.Gourmet.OperacaoPadrao.isZero())
                throw new ExceptionFP("Não foi possível definir a operação padrão.");
        }

        public static void validConfigImprimeItemAuto()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            // ImprimeItemAuto comes only from the XML. Any number that is not a member of
            // TipoImpressaoAutomaticaItem fails here; the default file writes 1.
            if (Enum.IsDefined(typeof(TipoImpressaoAutomaticaItem), Login.get.Gourmet.ImprimeItemAuto) == false)
                throw new ExceptionFP("Não foi possível identificar a configuração de impressão automática de itens.");
        }

        public static void validUserLogado()
        {
            reloadGourmetConfigIfNull();
            if (Login.get.Gourmet == null)
                throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            // Unlike the other methods, this one checks Login.get.User rather than a configuration
            // value, although the reload still happens first.
            if (Login.get.User == null || Login.get.User.Codigo.isZero())
                throw new ExceptionFP("Não foi possível identificar usuário logado");
        }

        /// <summary>
        /// Reads straight from the database for the logged-in branch; a missing row gives N.
        /// </summary>
        public static string getOrdemPadrao()
        {
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME((string x) => new Gourmet_Config().OrdemPadrao), Gourmet_Config.TELA) ?? "N";
        }

        /// <summary>
        /// A missing row gives an empty string, the same value loadProdutoCouvert saves when it
        /// clears the product.
        /// </summary>
        public static String getProduto_Couvert_Ativo()
        {
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME((string x) => new Gourmet_Config().Produto_Couvert_Ativo), Gourmet_Config.TELA) ?? string.Empty;
        }

        /// <summary>
        /// The branch's "Cálculo do preço das combinações" for the programs that don't load the Gourmet's config; a missing
        /// row reads as the new config's MAIOR.
        /// </summary>
        public static int getTipoCalculoCombinacoes()
        {
            String valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME((int x) => new Gourmet_Config().Tipo_Calculo_Combinacoes), Gourmet_Config.TELA);
            // Only a null result from getValor falls back to the class default; a stored row of
            // any content goes through toInt.
            return valor == null ? new Gourmet_Config().Tipo_Calculo_Combinacoes : valor.toInt();
        }

        public static int getLastSenhaPedido()
        {
            String valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME((int x) => new Gourmet_Config().LastSenhaPedido), Gourmet_Config.TELA);
            // A missing row gives 0, so the first number issued for a branch is 1.
            return valor == null ? 0 : valor.toInt();
        }

        public static DateTime getDateLastSenhaPedido()
        {
            String valor = ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME((DateTime x) => new Gourmet_Config().DateLastSenhaPedido), Gourmet_Config.TELA);
            // Without a row, the date is Tool.getDefaultDateTime, which generateNewSenhaPedido
            // compares with today to decide on a reset.
            DateTime data = valor == null ? Tool.getDefaultDateTime() : valor.toDateTime();
            // Only the date part is returned, so the stored time of day never affects the day
            // comparison.
            return data.Date;
        }

        /// <summary>
        /// Issues the next order number of the day for the current branch. Example: with 41 stored
        /// under yesterday's date, the counter resets, today's date is saved, the counter becomes 0
        /// + 1 = 1, and 1 is saved and returned. Called the same day with 41 stored, it returns 42.
        /// The date is saved before the number, so if saving the number fails after a reset, the
        /// next call sees today's date and continues from the old stored number.
        /// </summary>
        public static int generateNewSenhaPedido()
        {
            int lastSenhaPedido = getLastSenhaPedido();
            DateTime dateLastSenhaPedido = getDateLastSenhaPedido();
            // Compares dates only, so the counter resets at local midnight according to
            // DateTime.Now.
            if (!dateLastSenhaPedido.Date.Equals(DateTime.Now.Date))
            {
                dateLastSenhaPedido = DateTime.Now.Date;
                lastSenhaPedido = 0;
                saveDateLastSenha(dateLastSenhaPedido);
            }
            lastSenhaPedido += 1;
            saveLastSenha(lastSenhaPedido);
            return lastSenhaPedido;
        }

        /// <summary>
        /// Reads the main XML on every call instead of using Login.get.Gourmet, so it works before
        /// setConfig and sees edits to the file. A missing or empty file is first created with
        /// defaults.
        /// </summary>
        public static bool getPermiteMultiplasInstancias()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.PermiteMultiplasInstancias;
        }

        /// <summary>
        /// TerminalPinpad has no element in the default file, so it keeps the class default until
        /// save writes the XML.
        /// </summary>
        public static String getTerminalPinpad()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.TerminalPinpad;
        }

        /// <summary>
        /// Also read fresh from the main XML; the QrCodePinpad element text is converted with
        /// toInt.
        /// </summary>
        public static int getQrCodePinpad()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.QrCodePinpad;
        }

        /// <summary>
        /// AtivarMenuFiscal is false in the default file, so this returns false until save writes
        /// another value.
        /// </summary>
        public static bool getMenuFiscal()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.AtivarMenuFiscal;
        }

        /// <summary>
        /// ModeloLeitorDigital is absent from the default file and keeps the class default until
        /// save writes it.
        /// </summary>
        public static int getModeloLeitorDigital()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.ModeloLeitorDigital;
        }

        /// <summary>
        /// Writes the machine-level settings of conf to the main file beside the executable,
        /// replacing its contents. The root comes first, then the scalar settings, then one Areas
        /// element per print area and a Setores list. Element names must match those
        /// readXmlGourmet_Config looks for. The writer is closed in finally even when writing
        /// throws.
        /// </summary>
        public static void geraXmlGourmet_Config(Gourmet_Config conf)
        {
            XmlTextWriter textWritter = null;
            try
            {
                if (!System.IO.File.Exists(pathGourmetConfig)) System.IO.File.Create(pathGourmetConfig).Close();

                // The writer targets the main path without consulting getPathConfig, so a droid
                // process that reads the parent or bin path does not see what is written here.
                textWritter = new XmlTextWriter(pathGourmetConfig, null);
                textWritter.WriteStartDocument();
                textWritter.Formatting = Formatting.Indented;
                textWritter.WriteComment("Arquivo utilizado para configurações padrão de abertura do PDV Gourmet");
                // The root element is named after Gourmet_Config.TELA; readXmlGourmet_Config takes
                // the first element with that name as the root of every lookup.
                textWritter.WriteStartElement(Gourmet_Config.TELA);
                // nameof gives the property name, while the reader finds the element through
                // Tool.GETNAME on the same property. The two texts must match for the value to
                // load.
                textWritter.WriteElementString(nameof(conf.FilialPadrao), conf.FilialPadrao.ToString());
                textWritter.WriteElementString(nameof(conf.Tipo), conf.Tipo.ToString());
                textWritter.WriteElementString(nameof(conf.ModoTouch), conf.ModoTouch.ToString());
                textWritter.WriteElementString(nameof(conf.ImprimeCancelAuto), conf.ImprimeCancelAuto.ToString());
                textWritter.WriteElementString(nameof(conf.Modo_AberturaGourmet), conf.Modo_AberturaGourmet.ToString());
                textWritter.WriteElementString(nameof(conf.ImprimeConferenciaAuto), conf.ImprimeConferenciaAuto.ToString());
                textWritter.WriteElementString(nameof(conf.TipoMesa_Padrao), conf.TipoMesa_Padrao.ToString());
                textWritter.WriteElementString(nameof(conf.ModoCarregamentoItem), conf.ModoCarregamentoItem.ToString());
                textWritter.WriteElementString(nameof(conf.Habilita_Leitura_Comandas), conf.Habilita_Leitura_Comandas.ToString());
                textWritter.WriteElementString(nameof(conf.Nao_Permite_Pedido_Sem_Comanda), conf.Nao_Permite_Pedido_Sem_Comanda.ToString());
                textWritter.WriteElementString(nameof(conf.Nao_Permite_Pedido_Sem_Vendedor), conf.Nao_Permite_Pedido_Sem_Vendedor.ToString());
                textWritter.WriteElementString(nameof(conf.Permite_Limpar_Pedido), conf.Permite_Limpar_Pedido.ToString());
                textWritter.WriteElementString(nameof(conf.Intervalo_Em_Minutos_Para_Limpar), conf.Intervalo_Em_Minutos_Para_Limpar.ToString());
                textWritter.WriteElementString(nameof(conf.ImprimeMovAuto), conf.ImprimeMovAuto.ToString());
                textWritter.WriteElementString(nameof(conf.OperacaoPadrao), conf.OperacaoPadrao.ToString());
                textWritter.WriteElementString(nameof(conf.ImprimeItemAuto), conf.ImprimeItemAuto.ToString());
                textWritter.WriteElementString(nameof(conf.NaoImprimirNFCeAuto), conf.NaoImprimirNFCeAuto.ToString());
                textWritter.WriteElementString(nameof(conf.SolicitaObservacaoAoLimparPedido), conf.SolicitaObservacaoAoLimparPedido.ToString());
                textWritter.WriteElementString(nameof(conf.TamanhoBotoesSistema), conf.TamanhoBotoesSistema.ToString());
                textWritter.WriteElementString(nameof(conf.ImprConferenciaDespacharDelivery), conf.ImprConferenciaDespacharDelivery.ToString());
                textWritter.WriteElementString(nameof(conf.LancarCouvertEmMesasJaAbertas), conf.LancarCouvertEmMesasJaAbertas.ToString());
                textWritter.WriteElementString(nameof(conf.NaoCobrarComissaoEmPedidos), conf.NaoCobrarComissaoEmPedidos.ToString());
                textWritter.WriteElementString(nameof(conf.SolicitaGarcom), conf.SolicitaGarcom.ToString());
                textWritter.WriteElementString(nameof(conf.SolicitaFreteAoReceber), conf.SolicitaFreteAoReceber.ToString());
                textWritter.WriteElementString(nameof(conf.ValorSangriaCaixa), conf.ValorSangriaCaixa.ToString());
                textWritter.WriteElementString(nameof(conf.PermiteMultiplasInstancias), conf.PermiteMultiplasInstancias.ToString());
                // Element names are literals from here on, and the reader uses the same literals.
                textWritter.WriteElementString("SerialPos", conf.SerialPos.ToString());
                textWritter.WriteElementString("TerminalPinpad", conf.TerminalPinpad.ToString());
                textWritter.WriteElementString("QrCodePinpad", conf.QrCodePinpad.ToString());
                textWritter.WriteElementString("SolicitarTelaComplemento", conf.SolicitarTelaComplemento.ToString());
                textWritter.WriteElementString("ImprimirDesefetivacao", conf.ImprimirDesefetivacao.ToString());
                textWritter.WriteElementString("ImpressaoComprovanteTef", conf.ImpressaoComprovanteTef.ToString());
                textWritter.WriteElementString("ImprimirQrCodeDroid", conf.ImprimirQrCodeDroid.ToString());
                textWritter.WriteElementString("ModoGourmet", conf.ModoGourmet.ToString());
                textWritter.WriteElementString("AtivarMenuFiscal", conf.AtivarMenuFiscal.ToString());
                textWritter.WriteElementString("HoraInNaoCobraComissao", conf.HoraInNaoCobraComissao.ToString());
                textWritter.WriteElementString("HoraFinNaoCobraComissao", conf.HoraFinNaoCobraComissao.ToString());
                textWritter.WriteElementString("NaoCobrarCouvertEmPedidos", conf.NaoCobrarCouvertEmPedidos.ToString());
                textWritter.WriteElementString("ModeloLeitorDigital", conf.ModeloLeitorDigital.ToString());
                textWritter.WriteElementString("PerguntarSeDesejaImprimirTicketCozinha", conf.PerguntarSeDesejaImprimirTicketCozinha.ToString());
                // Each print area becomes an Areas element with a 1-based nArea attribute and
                // three child values. IndexOf returns the first equal entry, so equal entries
                // would share a number; the reader does not read nArea.
                foreach (AreaImpressaoSaidaConfig area in conf.AreasImpressao)
                {
                    textWritter.WriteStartElement("Areas");
                    textWritter.WriteAttributeString("nArea", (conf.AreasImpressao.IndexOf(area) + 1).ToString());
                    textWritter.WriteElementString(nameof(area.AreaImpressao__Ide), area.AreaImpressao__Ide.ToString());
                    textWritter.WriteElementString(nameof(area.PrinterName), area.PrinterName.ToString());
                    textWritter.WriteElementString(nameof(area.AreaImpressao__Nome), area.AreaImpressao__Nome.ToString());
                    textWritter.WriteEndElement();
                }
                // One Setor element is written per sector Guid inside Setores; an empty list still
                // writes an empty Setores element.
                textWritter.WriteStartElement("Setores");
                foreach (var setor in conf.Setores)
                    textWritter.WriteElementString("Setor", setor.ToString());
                textWritter.WriteEndElement();
                textWritter.WriteEndElement();
                textWritter.Close();
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                if (textWritter != null)
                    textWritter.Close();
            }
        }

        /// <summary>
        /// True when the file is missing or has zero bytes; both cases are treated as needing the
        /// default file.
        /// </summary>
        private static bool validNotExistsFileTxt(String caminho) => !System.IO.File.Exists(caminho) || new System.IO.FileInfo(caminho).Length == 0;

        /// <summary>
        /// Without droid, the main path is returned as is. With droid, the file one level up is
        /// preferred; if it is missing or empty, the bin subfolder is tried. If that one is also
        /// missing or empty, the one-level-up path is returned, so the caller creates defaults
        /// there. For a base directory X, X's parent is tried first, then X/bin.
        /// </summary>
        private static string getPathConfig(bool droid)
        {
            String retorno = droid ? alternativePathGourmetConfig : pathGourmetConfig;

            if (droid && validNotExistsFileTxt(retorno))
            {
                retorno = devPathGourmetConfig;

                if (validNotExistsFileTxt(retorno))
                    return alternativePathGourmetConfig;
            }

            return retorno;
        }

        /// <summary>
        /// Builds a Gourmet_Config from the class defaults, overridden by each element found in the
        /// XML; absent elements keep the default. The file is created with defaults when missing or
        /// empty. Int32.Parse and Boolean.Parse throw on malformed text, while the later elements
        /// go through the toInt, toBool and related extensions. The method also sets the two static
        /// loading flags that get uses.
        /// </summary>
        public static Gourmet_Config readXmlGourmet_Config(bool droid = false)
        {
            Gourmet_Config obj = new Gourmet_Config();
            String pathConfig = getPathConfig(droid);

            if (validNotExistsFileTxt(pathConfig))
            {
                // An empty file is created first and then filled by geraXmlDefault, which opens
                // the same path for writing.
                System.IO.File.Create(pathConfig).Close();
                geraXmlDefault(pathConfig);
            }

            XmlDocument myLogs = new XmlDocument();
            using (StreamReader file = new StreamReader(pathConfig))
            {
                String line;
                while ((line = file.ReadLine()) != null)
                {
                }
            }
            myLogs.Load(pathConfig);
            // GetElementsByTagName searches all descendants. If the file has no element named
            // Gourmet_Config.TELA, MYlOGS[0] is null and the first lookup below throws
            // NullReferenceException.
            XmlNodeList MYlOGS = myLogs.GetElementsByTagName(Gourmet_Config.TELA);
            // Each line looks the element up and parses its text into the property only if the
            // element exists. The FilialPadrao read here is the branch that get(true) and
            // setConfig use.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.FilialPadrao))[0] != null) obj.FilialPadrao = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.FilialPadrao))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Tipo))[0] != null) obj.Tipo = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Tipo))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ModoTouch))[0] != null) obj.ModoTouch = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ModoTouch))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprimeCancelAuto))[0] != null) obj.ImprimeCancelAuto = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprimeCancelAuto))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Modo_AberturaGourmet))[0] != null) obj.Modo_AberturaGourmet = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Modo_AberturaGourmet))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprimeConferenciaAuto))[0] != null) obj.ImprimeConferenciaAuto = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprimeConferenciaAuto))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.TipoMesa_Padrao))[0] != null) obj.TipoMesa_Padrao = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.TipoMesa_Padrao))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Habilita_Leitura_Comandas))[0] != null) obj.Habilita_Leitura_Comandas = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Habilita_Leitura_Comandas))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Nao_Permite_Pedido_Sem_Comanda))[0] != null) obj.Nao_Permite_Pedido_Sem_Comanda = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Nao_Permite_Pedido_Sem_Comanda))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Nao_Permite_Pedido_Sem_Vendedor))[0] != null) obj.Nao_Permite_Pedido_Sem_Vendedor = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Nao_Permite_Pedido_Sem_Vendedor))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Permite_Limpar_Pedido))[0] != null) obj.Permite_Limpar_Pedido = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.Permite_Limpar_Pedido))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Intervalo_Em_Minutos_Para_Limpar))[0] != null) obj.Intervalo_Em_Minutos_Para_Limpar = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.Intervalo_Em_Minutos_Para_Limpar))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ModoCarregamentoItem))[0] != null) obj.ModoCarregamentoItem = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ModoCarregamentoItem))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ImprimeItemAuto))[0] != null) obj.ImprimeItemAuto = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ImprimeItemAuto))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.NaoImprimirNFCeAuto))[0] != null) obj.NaoImprimirNFCeAuto = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.NaoImprimirNFCeAuto))[0].InnerText);
            // The element's presence, not its value, sets the flag. The default file includes
            // ImprimeMovAuto, so from then on get ignores the database row for it.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ImprimeMovAuto))[0] != null)
            {
                Carregado_ImprimeMovAuto = true;
                obj.ImprimeMovAuto = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.ImprimeMovAuto))[0].InnerText);
            }
            // Same rule for OperacaoPadrao. The flag is set before parsing, so a malformed value
            // still marks the setting as loaded even though Int32.Parse then throws.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.OperacaoPadrao))[0] != null)
            {
                Carregado_OperacaoPadrao = true;
                obj.OperacaoPadrao = Int32.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.OperacaoPadrao))[0].InnerText);
            }
            // Areas are searched through the whole document. An area whose id converts to an empty
            // Guid is dropped, so a printer name without an id is not kept.
            XmlNodeList areas = myLogs.GetElementsByTagName("Areas");
            foreach (XmlElement area in areas)
            {
                AreaImpressaoSaidaConfig areaImpressaoSaida = new AreaImpressaoSaidaConfig();
                if (area.GetElementsByTagName(Tool.GETNAME((Guid i) => areaImpressaoSaida.AreaImpressao__Ide))[0] != null) areaImpressaoSaida.AreaImpressao__Ide = area.GetElementsByTagName(Tool.GETNAME((Guid i) => areaImpressaoSaida.AreaImpressao__Ide))[0].InnerText.toGuid();
                if (area.GetElementsByTagName(Tool.GETNAME((string i) => areaImpressaoSaida.PrinterName))[0] != null) areaImpressaoSaida.PrinterName = area.GetElementsByTagName(Tool.GETNAME((string i) => areaImpressaoSaida.PrinterName))[0].InnerText;
                if (area.GetElementsByTagName(Tool.GETNAME((string i) => areaImpressaoSaida.AreaImpressao__Nome))[0] != null) areaImpressaoSaida.AreaImpressao__Nome = area.GetElementsByTagName(Tool.GETNAME((string i) => areaImpressaoSaida.AreaImpressao__Nome))[0].InnerText;
                if (areaImpressaoSaida.AreaImpressao__Ide.isNotEmpty()) obj.AreasImpressao.Add(areaImpressaoSaida);
            }

            // Setor elements are collected from anywhere in the document, so their position inside
            // or outside Setores does not matter.
            XmlNodeList setores = myLogs.GetElementsByTagName("Setor");
            foreach (XmlElement setor in setores)
            {
                obj.Setores.Add(setor.InnerText.toGuid());
            }
            // When no Setor element exists, a single SetorPadrao element, if present, supplies one
            // sector; Guid.Parse throws if its text is not a Guid.
            if (obj.Setores.isEmpty() && ((XmlElement)MYlOGS[0]).GetElementsByTagName("SetorPadrao")[0] != null)
                obj.Setores.Add(Guid.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName("SetorPadrao")[0].InnerText));

            // Read here, but a database row with the same key, read later in get, replaces this
            // value.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaObservacaoAoLimparPedido))[0] != null) obj.SolicitaObservacaoAoLimparPedido = Boolean.Parse(((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaObservacaoAoLimparPedido))[0].InnerText);
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.TamanhoBotoesSistema))[0] != null) obj.TamanhoBotoesSistema = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((int i) => obj.TamanhoBotoesSistema))[0].InnerText.toInt();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprConferenciaDespacharDelivery))[0] != null) obj.ImprConferenciaDespacharDelivery = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.ImprConferenciaDespacharDelivery))[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.LancarCouvertEmMesasJaAbertas))[0] != null) obj.LancarCouvertEmMesasJaAbertas = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.LancarCouvertEmMesasJaAbertas))[0].InnerText.toBool();
            // Same overlay as above: get replaces this value when the branch has a
            // NaoCobrarComissaoEmPedidos row.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.NaoCobrarComissaoEmPedidos))[0] != null) obj.NaoCobrarComissaoEmPedidos = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.NaoCobrarComissaoEmPedidos))[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaGarcom))[0] != null) obj.SolicitaGarcom = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaGarcom))[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaFreteAoReceber))[0] != null) obj.SolicitaFreteAoReceber = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.SolicitaFreteAoReceber))[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((decimal i) => obj.ValorSangriaCaixa))[0] != null) obj.ValorSangriaCaixa = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((decimal i) => obj.ValorSangriaCaixa))[0].InnerText.toDecimal();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.PermiteMultiplasInstancias))[0] != null) obj.PermiteMultiplasInstancias = ((XmlElement)MYlOGS[0]).GetElementsByTagName(Tool.GETNAME((bool i) => obj.PermiteMultiplasInstancias))[0].InnerText.toBool();
            // String values are taken through toString on the element text; elements absent from
            // the file keep the class default.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("SerialPos")[0] != null) obj.SerialPos = ((XmlElement)MYlOGS[0]).GetElementsByTagName("SerialPos")[0].InnerText.toString();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("TerminalPinpad")[0] != null) obj.TerminalPinpad = ((XmlElement)MYlOGS[0]).GetElementsByTagName("TerminalPinpad")[0].InnerText.toString();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("QrCodePinpad")[0] != null) obj.QrCodePinpad = ((XmlElement)MYlOGS[0]).GetElementsByTagName("QrCodePinpad")[0].InnerText.toInt();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("SolicitarTelaComplemento")[0] != null) obj.SolicitarTelaComplemento = ((XmlElement)MYlOGS[0]).GetElementsByTagName("SolicitarTelaComplemento")[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("ImprimirDesefetivacao")[0] != null) obj.ImprimirDesefetivacao = ((XmlElement)MYlOGS[0]).GetElementsByTagName("ImprimirDesefetivacao")[0].InnerText.toBool();
            // ImpressaoComprovanteTef is overwritten in get when the branch has its database row.
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("ImpressaoComprovanteTef")[0] != null) obj.ImpressaoComprovanteTef = ((XmlElement)MYlOGS[0]).GetElementsByTagName("ImpressaoComprovanteTef")[0].InnerText.toInt();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("ImprimirQrCodeDroid")[0] != null) obj.ImprimirQrCodeDroid = ((XmlElement)MYlOGS[0]).GetElementsByTagName("ImprimirQrCodeDroid")[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("ModoGourmet")[0] != null) obj.ModoGourmet = ((XmlElement)MYlOGS[0]).GetElementsByTagName("ModoGourmet")[0].InnerText.toInt();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("AtivarMenuFiscal")[0] != null) obj.AtivarMenuFiscal = ((XmlElement)MYlOGS[0]).GetElementsByTagName("AtivarMenuFiscal")[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("HoraInNaoCobraComissao")[0] != null) obj.HoraInNaoCobraComissao = ((XmlElement)MYlOGS[0]).GetElementsByTagName("HoraInNaoCobraComissao")[0].InnerText.toString();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("HoraFinNaoCobraComissao")[0] != null) obj.HoraFinNaoCobraComissao = ((XmlElement)MYlOGS[0]).GetElementsByTagName("HoraFinNaoCobraComissao")[0].InnerText.toString();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("NaoCobrarCouvertEmPedidos")[0] != null) obj.NaoCobrarCouvertEmPedidos = ((XmlElement)MYlOGS[0]).GetElementsByTagName("NaoCobrarCouvertEmPedidos")[0].InnerText.toBool();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("ModeloLeitorDigital")[0] != null) obj.ModeloLeitorDigital = ((XmlElement)MYlOGS[0]).GetElementsByTagName("ModeloLeitorDigital")[0].InnerText.toInt();
            if (((XmlElement)MYlOGS[0]).GetElementsByTagName("PerguntarSeDesejaImprimirTicketCozinha")[0] != null) obj.PerguntarSeDesejaImprimirTicketCozinha = ((XmlElement)MYlOGS[0]).GetElementsByTagName("PerguntarSeDesejaImprimirTicketCozinha")[0].InnerText.toBool();
            return obj;
        }

        /// <summary>
        /// Writes a minimal configuration to caminho; readXmlGourmet_Config calls it when the file
        /// is missing or empty. It includes ImprimeMovAuto but not OperacaoPadrao, so after the
        /// first read get keeps ImprimeMovAuto from this file and still fetches OperacaoPadrao from
        /// the database. Settings not written here, such as TerminalPinpad, keep their class
        /// defaults.
        /// </summary>
        private static void geraXmlDefault(String caminho)
        {
            XmlTextWriter textWritter = new XmlTextWriter(caminho, null);
            textWritter.WriteStartDocument();
            textWritter.Formatting = Formatting.Indented;
            textWritter.WriteComment("Arquivo utilizado para configurações padrão de abertura do PDV Gourmet");
            textWritter.WriteStartElement(Gourmet_Config.TELA);
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().FilialPadrao)), "1");
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().Tipo)), "2");
            // The lowercase true and false strings parse with Boolean.Parse, which ignores case.
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().ModoTouch)), "true");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().ImprimeCancelAuto)), "false");
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().Modo_AberturaGourmet)), "1".ToString());
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().TipoMesa_Padrao)), "1".ToString());
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().ModoCarregamentoItem)), "1".ToString());
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().Habilita_Leitura_Comandas)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().Nao_Permite_Pedido_Sem_Comanda)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().Nao_Permite_Pedido_Sem_Vendedor)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().Permite_Limpar_Pedido)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().ImprimeConferenciaAuto)), "false");
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().ImprimeItemAuto)), "1".ToString());
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().ImprimeMovAuto)), "1".ToString());
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().SolicitaObservacaoAoLimparPedido)), "false");
            textWritter.WriteElementString((Tool.GETNAME((int i) => new Gourmet_Config().TamanhoBotoesSistema)), "0");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().ImprConferenciaDespacharDelivery)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().NaoCobrarComissaoEmPedidos)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().SolicitaGarcom)), "false");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().SolicitaFreteAoReceber)), "false");
            textWritter.WriteElementString((Tool.GETNAME((decimal i) => new Gourmet_Config().ValorSangriaCaixa)), "0");
            textWritter.WriteElementString((Tool.GETNAME((bool i) => new Gourmet_Config().PermiteMultiplasInstancias)), "true");
            textWritter.WriteElementString("SolicitarTelaComplemento", "false");
            textWritter.WriteElementString("AtivarMenuFiscal", "false");
            // The two elements after this are written inside Setores, and the last WriteEndElement
            // closes Setores. The reader still finds them because its lookups search all
            // descendants.
            textWritter.WriteStartElement("Setores");

            textWritter.WriteElementString("NaoCobrarCouvertEmPedidos", "false");
            textWritter.WriteElementString("PerguntarSeDesejaImprimirTicketCozinha", "false");
            textWritter.WriteEndElement();

            // Close also ends the root element left open, completing the document before the file
            // is closed.
            textWritter.Close();
        }

        /// <summary>
        /// Reads the default branch from the main XML path on every call, creating the default file
        /// if needed; with the default file it returns 1.
        /// </summary>
        public static int getFilialPadrao()
        {
            Gourmet_Config config = readXmlGourmet_Config(false);
            return config.FilialPadrao;
        }
    }
}
