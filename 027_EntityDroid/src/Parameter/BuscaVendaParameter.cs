using EntityDroid.Enumerators;
using EntityDroid.Enumerators.MovimentoEnumerators;
using EntityDroid.Enumerators.MovimentoNfeEnumerators;
using EntityDroid.Util;
using System;

namespace EntityDroid.Parameter
{
    public class BuscaVendaParameter
    {
        /// <summary>
        /// <para>Retorna apenas o ID</para>
        /// </summary>
        public CliForDroidPesquisa Cliente { get; set; }

        public int SequenciaInicial { get; set; }

        public int SequenciaFinal { get; set; }

        public DateTime DataInicial { get; set; }

        public DateTime DataFinal { get; set; }

        public SituacaoMovimentoEnumerator SituacaoMovimento { get; set; }

        public SituacaoNfeEnumerator SituacaoNfe { get; set; }

        public OrdemBuscaMovimentoEnumerator OrderBy { get; set; }

        public bool ApenasUsuarioLogado { get; set; }

        //Pagination
        
        public int Skip { get; set; }

        /// <summary>
        /// Take is fixed at 10 and only Skip moves, so Skip 20 with Take 10 describes the third
        /// page.
        /// </summary>
        public int Take => 10;

        public BuscaVendaParameter()
        {
            Cliente = new CliForDroidPesquisa();

            SequenciaInicial = SequenciaFinal = 0;

            DataInicial = DataFinal = Tool.getDefaultDateTime();

            SituacaoNfe = SituacaoNfeEnumerator.None;

            OrderBy = OrdemBuscaMovimentoEnumerator.None;

            SituacaoMovimento = SituacaoMovimentoEnumerator.Todos;

            ApenasUsuarioLogado = false;
        }       
    }
}
