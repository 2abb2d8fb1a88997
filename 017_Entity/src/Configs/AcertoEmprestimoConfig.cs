namespace Entity.Configs
{
    /// <summary>
    /// Configurações do Acerto de Empréstimo
    /// </summary>
    public class AcertoEmprestimoConfig: BaseConfig<AcertoEmprestimoConfig>
    {
        /// <summary>
        /// Nome da tela do Acerto de Empréstimo
        /// </summary>
        public override string Tela { get => "ACERTO_EMPRESTIMO_CONFIG"; }

        /// <summary>
        /// These four operation codes are used when settling loaned goods: two for incoming returns
        /// and purchases, two for outgoing sales and returns.
        /// </summary>
        public int OperacaoEntradaDevolucao { get; set; }
        public int OperacaoEntradaCompra { get; set; }
        public int OperacaoSaidaVenda { get; set; }
        public int OperacaoSaidaDevolucao { get; set; }

        /// <summary>
        /// Construtor de <see cref="AcertoEmprestimoConfig"/>.
        /// </summary>
        public AcertoEmprestimoConfig()
        {
            // A new instance starts with 0 in every operation code until values are assigned or
            // loaded.
            OperacaoEntradaDevolucao = 0;
            OperacaoEntradaCompra = 0;
            OperacaoSaidaVenda = 0;
            OperacaoSaidaDevolucao = 0;
        }
    }
}
