using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.View.FeriadosViewModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using CatracaEnumerators = Entity.Enumerators.CatracaEnumerators;

namespace Entity
{
    /// <summary>
    /// Classe singleton que representa login
    /// - será utilizado para toda logica usuario.
    /// </summary>
    public class Login
    {
        /// <summary>The kinds of print this machine has a printer configured for (Impressoras).</summary>
        public enum NomeImpressoraConfig { TICKET, NFCE, CFE, ETIQUETA, FECHAMENTO_CAIXA, CARNE, GAVETA }

        /// <summary>
        /// Coleção que representa os feriados dos ultimos
        /// tres anos.
        /// </summary>
        public List<FeriadoViewModel> Feriados { get; set; }

        /// <summary>
        /// Read by Impressoras.getPathConfig to choose which directory the settings file comes
        /// from.
        /// </summary>
        public Boolean isWebService { get; set; } = false;
        /// <summary>
        /// Representa se a aplicção está rodando em modo bridge
        /// </summary>
        public Boolean ModoBridge { get; set; }
        /// <summary>
        /// Verifica se está rodando em modo não bridge
        /// </summary>
        public Boolean isNotModoBridge => !ModoBridge;
        /// <summary>
        /// Faz referencia ao Sync - modo anterior de Bridge
        /// </summary>
        public Boolean IsSyncBridge { get; set; }
        /// <summary>
        /// Representa se a aplicação está rodando como um servidor bridge
        /// </summary>
        public Boolean BridgeServer { get; set; }
        /// <summary>
        /// Perguntar se a instancia possui uma configuração bridge. Seja ela syncbridge, modo bridge ou bridge server.
        /// </summary>
        public Boolean BridgeOn { get { return ModoBridge || BridgeServer; } }

        /// <summary>
        /// A shared lock object for callers; the instance getter does not use it.
        /// </summary>
        public readonly Object mutex = new Object();
        /// <summary>
        /// Created lazily by get with no locking, so two threads reading get for the first time at
        /// once can each build an instance.
        /// </summary>
        static Login lu_instance;
        private Entity.Parameter.BuscaVendaParameter buscaVendaPdvGourmetParameter;

        /// <summary>
        /// Construtor privado que limpa propriedades da instancia
        /// </summary>
        private Login()
        {
            ModoBridge = false;
            IsSyncBridge = false;
            BridgeServer = false;
            Last_Search_Prod = string.Empty;
            DataLogin = DateTime.Now;
            TipoSerial = Keys.TIPO_SERIAL.MIBEVIO;
            TabelaPrecoConfig = new Tabela_Preco_Config();
            CaixaMov = new Financeiro_Caixa_Mov();
            FaturamentoPendente = false;
            AtivarContingenciaNFe = false;
            CustomConnectionTimeOut = 0;
            ConfiguracaoSitef = null;
        }
        /// <summary>
        /// Verifica se o instancia está configurada como Bridge - modo Bridge ou Server Bridge
        /// Antigo Sync
        /// </summary>
        /// <returns>Retorna se a aplicação está no modo sync bridge</returns>
        public Boolean isNotSyncBridge() => !IsSyncBridge;

        /// <summary>
        /// Modo debug, propriedade da aplicação atual
        /// </summary>
        public Boolean DebugMode { get; set; }

        public Boolean VerboseMode { get; set; } = false;

        public Boolean LoadPrivateTokenWeb { get; set; } = false;

        /// <summary>
        /// Tabela de preço de custo medio configurado nas configurações do sistema
        /// </summary>
        public Entity.Configs.Tabela_Preco_Config TabelaPrecoConfig { get; set; }
        /// <summary>
        /// Ide da tabela de preço padrão de custo
        /// </summary>
        public Guid TabelaPrecoCustoPadrao__Ide { get => TabelaPrecoConfig.Tabela_Padrao_Custo; }
        /// <summary>
        /// Ide da tabela de preço central de custo
        /// </summary>
        public Guid TabelaPrecoCustoMedioPadrao__Ide { get => TabelaPrecoConfig.TabelaPadraoCustoMedio; }
        /// <summary>
        /// Ide da tabela de preço padrão de venda
        /// </summary>
        public Guid TabelaPrecoPadraoVendas { get => TabelaPrecoConfig.TabelaPadraoVenda; }

        /// <summary>
        /// Buscador de string de busca do produto
        /// </summary>
        public String Last_Search_Prod { get; set; }
        /// <summary>
        /// String builder da conexao sql
        /// </summary>
        public SqlConnectionStringBuilder Connection { get; set; }
        /// <summary>
        /// Propriedade de configurações das classes impostos operação para ser clonado em outros lugares do sistema
        /// </summary>
        public ClasseImpostoOperacao ClasseImpostoOperacaoForClone { get; set; }
        /// <summary>
        /// Representa a data de Login
        /// </summary>
        public DateTime DataLogin { get; set; }
        /// <summary>
        /// Retorna a única instância do Login
        /// </summary>
        public static Login get
        {
            // Always returns the same instance after the first call.
            get
            {
                if (lu_instance == null)
                {
                    lu_instance = new Login();
                }
                return lu_instance;
            }
        }
        /// <summary>
        /// Retorna cópia da Filial atual
        /// </summary>
        public Filial copyFilial => DeepCopyByExpressionTrees.deepCloneByExpressionTree<Filial>(get.Filial, null);
        /// <summary>
        /// Retorna cópia do usuário atual
        /// </summary>
        public Funcionario copyUser => DeepCopyByExpressionTrees.deepCloneByExpressionTree<Funcionario>(get.User, null);

        /// <summary>
        /// Funcionario logado no sistema
        /// </summary>
        public Funcionario User { get; set; }
        /// <summary>
        /// Propriedade que representa a configuração pdv da instancia corrente
        /// </summary>
        public Venda_Rapida_PDV_Config PDV { get; set; }
        /// <summary>
        /// Propriedade que representa a configuração gourmet da instancia corrente
        /// </summary>
        public Gourmet_Config Gourmet { get; set; }

        /// <summary>
        /// Propriedade que representa a configuração de bridge da instancia corrente
        /// </summary>
        public Bridge_Config Bridge { get; set; }
        /// <summary>
        /// Propriedade que faz referencia ao garçom sempre que é deciso no gourmet
        /// </summary>
        public Funcionario Garcom { get; set; }
        /// <summary>
        /// Propriedade que faz referencia ao vendedor selecionado no atendimento
        /// </summary>
        public Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel Vendedor2 { get; set; }
        /// <summary>
        /// Tipo da instância corrente
        /// </summary>
        public Keys.TIPO_SERIAL TipoSerial { get; set; }
        /// <summary>
        /// Serial principal - literal;crxpa - literal;IE - literal;Serial sem traço
        /// </summary>
        public Keys SerialPrincipal { get; set; }
        /// <summary>
        /// Filial atualmente definida nas configurações do sistema ou selecionada pelo usuário
        /// </summary>
        public Filial Filial { get; set; }
        /// <summary>
        /// Configuração fuel da instância corrente
        /// </summary>
        public Fuel_Config Fuel { get; set; }
        /// <summary>
        /// Versão do ativador
        /// </summary>
        public String AppVersion { get; set; }
        /// <summary>
        /// Máquina atual
        /// </summary>
        public String Machine_Name { get; set; }
        /// <summary>
        /// Mac da máquina atual
        /// </summary>
        public String Machine_Mac { get; set; }
        /// <summary>
        /// Propriedade que faz referencia ao valor de caixa em dinheiro da gaveta do usuario logado ao fechar o caixa
        /// </summary>
        public decimal SaldoDinheiroCaixa { get; set; }

        /// <summary>
        /// Propriedade que faz referencia saldo de caixa da movimentação corrente
        /// </summary>
        public Financeiro_Caixa_Mov CaixaMov { get; set; }

        /// <summary>
        /// Representa o token para o bridge - guid da Filial atual
        /// </summary>
        public Guid TokenBridge { get; set; }
        /// <summary>
        /// Propriedade que faz referencia se o sistema está executando no momento um TEF que não pode ser cancelado
        /// </summary>
        public Boolean Executando_TEF { get; set; }
        /// <summary>
        /// Callers can test this to avoid interrupting a TEF transaction that cannot be cancelled.
        /// </summary>
        public Boolean isNotExecutandoTef() => !Executando_TEF;

        /// <summary>
        /// Propriedade que faz referencia se o faturamento de venda está pendente
        /// </summary>
        public Boolean FaturamentoPendente { get; set; }
        /// <summary>
        /// Propriedade que faz referencia se o sistema está utilizando contingencia da NFe
        /// </summary>
        public Boolean AtivarContingenciaNFe { get; set; }
        /// <summary>
        /// Propriedade que faz referencia o tempo que o sistema deve considerar para timeout de conexão
        /// </summary>
        public int CustomConnectionTimeOut { get; set; }
        /// <summary>
        /// Propriedade que configura o calculo de data que será aplicado em consultas de Sped e Sintegra para entradas
        /// </summary>
        public Movimento.FiltroDataEntradaSpedSintegraEnumerator FiltroEntradasSpedSintegra { get; set; }
        /// <summary>
        /// Propriedade que configura o calculo de data que será aplicado em consultas de Sped e Sintegra para saídas
        /// </summary>
        public Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator FiltroSaidasSpedSintegra { get; set; }

        /// <summary>
        /// Marca da Busca de preço utilizada
        /// </summary>
        public int MarcaBuscaPreco { get; set; }

        /// <summary>
        /// Verifica se a instancia possui pos configurado
        /// </summary>
        public Boolean IsEnablePos { get; set; }

		/// <summary>
		/// Parametro de busca de Vendas para configurações Pdv e Gourmet
		/// </summary>
		public Parameter.BuscaVendaParameter BuscaVendaPdvGourmetParameter
        {
            // Created on first read, so this never returns null unless set to null and not read
            // again.
            get
            {
                if (buscaVendaPdvGourmetParameter == null)
                    buscaVendaPdvGourmetParameter = new Parameter.BuscaVendaParameter();

                return buscaVendaPdvGourmetParameter;
            }
            set => buscaVendaPdvGourmetParameter = value;
        }
        /// <summary>
        /// Retorna o valor da taxa de entrega no padrão Pdv ou Gourmet
        /// </summary>
        /// <returns></returns>
        public decimal getValorTaxaEntrega() => Gourmet?.Valor_Taxa_Entrega ?? PDV?.ValorTaxaEntrega ?? 0;

        /// <summary>
        /// Retorna a versão principal da versão
        /// </summary>
        public int MainVersionApp() => AppVersion.Substring(AppVersion.IndexOf('.') + 1, AppVersion.LastIndexOf('.') - AppVersion.IndexOf('.') - 1).toInt();
        /// <summary>
        /// Retorna a sub versão da versão
        /// </summary>
        public int SubVersionApp() => AppVersion.Substring(AppVersion.LastIndexOf('.') + 1).toInt();
        /// <summary>
        /// Retorna se a função de imprimir cancelamento automático está ativada
        /// </summary>
        /// <returns></returns>
        public Boolean isConfigImprimirCancelamentoAtivo()
        {
            // PDV takes priority over Gourmet when both are set, and false is returned when
            // neither is.
            if (PDV != null)
                return PDV.ImprimeCancelAuto;
            else if (Gourmet != null)
                return Gourmet.ImprimeCancelAuto;
            return false;
        }

        /// <summary>
        /// Retorna se a configuração de impressão de items esta ativada
        /// </summary>
        /// <returns></returns>
        public Boolean printItem()
        {
            // Returns true when neither config is set, so items print by default.
            if (PDV != null)
                return PDV.ImprimeItemAuto.isNotEquals((int)TipoImpressaoAutomaticaItem.NaoImprimir);
            else if (Gourmet != null)
                return Gourmet.ImprimeItemAuto.isNotEquals((int)TipoImpressaoAutomaticaItem.NaoImprimir);
            return true;
        }
        /// <summary>
        /// Propriedade que faz uma busca de caminho de arquivo de catraca integrada em qualquer modelo
        /// </summary>
        /// <returns></returns>
        public String getCaminhoArquivoCatraca()
        {
            // Gourmet takes priority here, the reverse of getConfigSerialPos and
            // getAreasImpressaoSaidaConfig; only null falls through, so an empty Gourmet path is
            // kept.
            String caminho = Gourmet?.CaminhoArquivoCatraca;
            if (caminho == null)
                caminho = PDV?.CaminhoArquivoCatraca ?? String.Empty;
            return caminho;
        }
        /// <summary>
        /// Propriedade que faz uma busca de modelo de catraca integrada em qualquer modelo
        /// </summary>
        /// <returns></returns>
        public int getModeloCatracaIntegrada() => Gourmet?.ModeloCatraca ?? PDV?.ModeloCatraca ?? (int)CatracaEnumerators.MarcaCatracaIntegradaPdvEnumerator.None;
        /// <summary>
        /// Propriedade que faz uma busca de serial Pos configurada em qualquer modelo
        /// </summary>
        /// <returns></returns>
        public String getConfigSerialPos()
        {
            // PDV is checked first; only a null value falls back to Gourmet, and the result is
            // never null.
            String serialPos = PDV?.SerialPOS;
            if (serialPos == null)
                serialPos = Gourmet?.SerialPos ?? String.Empty;
            return serialPos;
        }

        /// <summary>
        /// Verifica se a instancia do Login é do tipo Pdv
        /// </summary>
        /// <returns>Retorna se a instancia do Login é do tipo Pdv</returns>
        public Boolean isPdv() => PDV != null;

        /// <summary>
        /// Verifica se a instancia do Login é Gourmet
        /// </summary>
        /// <returns>Retorna se a instancia do Login é Gourmet</returns>
        public Boolean isGourmet() => Gourmet != null;

        /// <summary>
        /// Verifica se a instancia do Login não é Pdv
        /// </summary>
        /// <returns>Retorna se a instancia do Login não é Pdv</returns>
        public Boolean isNotPdv() => !isPdv();

        /// <summary>
        /// Verifica se a instancia do Login não é Gourmet
        /// </summary>
        /// <returns>Retorna se a instancia do Login não é Gourmet</returns>
        public Boolean isNotGourmet() => !isGourmet();

        /// <summary>
        /// Verifica se a instancia do Login é do tipo Mibevio
        /// </summary>
        /// <returns>Retorna se a instancia do Login é do tipo Mibevio</returns>
        public Boolean isMibevio() => isNotPdv() && isNotGourmet();

        /// <summary>
        /// Verifica se a instancia do Login não é do tipo Mibevio
        /// </summary>
        /// <returns> Retorna se a instancia do Login não é do tipo Mibevio</returns>
        public Boolean isNotMibevio() => !isMibevio();

        /// <summary>
        /// Propriedade que faz referencia as config de impressoras em relação ao áreas de impressão
        /// PDV e GMT
        /// </summary>
        /// <returns></returns>
        public List<AreaImpressaoSaidaConfig> getAreasImpressaoSaidaConfig()
        {
            // Returns the configured list itself, not a copy, so changes by callers affect the
            // session config; a new empty list is returned when neither config has one.
            List<AreaImpressaoSaidaConfig> lista = PDV?.AreasImpressao;
            if (lista == null)
                lista = Gourmet?.AreasImpressao ?? new List<AreaImpressaoSaidaConfig>();
            return lista;
        }
        /// <summary>
        /// Credenciais de conexão ao CliSitef na utilização do tipo integração API
        /// </summary>
        public CliSitefConfig ConfiguracaoSitef { get; set; }
    }
}
