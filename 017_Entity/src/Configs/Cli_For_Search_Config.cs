using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entity.Configs
{
    /// <summary>
    /// Saved layout defaults for the customer search grid, chosen by the window that opens it.
    /// </summary>
    public class Cli_For_Search_Config
    {
        public enum WINDOWS_CLI_FOR_SEARCH
        {

            [Description("CRM view")]
            CRM_VIEW,
            [Description("Saída")]
            SAIDAS,
            [Description("PDV")]
            PDV,
            [Description("Gourmet")]
            GOURMET,
            [Description("Gourmet outros")]
            GOURMET_OUTROS,
            [Description("Outros")]
            OUTROS,
            [Description("Padrão")]
            PADRAO,
            [Description("Ordem de Serviço")]
            Os,
            NULL = -1,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Outros")] E = OUTROS,
            [System.ComponentModel.Description("Outros")] ENTRADA = OUTROS,
            [System.ComponentModel.Description("Outros")] FORNECEDOR_SEARCH = OUTROS,
            [System.ComponentModel.Description("Outros")] FORNECEDOR_TELA_RELATORIO_ESTOQUE = OUTROS,
            [System.ComponentModel.Description("Outros")] Financeiro = OUTROS,
            [System.ComponentModel.Description("Outros")] PRODUTO = OUTROS,
            [System.ComponentModel.Description("Outros")] Pedido_Pesquisar_Fornecedor = OUTROS,
            [System.ComponentModel.Description("Outros")] RELATORIO = OUTROS,
            [System.ComponentModel.Description("Outros")] SEARCH_ENTRADA_XML_WINDOW_SEARCH = OUTROS,
            [System.ComponentModel.Description("Padrão")] NENHUM = PADRAO,
            [System.ComponentModel.Description("Padrão")] NONE = PADRAO,
            [System.ComponentModel.Description("Saída")] VENDA = SAIDAS,
            [System.ComponentModel.Description("Saída")] CLIENTE_COMERCIAL_VENDAS = SAIDAS,
            [System.ComponentModel.Description("Saída")] CLIENTE_SAIDA = SAIDAS,
            [System.ComponentModel.Description("Saída")] COMERCIAL = SAIDAS,
            [System.ComponentModel.Description("Saída")] COMERCIAL_FRETE = SAIDAS,
            [System.ComponentModel.Description("Saída")] WINDOW_SAIDA = SAIDAS,
            [System.ComponentModel.Description("Saída")] WindowsCliForSaidaMovimento = SAIDAS,
            [System.ComponentModel.Description("Saída")] Comercial_MovimentoPedido_Cliente = SAIDAS,
            [System.ComponentModel.Description("Saída")] TELA_RECEBIMENTO = SAIDAS,
            [System.ComponentModel.Description("Saída")] NFE = SAIDAS,
            [System.ComponentModel.Description("Padrão")] Cliente = PADRAO,
            [System.ComponentModel.Description("Padrão")] DEFAULT = PADRAO,
            [System.ComponentModel.Description("Padrão")] NormalSearch = PADRAO,
            [System.ComponentModel.Description("Padrão")] PESQUISA_ORIGINAL = PADRAO,
            [System.ComponentModel.Description("Padrão")] TODAS = PADRAO,
            [System.ComponentModel.Description("Padrão")] SOMENTE_ATIVO__EXIBE_DESATIVO_LBL = PADRAO,
            [System.ComponentModel.Description("Padrão")] Vendas_Rel_Vendas_Cliente = PADRAO,
            [System.ComponentModel.Description("CRM view")] MANUTENCAO_CLIENTE = CRM_VIEW,
            [System.ComponentModel.Description("Outros")] ESTOQUE = OUTROS,
            [System.ComponentModel.Description("Outros")] CAIXA_LINK_ESQUERDA_NAO = OUTROS,
            [System.ComponentModel.Description("Outros")] CONSULTA_BRINDE_SIMBOLICO = OUTROS,
            [System.ComponentModel.Description("Outros")] CliFor_Consulta_Entrega = OUTROS,
            [System.ComponentModel.Description("Padrão")] SELECT_SAIDA_ABERTA,
            [System.ComponentModel.Description("Ordem de Serviço")] SELECT_COMISSIONADO,
            SELECT_TABELA,
            ONLY_DEFINE_CLIENT,
            [System.ComponentModel.Description("CRM view")] CADASTRO_CLIENTE = CRM_VIEW,
            [System.ComponentModel.Description("CRM view")] CLIENTE = CRM_VIEW,
            [System.ComponentModel.Description("CRM view")] CRM = CRM_VIEW,
            [System.ComponentModel.Description("CRM view")] CRM_MENU = CRM_VIEW,
            [System.ComponentModel.Description("CRM view")] SEARCH_PESSOA = CRM_VIEW,
            [System.ComponentModel.Description("CRM view")] REL_PESQUISA_PERSONALIZADA_CLIENTE = CRM_VIEW,
            [System.ComponentModel.Description("Saída")] SAIDA_RAPIDA_CONSUMIDOR = SAIDAS,
            [System.ComponentModel.Description("Saída")] VENDA_DEV_PAR = SAIDAS,
            [System.ComponentModel.Description("Padrão")] BTN_CONTA_OPERACIONAL_TODOS = PADRAO,
            [System.ComponentModel.Description("Padrão")] CONTA_PAGAR = PADRAO,
            [System.ComponentModel.Description("Padrão")] Cliente_Conta_Receber = PADRAO,
            [System.ComponentModel.Description("Padrão")] ENTRADA_RAPIDA = PADRAO,
            [System.ComponentModel.Description("Padrão")] FILIAL = PADRAO,
            [System.ComponentModel.Description("Padrão")] FINANCEIRO = PADRAO,
            [System.ComponentModel.Description("Padrão")] FINANCEIROCONTA = PADRAO,
            [System.ComponentModel.Description("Padrão")] Financeiro_ContasPR = PADRAO,
            [System.ComponentModel.Description("Padrão")] RECEBER = PADRAO,
            [System.ComponentModel.Description("Padrão")] SUPER_BUSCA_RECEBIVEIS = PADRAO,
            [System.ComponentModel.Description("Padrão")] Search_by_Params = PADRAO,
            // The names the Gourmet's callers use
            POR_EMPRESA = 8,
            SEARCH_PESSOA_BASICO = 9,
            SEARCH_PESSOA_JURIDICA_BASICO = 10,
            // The name the PDV's configuration uses for its customer search.
            [System.ComponentModel.Description("Outros")] CONFIGS = OUTROS,
            // The names the PDV's callers use
            [System.ComponentModel.Description("Saída")] _1 = SAIDAS
        }
        public WINDOWS_CLI_FOR_SEARCH WindowsType { get; set; }

        /// <summary>
        /// Maps each window type to a fixed layout id. PADRAO and any value not listed fall back to
        /// the standard id. The empty private setter discards anything written.
        /// </summary>
        public Guid getIdeDefault
        {
            get
            {
                switch (this.WindowsType)
                {
                    case WINDOWS_CLI_FOR_SEARCH.CRM_VIEW:
                        return this.ideDefaultCrmView;
                    case WINDOWS_CLI_FOR_SEARCH.SAIDAS:
                        return this.ideDefaultSaidas;
                    case WINDOWS_CLI_FOR_SEARCH.PDV:
                        return this.ideDefaultPdv;
                    case WINDOWS_CLI_FOR_SEARCH.GOURMET:
                        return this.ideDefaultGourmet;
                    case WINDOWS_CLI_FOR_SEARCH.GOURMET_OUTROS:
                        return this.ideDefaultGourmetOutros;
                    case WINDOWS_CLI_FOR_SEARCH.OUTROS:
                        return this.ideDefaultOutros;
                    case WINDOWS_CLI_FOR_SEARCH.Os:
                        return this.ideDefaultOs;
                    default:
                        return this.ideDefaultPadrao;
                }
            }
            private set
            {
              
            }
        }

        /// <summary>
        /// These fixed ids are layout keys. Changing one breaks the match with layouts already
        /// saved under it.
        /// </summary>
        private Guid ideDefaultCrmView = Guid.Parse("3df3a87c-e822-411f-b3ea-350c96bdeb57");
        private Guid ideDefaultSaidas = Guid.Parse("826658fc-d524-4b8b-87f4-4c84b867e5c3");
        private Guid ideDefaultPdv = Guid.Parse("9d1186a8-9a42-4547-a167-9e973dcd4725");
        private Guid ideDefaultGourmet = Guid.Parse("2f28f993-a89a-4218-9398-0970e9cf750d");
        private Guid ideDefaultGourmetOutros = Guid.Parse("2b2f1cb3-e030-4f0d-9446-6560f9449f44");
        private Guid ideDefaultOutros = Guid.Parse("999a8dc8-7007-43d6-a1ac-3184c6743a6a");
        private Guid ideDefaultOs = Guid.Parse("8C31DF1E-302F-4A16-9F8B-07C928B1ADF7");
        private Guid ideDefaultPadrao = Guid.Parse("e69d1f10-9b9a-4623-84b6-1444a40d8e9f");
        public List<LayoutImpressaoField> Fields { get; set; }

        /// <summary>
        /// The window type decides which default id getIdeDefault returns.
        /// </summary>
        public Cli_For_Search_Config(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH tipo)
        {
            this.WindowsType = tipo;
            Fields = new List<LayoutImpressaoField>();
        }

        /// <summary>
        /// Each field is checked before it is added; whatever isValidItem does on a bad field
        /// happens before the Add.
        /// </summary>
        public void addFieldItem(LayoutImpressaoField obj)
        {
            obj.isValidItem();
            Fields.Add(obj);
        }
    }
}
