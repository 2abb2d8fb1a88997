using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace Entity.Configs 
{ 
    /// <summary>
    /// Default price tables for cost, average cost and sale, stored by id.
    /// </summary>
    public class Tabela_Preco_Config
    {
        public const string TELA = "TABELA_PRECO_CONFIG";

        /// <summary>
        /// Tabela padrao de custo
        /// </summary>
        public Guid Tabela_Padrao_Custo { get; set; }

        /// <summary>
        /// Tabela padrao de custo medio
        /// </summary>
        public Guid TabelaPadraoCustoMedio { get; set; }

        /// <summary>
        /// Tabela padrao de venda
        /// </summary>
        public Guid TabelaPadraoVenda { get; set; }

        //DEFAULTS
        public Tabela_Preco_Config()
        {
            // All three start empty, meaning no default table is chosen.
            this.Tabela_Padrao_Custo = this.TabelaPadraoCustoMedio = this.TabelaPadraoVenda = Guid.Empty;
        }
    }
}
