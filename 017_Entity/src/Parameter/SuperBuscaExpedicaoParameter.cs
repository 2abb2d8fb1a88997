/*
 * Filters for an expedition search; the enum choices are stored as their int values. The defaults
 * select TIPO_BUSCA_MOVIMENTO.EFETIVADOS and ExpedicaoNaoIniciada, with filial 0 and an empty
 * operation list, period and sequence.
 */
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;
using Entity.Enumerators.ComercialEnumerators;
using static Entity.Movimento;
using SaidaEnumerators = Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;

namespace Entity.Parameter
{
    public class SuperBuscaExpedicaoParameter
    {
        public List<Guid> OperacoesIde { get; set; }
        public int Efetivacao { get; set; }
        public int StatusExpedicaoPesquisa { get; set; }
        public int FilialCodigo { get; set; }
        public DateRangeVr PeriodoBusca { get; set; }
        /// <summary>
        /// The sequence is kept as text, and an empty string is its default.
        /// </summary>
        public string Sequencia { get; set; }
        
        public SuperBuscaExpedicaoParameter()
        {
            OperacoesIde = new List<Guid>();
            Efetivacao = TIPO_BUSCA_MOVIMENTO.EFETIVADOS.toInt();
            StatusExpedicaoPesquisa = SaidaEnumerators.StatusExpedicao.ExpedicaoNaoIniciada.toInt();
            FilialCodigo = 0;
            PeriodoBusca = new DateRangeVr();
            Sequencia = string.Empty;
        }
    }
}
