/*
 * Holds the transfer screen settings, four flags and a price table id, which the constructor sets
 * to false and Guid.Empty; TELA is the instance key string for this settings set.
 */
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class Transferencia_Config
    {
        public Boolean Produto_Sem_Estoque { get; set; }
        public Boolean Transferencia_Com_Preco { get; set; }
        public Boolean Mostrar_Tabela_Custo { get; set; }
        public Boolean QtdeManual { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public String TELA = "TRANSFERENCIA_CONFIG";
        public Transferencia_Config()
        {
            Produto_Sem_Estoque = false;
            Transferencia_Com_Preco = false;
            Mostrar_Tabela_Custo = false;
            QtdeManual = false;
            TabelaPreco__Ide = Guid.Empty;
        }
    }
}
