/*
 * Holds the settings for a set of external sync integrations. ModoSincronizacao is a bit set:
 * setModoSync builds it from a base mode plus one flag per integration, and the is* properties
 * test single flags of it. Persisted keys (Guid __Ide, int or string __Codigo, URLs, intervals)
 * sit next to [JsonIgnore] entity objects. Those objects must be loaded elsewhere, except where a
 * key property reads and writes through the object itself. The constructor calls every reset*
 * method so those objects exist before any key is read or set. Sync getters hand back stored
 * timestamps moved back one hour. URL getters fall back to built-in endpoints when nothing is
 * stored.
 */
using Entity.Enumerators.BridgeEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Util;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.MibeVioEnumerators;
using ImendesEnumerators = Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;

namespace Entity.Configs
{
    /// <summary>
    /// Newtonsoft.Json serializes only the properties without [JsonIgnore]. Ignored ones, such as
    /// Token, every *LastSync value except CresceVendasLastSync, and the loaded entity objects,
    /// exist only in memory. After a round trip they hold whatever the constructor set.
    /// </summary>
    public class Bridge_Config : BaseConfig<Bridge_Config>
    {
        /// <summary>
        /// Supplies the key that the BaseConfig&lt;Bridge_Config&gt; base class declares as
        /// overridable.
        /// </summary>
        public override string Tela => "BRIDGE_CONFIG";

        #region ConfigsGerais
        public int ModoAbertura { get; set; }
        /// <summary>
        /// A bit set of ModoSync flags, written in one pass by setModoSync and read through
        /// containsBitwise by isBridge, isMultiNf, isIfood and the other is* properties.
        /// </summary>
        public int ModoSincronizacao { get; set; }

        [JsonIgnore]
        public Guid Token { get; set; }

        [JsonIgnore]
        public DateTime DataAtivacao { get; set; }

        /// <summary>
        /// Newtonsoft.Json runs this public parameterless constructor before applying JSON values.
        /// The objects created here are therefore already in place when pass-through setters such
        /// as FormaPagamentoCreditoClienteCcmPedido__Codigo receive their stored value.
        /// </summary>
        public Bridge_Config()
        {
            FilialPadrao = 0;
            ModoAbertura = 0;
            Ativado = false;
            // .Date keeps only the date part of the default timestamp, unlike the *LastSync
            // fields, which keep the full value.
            DataAtivacao = Tool.getDefaultDateTime().Date;
            ModoSincronizacao = (int)ModoSync.None;
            FilialPadraoObj = new Filial();

            // Each reset method sets its group's defaults and, for several groups, creates the
            // child objects that pass-through properties dereference. Removing one of these calls
            // would make deserializing that group's keys throw.
            resetBridgeProperties();
            resetMultiNfProperties();
            resetIfoodProperties();
            resetMercosProperties();
            resetScanntechProperties();
            resetCcmPedidoProperties();
            resetTelriBexProperties();
            resetMdeProperties();
            resetNuvemShopProperties();
            resetImendesProperties();
            resetBotXmlProperties();
            resetCalvaTroProperties();
            resetCresceVendasProperties();
            resetGalnoViaProperties();

            TabelaSyncBridge = (int)TabelaBridge.Todos;
            ListaBridgeConfigIFood = new List<BridgeConfigIFood>();
        }

        public int Matriz { get; set; }
        public int FilialPadrao { get; set; }
        public int IntervaloAtualizacaoBridge { get; set; }
        public int TabelaSyncBridge { get; set; }

        [JsonIgnore]
        public DateTime BridgeLastSync { get; set; }

        [JsonIgnore]
        public bool isBridge => ModoSincronizacao.containsBitwise(ModoSync.Pdv.toInt()) || ModoSincronizacao.containsBitwise(ModoSync.MultiLoja.toInt());

        [JsonIgnore]
        public DateTime MercosLastSync { get; set; }


        [JsonIgnore]
        public DateTime IfoodLastSync { get; set; }


        [JsonIgnore]
        public DateTime CcmPedidoLastSync { get; set; }


        [JsonIgnore]
        public DateTime TelriBexLastSync { get; set; }


        [JsonIgnore]
        public DateTime MDeLastSync { get; set; }


        [JsonIgnore]
        public DateTime NuvemShopLastSync { get; set; }


        [JsonIgnore]
        public DateTime ImendesLastSync { get; set; }


        [JsonIgnore]
        public bool BridgeError { get; set; }

        #endregion

        #region MapaComissao
        [JsonIgnore]
        public bool Ativado { get; set; }
        #endregion

        #region MultiNf
        public int IntervaloAtualizacaoMultiNf { get; set; }

        [JsonIgnore]
        public bool isMultiNf => ModoSincronizacao.containsBitwise(ModoSync.MultiNf.toInt());
        #endregion

        #region Ifood
        public int IntervaloAtualizacaoIfood { get; set; }
        public Guid TabelaPrecoIfood__Ide { get; set; }
        public Guid FuncionarioIfood__Ide { get; set; }
        public int OperacaoIfood__Codigo { get; set; }
        public string ProdutoIfood__Codigo { get; set; }
        public Guid IfoodOnline { get; set; }
        public Guid IfoodDinheiro { get; set; }
        public Guid IfoodCreditoOffline { get; set; }
        public Guid IfoodDebitoOffline { get; set; }
        public Guid IfoodPix { get; set; }
        public Guid IfoodOutrosOffline { get; set; }
        public Guid IfoodCupom { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodOnline { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodDinheiro { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodCredito { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodDebito { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodPix { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodOutros { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoIfoodCupom { get; set; }


        [JsonIgnore]
        public bool isIfood => ModoSincronizacao.containsBitwise(ModoSync.Ifood.toInt());

        [JsonIgnore]
        public bool isMultiLoja => ModoSincronizacao.containsBitwise(ModoSync.MultiLoja.toInt());

        [JsonIgnore]
        public Filial FilialPadraoObj { get; set; }

        [JsonIgnore]
        public Funcionario FuncionarioIfood { get; set; }

        [JsonIgnore]
        public Produto ProdutoIfood { get; set; }

        [JsonIgnore]
        public Operacao OperacaoIfood { get; set; }

        [JsonIgnore]
        public TabelaPreco TabelaPrecoIfood { get; set; }

        #endregion

        #region Mercos
        public int IntervaloAtualizacaoMercos { get; set; }
        public string UrlBaseIntegracaoMercos { get; set; }

        [JsonIgnore]
        public bool isMercos => ModoSincronizacao.containsBitwise(ModoSync.Mercos.toInt());

        #endregion

        #region Scanntech
        public int IdEmpresaScanntech { get; set; }
        public int IntervaloAtualizacaoScanntech { get; set; }

        [JsonIgnore]
        public DateTime ScanntechLastSync { get; set; }

        [JsonIgnore]
        public DateTime ScanntechLastSyncFechamento { get; set; }

        [JsonIgnore]
        public DateTime ScanntechLastSyncReenvio { get; set; }
        /// <summary>
        /// Holds several URLs in one string, one per line. getUrlsScanntech splits it with
        /// Environment.NewLine.
        /// </summary>
        public string UrlsScanntech { get; set; }
        public Guid TabelaPromocaoScanntech { get; set; }

        [JsonIgnore]
        public bool isScanntech => ModoSincronizacao.containsBitwise(ModoSync.ScannTech.toInt());

        #endregion

        #region CCMPedido
        public int IntervaloAtualizacaoCcmPedido { get; set; }
        public string TokenCcmPedido { get; set; }
        public string UrlBaseIntegracaoCcmPedido { get; set; }
        public string UrlMensageiroCcmPedido { get; set; }
        public Guid VendedorCcm__Ide { get; set; }
        public int OperacaoCcm__Codigo { get; set; }
        public Guid TabelaCcm__Ide { get; set; }
        public string ProdutoParteCcm__Codigo { get; set; }
        public string FormaPgtoOnlineCcm__Codigo { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoCreditoClienteCcmPedido { get; set; }
        /// <summary>
        /// Only the Codigo of the ignored FormaPagamentoCreditoClienteCcmPedido object is
        /// serialized. resetCcmPedidoProperties creates that object. Replacing it with null makes
        /// both this getter and this setter throw NullReferenceException.
        /// </summary>
        public string FormaPagamentoCreditoClienteCcmPedido__Codigo
        {
            get => FormaPagamentoCreditoClienteCcmPedido.Codigo;
            set => FormaPagamentoCreditoClienteCcmPedido.Codigo = value;
        }

        [JsonIgnore]
        public bool isCcmPedido => ModoSincronizacao.containsBitwise(ModoSync.CcmPedido.toInt());
       
        [JsonIgnore]
        public Funcionario VendedorCcm { get; set; }
        
        [JsonIgnore]
        public TabelaPreco TabelaCcm { get; set; }
        
        [JsonIgnore]
        public Operacao OperacaoCcm { get; set; }
        
        [JsonIgnore]
        public Produto ProdutoParteCcm { get; set; }
        
        [JsonIgnore]
        public FormaPagamento FormaPgtoOnlineCcm { get; set; }
        #endregion

        #region TelriBex
        public int IntervaloAtualizacaoTelriBex { get; set; }
        public string TokenTelriBex { get; set; }
        public Guid VendedorTelriBex__Ide { get; set; }
        public int OperacaoTelriBex__Codigo { get; set; }
        public Guid TabelaTelriBex__Ide { get; set; }
        public string ProdutoParteTelriBex__Codigo { get; set; }
        public string FormaPgtoOnlineTelriBex__Codigo { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoCreditoClienteTelriBex { get; set; }
        /// <summary>
        /// This property reads and writes through FormaPagamentoCreditoClienteTelriBex, which
        /// resetTelriBexProperties creates. The object must not be null when this runs, or
        /// serialization and deserialization will throw.
        /// </summary>
        public string FormaPagamentoCreditoClienteTelriBex__Codigo
        {
            get => FormaPagamentoCreditoClienteTelriBex.Codigo;
            set => FormaPagamentoCreditoClienteTelriBex.Codigo = value;
        }

        [JsonIgnore]
        public bool isTelriBex => ModoSincronizacao.containsBitwise(ModoSync.TelriBex.toInt());

        [JsonIgnore]
        public Funcionario VendedorTelriBex { get; set; }


        [JsonIgnore]
        public TabelaPreco TabelaTelriBex { get; set; }


        [JsonIgnore]
        public Operacao OperacaoTelriBex { get; set; }


        [JsonIgnore]
        public Produto ProdutoParteTelriBex { get; set; }


        [JsonIgnore]
        public FormaPagamento FormaPgtoOnlineTelriBex { get; set; }

        public bool InativarProdutosSemEstoqueTelriBex { get; set; }
        public bool ImportarPedidosComoNaoEfetivadosTelriBex { get; set; }
        public string UrlBaseIntegracaoTelriBex { get; set; }
        #endregion

        #region MDe
        public int IntervaloAtualizacaoMDe { get; set; }

        [JsonIgnore]
        public bool isMDe => ModoSincronizacao.containsBitwise(ModoSync.Mde.toInt());
        #endregion

        #region NuvemShop
        [JsonIgnore]
        public string AccessTokenNuvemShop { get; set; }
        public string UrlBaseIntegracaoNuvemShop { get; set; }
        public string UrlTokenIntegracaoNuvemShop { get; set; }

        [JsonIgnore]
        public string UserIdNuvemShop { get; set; }
        public Guid TabelaPrecoNuvemShop__Ide { get; set; }
        /// <summary>
        /// This key and CodigoOperacaoPadraoNuvemShop are stored inside the two objects below.
        /// Field initializers create those objects before the constructor body runs.
        /// resetNuvemShopProperties never replaces them, so these values survive that reset.
        /// </summary>
        public Guid FuncionarioNuvemShop__Ide
        {
            get => FuncionarioNuvemShop.Ide;
            set => FuncionarioNuvemShop.Ide = value;
        }
        public int CodigoOperacaoPadraoNuvemShop
        {
            get => OperacaoPadraoNuvemShop.Codigo;
            set => OperacaoPadraoNuvemShop.Codigo = value;
        }

        /// <summary>
        /// A public field, not a property. It is still excluded from JSON by [JsonIgnore], and its
        /// Ide is persisted through FuncionarioNuvemShop__Ide.
        /// </summary>
        [JsonIgnore]
        public Funcionario FuncionarioNuvemShop = new Funcionario();

        [JsonIgnore]
        public Operacao OperacaoPadraoNuvemShop = new Operacao();
        public int IntervaloAtualizacaoNuvemShop { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopDinheiro { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopCartaoCredito { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopCartaoDebito { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopContaBancaria { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopBoleto { get; set; }

        [JsonIgnore]
        public FormaPagamento FormaPagamentoNuvemShopOutros { get; set; }

        /// <summary>
        /// Unlike the objects above, these Guid keys are plain properties. Resolving them into the
        /// FormaPagamentoNuvemShop* objects happens outside this class.
        /// </summary>
        public Guid FormaPagamentoNuvemShopDinheiroIde { get; set; }
        public Guid FormaPagamentoNuvemShopCartaoCreditoIde { get; set; }
        public Guid FormaPagamentoNuvemShopCartaoDebitoIde { get; set; }
        public Guid FormaPagamentoNuvemShopContaBancariaIde { get; set; }
        public Guid FormaPagamentoNuvemShopBoletoIde { get; set; }
        public Guid FormaPagamentoNuvemShopOutrosIde { get; set; }
        public bool NuvemShopEfetivaSemEstoque { get; set; }



        [JsonIgnore]
        public bool isNuvemShop => ModoSincronizacao.containsBitwise(ModoSync.NuvemShop.toInt());
        #endregion

        #region Imendes
        public string UrlBaseIntegracaoImendes { get; set; }
        public string UrlBaseIntegracaoImendesV30 { get; set; }

        [JsonIgnore]
        public bool isImendes => ModoSincronizacao.containsBitwise(ModoSync.Imendes.toInt());
        public string HorarioSincronizarImendes { get; set; }
        public int DiaSemanaSincronizarImendes { get; set; }
        public int LimiteItensImendes { get; set; }
        public int TimeoutImendes { get; set; }
        public int UfsImendes { get; set; }

        [JsonIgnore]
        public Operacao OperacaoVendaImendes { get; set; }
        /// <summary>
        /// Reads and writes OperacaoVendaImendes.Codigo. The same holds for
        /// OperacaoCompraPadraoImendes with OperacaoCompraImendes. resetImendesProperties replaces
        /// both objects, so after a reset these codes read whatever a new Operacao holds.
        /// </summary>
        public int OperacaoVendaPadraoImendes
        {
            get => OperacaoVendaImendes.Codigo;
            set => OperacaoVendaImendes.Codigo = value;
        }

        [JsonIgnore]
        public Operacao OperacaoCompraImendes { get; set; }
        public int OperacaoCompraPadraoImendes
        {
            get => OperacaoCompraImendes.Codigo;
            set => OperacaoCompraImendes.Codigo = value;
        }

        public int CfopVendaImendes { get; set; }
        public int CfopCompraImendes { get; set; }
        public int CaracteristicaTributariaImendes { get; set; }
        public int FinalidadeImendes { get; set; }
        public int CaracteristicaTributariaImendesCompra { get; set; }
        public int FinalidadeImendesCompra { get; set; }
        public int VersaoImendes { get; set; }
        #endregion

        #region GalnoVia
        public BridgeConfigGalnoVia BridgeConfigGalnoVia { get; set; }

        [JsonIgnore]
        public DateTime GalnoViaLastSync { get; set; }

        [JsonIgnore]
        public bool isGalnoVia => ModoSincronizacao.containsBitwise(ModoSync.GalnoVia.toInt());
        #endregion

        #region BridgeConfigIFood
        /// <summary>
        /// Starts as an empty list from the constructor. listBridgeConfigIFoodsOnlyAtivo filters it
        /// by Status.
        /// </summary>
        public List<BridgeConfigIFood> ListaBridgeConfigIFood { get; set; }
        #endregion

        #region BotXML
        public BridgeConfigBotXml BridgeConfigBotXml { get; set; }
        public string UrlBaseIntegracaoSieg { get; set; }
        public string UrlBaseIntegracaoQuestor { get; set; }

        [JsonIgnore]
        public DateTime BotXmlLastSync { get; set; }
        #endregion

        #region CalvaTro
        public BridgeConfigCalvaTro BridgeConfigCalvaTro { get; set; }

        [JsonIgnore]
        public DateTime CalvaTroLastSync { get; set; }
        #endregion

        #region Cresce Vendas
        public BridgeConfigCresceVendas BridgeConfigCresceVendas { get; set; }

        public DateTime CresceVendasLastSync { get; set; }
        #endregion

        #region BotXML
        public void resetBotXmlProperties()
        {
            // Replaces the nested BotXml settings object as a whole, so every value inside it
            // returns to that type's own defaults.
            BridgeConfigBotXml = new BridgeConfigBotXml();
            UrlBaseIntegracaoSieg = string.Empty;
            UrlBaseIntegracaoQuestor = string.Empty;
            BotXmlLastSync = Tool.getDefaultDateTime();
        }

        [JsonIgnore]
        public bool isBotXml => ModoSincronizacao.containsBitwise(ModoSync.BotXml.toInt());
        #endregion

        #region CalvaTro
        public void resetCalvaTroProperties()
        {
            BridgeConfigCalvaTro = new BridgeConfigCalvaTro();
            CalvaTroLastSync = Tool.getDefaultDateTime();
        }
        /// <summary>
        /// Unlike the neighbouring flag properties, this one carries no [JsonIgnore], so
        /// Newtonsoft.Json writes it out as a read-only value. It is computed from
        /// ModoSincronizacao, so it cannot be restored from JSON.
        /// </summary>
        public bool isCalvaTro => ModoSincronizacao.containsBitwise(ModoSync.CalvaTro.toInt());
        #endregion

        #region GalnoVia
        public void resetGalnoViaProperties()
        {
            BridgeConfigGalnoVia = new BridgeConfigGalnoVia();
            GalnoViaLastSync = Tool.getDefaultDateTime();
        }
        #endregion

        #region Cresce Vendas
        public void resetCresceVendasProperties()
        {
            BridgeConfigCresceVendas = new BridgeConfigCresceVendas();
            CresceVendasLastSync = Tool.getDefaultDateTime();
        }
        public bool isCresceVendas => ModoSincronizacao.containsBitwise(ModoSync.CresceVendas.toInt());
        #endregion

        #region Metodos
        /// <summary>
        /// Rebuilds ModoSincronizacao from scratch: the base mode, then one flag per true argument.
        /// A false argument drops that integration even if it was enabled before. The order of the
        /// if blocks does not change the result.
        /// </summary>
        public void setModoSync(
            int modoBridge,
            bool multiNf,
            bool iFood,
            bool mercos,
            bool scanntech,
            bool ccmPedido,
            bool mde,
            bool nuvemShop,
            bool imendes,
            bool galnoVia,
            bool telriBex,
            bool botXml,
            bool calvaTro,
            bool cresceVendas)
        {
            // Starting from ModoSync.None discards every earlier flag, so the stored value is
            // always the full set passed in this call.
            ModoSincronizacao = (int)ModoSync.None;
            // Flags are combined by addition. The result matches a bitwise OR only if modoBridge
            // contains none of the flags added below and each flag is a distinct bit. An
            // overlapping bit would carry into a different bit.
            ModoSincronizacao += modoBridge;

            if (multiNf)
                ModoSincronizacao += ModoSync.MultiNf.toInt();

            if (iFood)
                ModoSincronizacao += ModoSync.Ifood.toInt();

            if (mercos)
                ModoSincronizacao += ModoSync.Mercos.toInt();

            if (scanntech)
                ModoSincronizacao += ModoSync.ScannTech.toInt();

            if (ccmPedido)
                ModoSincronizacao += ModoSync.CcmPedido.toInt();

            if (telriBex)
                ModoSincronizacao += ModoSync.TelriBex.toInt();

            if (mde)
                ModoSincronizacao += ModoSync.Mde.toInt();

            if (nuvemShop)
                ModoSincronizacao += ModoSync.NuvemShop.toInt();

            if (imendes)
                ModoSincronizacao += ModoSync.Imendes.toInt();

            if (galnoVia)
                ModoSincronizacao += ModoSync.GalnoVia.toInt();

            if (botXml)
                ModoSincronizacao += ModoSync.BotXml.toInt();

            if (calvaTro)
                ModoSincronizacao += ModoSync.CalvaTro.toInt();

            if (cresceVendas)
                ModoSincronizacao += ModoSync.CresceVendas.toInt();
        }
        public void resetBridgeProperties()
        {
            Matriz = 0;
            IntervaloAtualizacaoBridge = 0;
            BridgeLastSync = Tool.getDefaultDateTime();
        }
        /// <summary>
        /// This group resets only its interval. isMultiNf depends solely on ModoSincronizacao,
        /// which this reset does not touch.
        /// </summary>
        public void resetMultiNfProperties() => IntervaloAtualizacaoMultiNf = 0;
        public void resetMercosProperties()
        {
            IntervaloAtualizacaoMercos = 0;
            MercosLastSync = Tool.getDefaultDateTime();
            UrlBaseIntegracaoMercos = string.Empty;
        }
        public void resetIfoodProperties()
        {
            IntervaloAtualizacaoIfood = 0;
            IfoodLastSync = Tool.getDefaultDateTime();
            // Chained assignment: both Guid keys become Guid.Empty.
            FuncionarioIfood__Ide = TabelaPrecoIfood__Ide = Guid.Empty;
            OperacaoIfood__Codigo = 0;
            ProdutoIfood__Codigo = string.Empty;
            IfoodOnline = IfoodDinheiro = IfoodCreditoOffline = IfoodDebitoOffline = IfoodPix = IfoodOutrosOffline = IfoodCupom = Guid.Empty;
            // New empty entities replace anything loaded earlier. Callers must load them again
            // from the __Ide and __Codigo keys after a reset.
            TabelaPrecoIfood = new TabelaPreco();
            FuncionarioIfood = new Funcionario();
            OperacaoIfood = new Operacao();
            ProdutoIfood = new Produto();
        }
        public void resetScanntechProperties()
        {
            IdEmpresaScanntech = 0;
            IntervaloAtualizacaoScanntech = 0;
            ScanntechLastSync = Tool.getDefaultDateTime();
            ScanntechLastSyncFechamento = Tool.getDefaultDateTime();
            ScanntechLastSyncReenvio = Tool.getDefaultDateTime();
            UrlsScanntech = string.Empty;
            TabelaPromocaoScanntech = Guid.Empty;
        }
        public void resetCcmPedidoProperties()
        {
            IntervaloAtualizacaoCcmPedido = OperacaoCcm__Codigo = 0;
            TokenCcmPedido = UrlBaseIntegracaoCcmPedido = UrlMensageiroCcmPedido = ProdutoParteCcm__Codigo = FormaPgtoOnlineCcm__Codigo = string.Empty;
            // This object must exist before FormaPagamentoCreditoClienteCcmPedido__Codigo is used.
            // The trailing empty statement has no effect.
            FormaPagamentoCreditoClienteCcmPedido = new FormaPagamento(); ;
            CcmPedidoLastSync = Tool.getDefaultDateTime();
            VendedorCcm__Ide = TabelaCcm__Ide = Guid.Empty;
        }
        public void resetTelriBexProperties()
        {
            IntervaloAtualizacaoTelriBex = OperacaoTelriBex__Codigo = 0;
            TokenTelriBex = ProdutoParteTelriBex__Codigo = FormaPgtoOnlineTelriBex__Codigo = UrlBaseIntegracaoTelriBex = string.Empty;
            FormaPagamentoCreditoClienteTelriBex = new FormaPagamento(); ;
            TelriBexLastSync = Tool.getDefaultDateTime();
            VendedorTelriBex__Ide = TabelaTelriBex__Ide = Guid.Empty;
            // Chained assignment clears both boolean options. UrlBaseIntegracaoTelriBex is cleared
            // above, so getUrlBaseIntegracaoTelriBex falls back to its built-in endpoint.
            InativarProdutosSemEstoqueTelriBex = ImportarPedidosComoNaoEfetivadosTelriBex = false;
        }
        public void resetMdeProperties()
        {
            IntervaloAtualizacaoMDe = 0;
            MDeLastSync = Tool.getDefaultDateTime();
        }
        public void resetNuvemShopProperties()
        {
            // AccessTokenNuvemShop and UserIdNuvemShop are [JsonIgnore], so this reset and the
            // constructor are their only sources of a starting value. The payment Ide keys,
            // NuvemShopEfetivaSemEstoque and the two field objects are not reset here.
            UrlBaseIntegracaoNuvemShop = UrlTokenIntegracaoNuvemShop = AccessTokenNuvemShop = UserIdNuvemShop = string.Empty;
            NuvemShopLastSync = Tool.getDefaultDateTime();
            TabelaPrecoNuvemShop__Ide = Guid.Empty;
            // Unlike the other groups, whose intervals reset to 0, this interval defaults to 30.
            IntervaloAtualizacaoNuvemShop = 30;

        }
        /// <summary>
        /// Splitting with StringSplitOptions.None keeps empty entries. "a" + NewLine + NewLine +
        /// "b" gives ["a", "", "b"], and an empty UrlsScanntech gives a one-item list holding "".
        /// Lines separated by a newline that differs from Environment.NewLine stay joined in one
        /// item.
        /// </summary>
        public List<string> getUrlsScanntech() => UrlsScanntech.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
        public void resetImendesProperties()
        {
            UrlBaseIntegracaoImendes = UrlBaseIntegracaoImendesV30 = string.Empty;
            // Fixed defaults for the schedule time, item limit and timeout. UfsImendes and
            // DiaSemanaSincronizarImendes start at 0.
            HorarioSincronizarImendes = "12:00";
            LimiteItensImendes = 500;
            TimeoutImendes = 5;
            UfsImendes = 0;
            DiaSemanaSincronizarImendes = 0;
            OperacaoCompraImendes = new Operacao();
            OperacaoVendaImendes = new Operacao();
            ImendesLastSync = Tool.getDefaultDateTime();
            CfopCompraImendes = CfopVendaImendes = 0;
            // The sale-side and purchase-side tax characteristic and purpose get different
            // defaults, so both pairs need setting for a non-default setup.
            CaracteristicaTributariaImendes = (int)ImendesEnumerators.CaracteristicaTributariaDestinoImendesEnumerator.PessoaFisicaNaoContribuinteDoIcms;
            FinalidadeImendes = (int)ImendesEnumerators.FinalidadeDestinoImendesEnumerator.UsoConsumoOuAtivoImobilizado;
            CaracteristicaTributariaImendesCompra = (int)ImendesEnumerators.CaracteristicaTributariaDestinoImendesEnumerator.Varejista;
            FinalidadeImendesCompra = (int)ImendesEnumerators.FinalidadeDestinoImendesEnumerator.Revenda;
            // Defaulting to V20 makes getUrlBaseIntegracaoImendes return the V20 endpoint until
            // VersaoImendes is changed.
            VersaoImendes = (int)ImendesEnumerators.VersaoImendesEnumerator.ImendesV20;
        }

        /// <summary>
        /// A timestamp that isDefaultDate accepts, such as the value the reset methods store,
        /// passes through unchanged, which marks a first sync. Any other value is moved back one
        /// hour, so a stored 10:30 gives 09:30 and the next sync window overlaps the previous one
        /// by an hour.
        /// </summary>
        private DateTime formatDateForSync(DateTime lastSync)
        {
            return lastSync.isDefaultDate() ? lastSync : lastSync.AddHours(-1);
        }

        /// <summary>
        /// This getter and the ones below return the adjusted value. The raw timestamp stays in the
        /// matching *LastSync property. ScanntechLastSyncFechamento, ScanntechLastSyncReenvio and
        /// MDeLastSync have no adjusted getter here.
        /// </summary>
        public DateTime getBridgeLastSync()
        {
            return formatDateForSync(BridgeLastSync);
        }

        public DateTime getMercosLastSync()
        {
            return formatDateForSync(MercosLastSync);
        }

        public DateTime getIfoodLastSync()
        {
            return formatDateForSync(IfoodLastSync);
        }

        public DateTime getScanntechLastSync()
        {
            return formatDateForSync(ScanntechLastSync);
        }

        public DateTime getCcmPedidoLastSync()
        {
            return formatDateForSync(CcmPedidoLastSync);
        }

        public DateTime getTelriBexLastSync()
        {
            return formatDateForSync(TelriBexLastSync);
        }
        public DateTime getNuvemShopLastSync()
        {
            return formatDateForSync(NuvemShopLastSync);
        }
        public DateTime getGalnoViaLastSync()
        {
            return formatDateForSync(GalnoViaLastSync);
        }
        public DateTime getImendesLastSync()
        {
            return formatDateForSync(ImendesLastSync);
        }
        public DateTime getBotXmlLastSync()
        {
            return formatDateForSync(BotXmlLastSync);
        }
        public DateTime getCalvaTroLastSync()
        {
            return formatDateForSync(CalvaTroLastSync);
        }
        public DateTime getCresceVendasLastSync()
        {
            return formatDateForSync(CresceVendasLastSync);
        }
        /// <summary>
        /// Builds a new list on each call holding only entries whose Status passes isNotApagado.
        /// Changes to the returned list do not affect ListaBridgeConfigIFood.
        /// </summary>
        public List<BridgeConfigIFood> listBridgeConfigIFoodsOnlyAtivo() => ListaBridgeConfigIFood.Where(i => i.Status.isNotApagado()).ToList();

        /// <summary>
        /// Each URL getter on the following lines returns the stored value unless isEmpty reports
        /// it empty. In that case it returns the built-in endpoint, so clearing a URL field
        /// restores the default.
        /// </summary>
        public string getUrlBaseIntegracaoCcmPedido() => UrlBaseIntegracaoCcmPedido.isEmpty() ? "http://api.ccmpedidoonline.com.br/wsccm_v2.php?token=" : UrlBaseIntegracaoCcmPedido;
        public string getUrlMensageiroCcmPedido() => UrlMensageiroCcmPedido.isEmpty() ? "https://api.ccmpedidoonline.com.br/wsMensageiro.php?token=" : UrlMensageiroCcmPedido;
        public string getUrlBaseIntegracaoMercos() => UrlBaseIntegracaoMercos.isEmpty() ? "https://app.mercos.com/api/" : UrlBaseIntegracaoMercos;
        public string getUrlBaseIntegracaoNuvemShop() => UrlBaseIntegracaoNuvemShop.isEmpty() ? "https://api.tiendanube.com/v1" : UrlBaseIntegracaoNuvemShop;
        public string getUrlTokenIntegracaoNuvemShop() => UrlTokenIntegracaoNuvemShop.isEmpty() ? "https://www.tiendanube.com/apps/authorize/token" : UrlTokenIntegracaoNuvemShop;
        public string getUrlBaseIntegracaoImendesV20() => UrlBaseIntegracaoImendes.isEmpty() ? "http://consultatributos.com.br:8080/api/v1/public/" : UrlBaseIntegracaoImendes;
        public string getUrlBaseIntegracaoImendesV30() => UrlBaseIntegracaoImendesV30.isEmpty() ? "https://consultatributos.com.br:8443/api/v3/public/" : UrlBaseIntegracaoImendesV30;
        /// <summary>
        /// Any VersaoImendes other than ImendesV20 selects the V30 URL, including values outside
        /// the enumerator.
        /// </summary>
        public string getUrlBaseIntegracaoImendes() => isVersaoImendesV20() ? getUrlBaseIntegracaoImendesV20() : getUrlBaseIntegracaoImendesV30();
        public string getUrlBaseIntegracaoSieg() => UrlBaseIntegracaoSieg.isEmpty() ? "https://api.sieg.com/api/v1/" : UrlBaseIntegracaoSieg;
        public string getUrlBaseIntegracaoQuestor() => UrlBaseIntegracaoQuestor.isEmpty() ? "https://syn.questor.com.br/api/v2" : UrlBaseIntegracaoQuestor;
        public string getUrlBaseIntegracaoTelriBex() => UrlBaseIntegracaoTelriBex.isEmpty() ? "https://api.telribex.com.br/Api/TelriBex/" : UrlBaseIntegracaoTelriBex;
        /// <summary>
        /// Compares the stored int with the V20 member of the version enumerator.
        /// </summary>
        public bool isVersaoImendesV20() => VersaoImendes.Equals((int)ImendesEnumerators.VersaoImendesEnumerator.ImendesV20);
        #endregion
    }
}
