/*
 * Holds the product search layout for one kind of window: the window type chosen at construction,
 * a list of layout fields, and a built-in default layout id picked from that type. The ids are
 * fixed Guids in private fields, one for each window type that has its own layout, with the rest
 * sharing the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entity.Configs
{
    public class Produto_Search_Config
    {
        public enum WINDOWS_PROD_SEARCH
        {
            [Description("Padrão")]
            PADRAO = 0,

            [Description("Saída")]
            SAIDA = 1,

            [Description("Venda rápida")]
            VENDA_RAPIDA = 2,

            [Description("PDV")]
            PDV = 3,

            [Description("Gourmet")]
            GOURMET = 4,

            [Description("Entrada")]
            ENTRADA = 5,

            [Description("Busca preço")]
            BUSCA_PRECO = 6,

            [Description("Cadastro produto")]
            CADASTRO_PRODUTO = 7,

            [Description("Produção")]
            PRODUCAO = 8,
            PARAMETRIZADA = 9
        }

        public WINDOWS_PROD_SEARCH WindowsType { get; set; }
        /// <summary>
        /// Built-in layout id for the current window type. PRODUCAO has no case and
        /// falls back to the default layout.
        /// </summary>
        public Guid getIdeDefault
        {
            get
            {
                // PADRAO and PARAMETRIZADA also land on the default branch along with PRODUCAO, so
                // they share ideDefaultPadrao.
                switch (WindowsType)
                {
                    case WINDOWS_PROD_SEARCH.SAIDA:
                        return ideDefaultSaida;
                    case WINDOWS_PROD_SEARCH.VENDA_RAPIDA:
                        return ideDefaultVenda_Rapida;
                    case WINDOWS_PROD_SEARCH.PDV:
                        return ideDefaultPDV;
                    case WINDOWS_PROD_SEARCH.GOURMET:
                        return ideDefaultGourmet;
                    case WINDOWS_PROD_SEARCH.ENTRADA:
                        return ideDefaultEntrada;
                    case WINDOWS_PROD_SEARCH.BUSCA_PRECO:
                        return ideDefaultBuscaPreco;
                    case WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO:
                        return ideDefaultCadastroProduto;
                    default: return this.ideDefaultPadrao;
                }
            }
            // Empty private setter: assignments inside the class are discarded, and the value is
            // always derived from WindowsType.
            private set { }
        }

        public List<LayoutImpressaoField> Fields { get; set; }

        /// <summary>
        /// Instance fields parsed from constant strings each time an object is built. They have no
        /// setter, so only the switch above exposes them.
        /// </summary>
        private Guid ideDefaultSaida = Guid.Parse("df1529cf-5605-4926-9616-a7749120adf1");
        private Guid ideDefaultVenda_Rapida = Guid.Parse("87593fdb-d9ef-4211-9d9a-56f10c003bec");
        private Guid ideDefaultPDV = Guid.Parse("3a4a2e1a-02a6-465d-98fc-61e869f53f1a");
        private Guid ideDefaultGourmet = Guid.Parse("0b972e47-fa1f-453d-b0d1-32e8eb7a90a3");
        private Guid ideDefaultPadrao = Guid.Parse("88a8db5b-787a-4477-b2a1-09d011945677");
        private Guid ideDefaultEntrada = Guid.Parse("8fd54d06-8373-4fb2-aab5-dc96e2dd2911");
        private Guid ideDefaultBuscaPreco = Guid.Parse("f9791316-f9e9-40bf-8420-4640ff5ba3df");
        private Guid ideDefaultCadastroProduto = Guid.Parse("5a5c3918-4f37-406b-af71-9515de878c14");

        /// <summary>
        /// There is no parameterless constructor: a window type must be given, and Fields starts as
        /// an empty list.
        /// </summary>
        public Produto_Search_Config(WINDOWS_PROD_SEARCH tipo)
        {
            WindowsType = tipo;
            Fields = new List<LayoutImpressaoField>();
        }

        public void addFieldItem(LayoutImpressaoField obj)
        {
            // Validation runs before Add, so an item that fails it by throwing is not added.
            obj.isValidItem();
            Fields.Add(obj);
        }
    }
}
