using System.ComponentModel;

namespace Sintegra {
    /// <summary>
    /// Purpose code of the Sintegra file (field 13 of registro 10), chosen in cbFiltroFinalidade
    /// and passed to SintegraBLL.gerarSintegra as codigoFinalidade.
    /// </summary>
    public enum FinalidadeArquivo {
        [Description("Normal")]
        Normal = 1,
        [Description("Retificação total de arquivo")]
        RetificacaoTotal = 2,
        [Description("Retificação aditiva de arquivo")]
        RetificacaoAditiva = 3,
        [Description("Desfazimento")]
        Desfazimento = 5
    }
}
