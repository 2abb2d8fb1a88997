/*
 * Maps a customer-search window type to one of eight fixed default identifiers and keeps the
 * layout fields for that window. The type is set in the constructor, and getIdeDefault reads it
 * through a switch each time it is called. addFieldItem calls isValidItem on each field before
 * appending it to Fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entity.Configs
{
    public class Cli_For_Search_Config
    {
        /// <summary>
        /// Members without explicit values count from 0, so CRM_VIEW is 0 and Os is 7; NULL is -1,
        /// and the last three are 8, 9 and 10. Only the first eight members carry a Description.
        /// </summary>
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
            SELECT_TABELA = 8,
            ONLY_DEFINE_CLIENT = 9,
            SEARCH_PESSOA_JURIDICA_BASICO = 10
        }
        public WINDOWS_CLI_FOR_SEARCH WindowsType { get; set; }

        /// <summary>
        /// PADRAO, NULL, SELECT_TABELA, ONLY_DEFINE_CLIENT, SEARCH_PESSOA_JURIDICA_BASICO and any
        /// integer cast to the enum have no case of their own and fall to ideDefaultPadrao.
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
            // The setter discards any value, so the result always follows WindowsType.
            private set
            {
              
            }
        }

        /// <summary>
        /// Guid.Parse ignores letter case, so the upper-case and lower-case spellings below parse
        /// the same way.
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

        public Cli_For_Search_Config(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH tipo)
        {
            this.WindowsType = tipo;
            Fields = new List<LayoutImpressaoField>();
        }

        /// <summary>
        /// isValidItem runs before Add, so a field is appended only if that call returns; its
        /// return value is not used.
        /// </summary>
        public void addFieldItem(LayoutImpressaoField obj)
        {
            obj.isValidItem();
            Fields.Add(obj);
        }
    }
}
