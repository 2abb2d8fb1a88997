/*
 * Maps a movement window type to one of seven fixed default identifiers and keeps the layout
 * fields for that window. The type is set in the constructor, and getIdeDefault chooses the
 * identifier from it through an if/else chain on each call. addFieldItem calls isValidItem on each
 * field before appending it to Fields.
 */
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entity.Configs
{
    public class MovimentoConfig
    {
        /// <summary>
        /// Values count from 0 in declaration order, so PADRAO is 0 and EntradaView is 6, and each
        /// one carries a Description text.
        /// </summary>
        public enum WINDOWS_MOVIMENTO_CONFIG
        {
            [Description("Padrão")]
            PADRAO,
            [Description("Histórico produto")]
            HISTORICO_PRODUTO,
            [Description("Saída view")]
            SAIDAS_VIEW,
            [Description("Recebíveis view")]
            RecebiveisView,
            [Description("Contas a pagar view")]
            ContaPagarView,
            [Description("Ordem de serviço view")]
            OrdemServicoView,
            [Description("Entrada view")]
            EntradaView
        }
        public WINDOWS_MOVIMENTO_CONFIG WindowsType { get; set; }

        /// <summary>
        /// Tests the types in turn with Equals; PADRAO and any integer outside the enum reach the
        /// last branch and get ideDefaultPadrao. Example: EntradaView skips the first five tests
        /// and returns ideDefaultEntradaView.
        /// </summary>
        public Guid getIdeDefault()
        {
            if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.HISTORICO_PRODUTO))
            {
                   return this.ideDefaultHistoricoProduto;
            }
            else if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW))
            {
                return this.ideDefaultSaidasView;
            }
            else if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.RecebiveisView))
            {
                return this.ideRecebiceisView;
            }

            else if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.ContaPagarView))
            {
                return this.ideContaPagarView;
            }
            else if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.OrdemServicoView))
            {
                return this.ideDefaultOrdemServicoView;
            }
            else if (WindowsType.Equals(WINDOWS_MOVIMENTO_CONFIG.EntradaView))
            {
                return this.ideDefaultEntradaView;
            }
            else
            {
                return ideDefaultPadrao;
            }
               
        }


        /// <summary>
        /// Guid.Parse ignores letter case, so the upper-case and lower-case spellings below parse
        /// the same way.
        /// </summary>
        private Guid ideDefaultHistoricoProduto = Guid.Parse("a8f78ad9-e01d-46c8-a516-4a9d51d3551a");
        private Guid ideDefaultSaidasView = Guid.Parse("1afc68bb-7ad6-496f-a28f-bd6262c1711f");
        private Guid ideDefaultPadrao = Guid.Parse("e580d514-3cd4-4a97-a21f-1fbf915f1140");
        private Guid ideRecebiceisView = Guid.Parse("69CFC5BB-2540-4C4E-B6DF-1EA1BD98C6B8");
        private Guid ideContaPagarView = Guid.Parse("47BEEF6A-B215-421F-B367-57A27186C499");
        private Guid ideDefaultOrdemServicoView = Guid.Parse("5dd9e340-5621-4884-8a54-d33599a416ad");
        private Guid ideDefaultEntradaView = Guid.Parse("E1F554F9-AE9A-4392-9600-D8F00C1C9CFB");
        public List<LayoutImpressaoField> Fields { get; set; }

        /// <summary>
        /// WindowsType is settable after construction, and getIdeDefault always reads its current
        /// value.
        /// </summary>
        public MovimentoConfig(WINDOWS_MOVIMENTO_CONFIG tipo)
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
