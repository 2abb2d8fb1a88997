/*
 * Holds a branch code, a server IP and network mask, five message texts, a wait time, an opening
 * mode and a price table reached through its Ide.
 */
using System;

namespace Entity.Configs
{
    public  class BuscaPreco_Config
    {
        public int Filial__Codigo { get; set; }
        public string IP_Servidor { get; set; }
        public string Mascara_Rede { get; set; }
        public string Mensagem1 { get; set; }
        public string Mensagem2 { get; set; }
        public string Mensagem3 { get; set; }
        public string Mensagem4 { get; set; }
        public string Mensagem5 { get; set; }
        public int Tempo_Espera { get; set; }
        public int Modo_Abertura { get; set; }
        public TabelaPreco Tabela_Preco { get; set; }
        /// <summary>
        /// Delegates to Tabela_Preco, so both accessors throw if Tabela_Preco is set to null; the
        /// constructor supplies an empty TabelaPreco.
        /// </summary>
        public Guid Tabela_Preco__Ide
        {
            get {
                return this.Tabela_Preco.Ide;
            }
            set {
                this.Tabela_Preco.Ide = value;
            }
        }
        public string TELA = "BUSCAPRECO_CONFIG";
        /// <summary>
        /// Defaults are branch 1, Tempo_Espera 5 and Modo_Abertura 0, with every text empty rather
        /// than null.
        /// </summary>
        public BuscaPreco_Config()
        {
            Filial__Codigo = 1;
            IP_Servidor = string.Empty;
            Mascara_Rede = string.Empty;
            Mensagem1 = string.Empty;
            Mensagem2 = string.Empty;
            Mensagem3 = string.Empty;
            Mensagem4 = string.Empty;
            Mensagem5 = string.Empty;
            Tempo_Espera = 5;
            Modo_Abertura = 0;
            Tabela_Preco = new TabelaPreco();
        }
    }
}
