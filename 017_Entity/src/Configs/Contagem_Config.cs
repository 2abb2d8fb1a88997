/*
 * Stock count screen settings under the Tela key CONTAGEM_ESTOQUE: last saved path and efetivação,
 * default lançamento and efetivação, display and lock flags, and a default price table Ide.
 */
namespace Entity.Configs
{
    public class Contagem_Config : BaseConfig<Contagem_Config>
    {
        public override string Tela => "CONTAGEM_ESTOQUE";
        public string UltimoCaminhoSalvo { get; set; }
        public string UltimaEfetivacao { get; set; }
        public bool BloquearEdicaoLancamentoEfetivacao { get; set; }
        public int LancamentoPadrao { get; set; }
        public string EfetivacaoPadrao { get; set; }
        public bool ExibirValorUnitario { get; set; }
        public System.Guid TabelaPrecoPadrao__Ide { get; set; }

        public Contagem_Config()
        {
            // The chained assignment gives both strings empty text; the price table Ide starts as
            // Guid.Empty.
            this.UltimoCaminhoSalvo =
            this.UltimaEfetivacao = string.Empty;
            this.BloquearEdicaoLancamentoEfetivacao = false;
            this.ExibirValorUnitario = false;
            this.LancamentoPadrao = 0;
            this.EfetivacaoPadrao = string.Empty;
            this.TabelaPrecoPadrao__Ide = System.Guid.Empty;
        }
    }
}
