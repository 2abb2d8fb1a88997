using System;
using Util;
using Util.Enumerators;
using System.Windows.Media;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class OS_Situacao
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Nome { get; set; }
        public int Ordem { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public string Sigla { get; set; }
        public string Cor { get; set; }
        public bool Inativo { get; set; }
        public bool SaveWeb { get; set; }

        //Errors
        public const string EXCEPTION_OS_SITUACAO_IDE = "Não foi gerado identificador para a situação de OS.";
        public const string EXCEPTION_OS_SITUACAO_UTILIZADA = "Não é possível apagar a situação de OS pois existe(m) OS(s) relacionada(as)";
        public const string EXCEPTION_OS_SITUACAO_NOME = "Nome é obrigatório.";
        public const string EXCEPTION_OS_SITUACAO_COR = "Cor é obrigatória.";
        public const string EXCEPTION_OS_SITUACAO_COR_TRANSPARENTE = "Cor não pode conter transparência.";
        public const string EXCEPTION_OS_SITUACAO_COR_BRANCA = "Cor não pode ser branca.";

        //Fiz assim porque no datagrid não consegui pegar apenas "Cor" e setar a cor como o Brush pois é um string e retorna erro.
        //Com esta propriedade, se for setada será convertida pra uma cor do Brush e o DataGrid conseguirá enxergar pois ele 
        //Entende apenas dados do Xmal
        public Brush Brush
        {
            // An empty Cor gives a brush of default Color, which has every channel at zero and so
            // is fully transparent. Any other text is parsed by BrushConverter, and an unparsable
            // string makes this getter throw. The cast assumes the parse gives a solid colour.
            get => string.IsNullOrEmpty(this.Cor) ? new System.Windows.Media.SolidColorBrush(new Color()) : (SolidColorBrush)new BrushConverter().ConvertFromString(this.Cor);
            // Assignments here are discarded; the brush is always derived from Cor.
            private set { }
        }

        public OS_Situacao()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Nome = string.Empty;
            this.Data_Alteracao = Tool.getDefaultDateTime();
            this.Status = (int)Registro.Status.ATIVO.toInt();
            this.Sigla =
            this.Cor = string.Empty;
            this.Inativo =
            this.SaveWeb = false;
        }
    }
}
