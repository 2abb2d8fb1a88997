/*
 * Search filter for loan settlement records: client, sale and return sequences, situation,
 * operation type, period, ordering and paging. The constructor sets every member, with Take taken
 * from the current user's Linhas.
 */
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Util;
using Util.Collections;
using static Entity.Movimento;

namespace Entity.Parameter
{
    public class SuperBuscaAcertoEmprestimoParameter
    {
        public Cli_For Cliente { get; set; }
        public int SequenciaVenda { get; set; }
        public int SequenciaDevolucao { get; set; }
        public int Situacao { get; set; }
        public OperacaoTipoEntradaSaidaEnumerator TipoOperacao { get; set; }
        public int Sequencia { get; set; }
        public DateRangeVr PeriodoPesquisa { get; set; }
        public string CustomOrderBy { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }

        public SuperBuscaAcertoEmprestimoParameter()
        {
            Cliente = new Cli_For();
            SequenciaVenda = 0;
            SequenciaDevolucao = 0;
            Situacao = 0;
            // TipoOperacao starts as Saida, while Situacao, the three sequences and Skip start at
            // 0.
            TipoOperacao = OperacaoTipoEntradaSaidaEnumerator.Saida;
            Sequencia = 0;
            PeriodoPesquisa = new DateRangeVr();
            CustomOrderBy = string.Empty;
            Skip = 0;
            // Take copies Login.get.User.Linhas once at construction, so a later change to that
            // setting does not reach objects that already exist.
            Take = Login.get.User.Linhas;
        }

    }//End class
}//End namespace
