/*
 * Response with the Recebimentos and ResumoParcelas lists and a single MovimentoFinanceiro. The
 * constructor pre-creates all three, so fields the JSON omits come back empty or default rather
 * than null.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class MovimentoFinanceiroResponseDroid : BaseResponseDroid {
        public List<MovimentoFinanceiroDroid> Recebimentos { get; set; }
        public List<MovimentoFinanceiroDroid> ResumoParcelas { get; set; }
        public MovimentoFinanceiroDroid MovimentoFinanceiro { get; set; }

        public MovimentoFinanceiroResponseDroid() {
            Recebimentos = new List<MovimentoFinanceiroDroid>();
            ResumoParcelas = new List<MovimentoFinanceiroDroid>();

            MovimentoFinanceiro = new MovimentoFinanceiroDroid();
        }
    }
}
