/*
 * Abstract base for customer report filters. The constructor stores the customer type and ordering
 * and fills every other filter with a neutral value: the default date from Util.Tool, empty group,
 * city and employee entities, two empty date ranges, and both flags off. isValid asks both date
 * ranges to validate themselves.
 */
using System;
using Util.Extensions;
using System.ComponentModel;
using static Entity.Cli_For;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public abstract class ClienteRelatorioParameter
    {
        public TIPO TipoCliente { get; set; }
        public DateTime DataNascimento { get; set; }
        public Grupo_Mala_Direta Grupo { get; set; }
        public Cidades Cidade { get; set; }
        public ORDEM Ordem { get; set; }
        public Util.Collections.DateRangeVr DataLembrete { get; set; }
        public Util.Collections.DateRangeVr DataMovimentacao { get; set; }
        public Funcionario Funcionario { get; set; }
        public bool ShowOnlyAtivos { get; set; }
        public bool MalaDireta { get; set; }
        
        public ClienteRelatorioParameter(TIPO tipo, ORDEM ordem)
        {
            TipoCliente = tipo;
            DataNascimento = Util.Tool.getDefaultDateTime();
            Grupo = new Grupo_Mala_Direta();
            Cidade = new Cidades();
            Ordem = ordem;
            DataLembrete = new Util.Collections.DateRangeVr();
            DataMovimentacao = new Util.Collections.DateRangeVr();
            Funcionario = new Funcionario();
            ShowOnlyAtivos = false;
            MalaDireta = false;
        }
        
        /// <summary>
        /// Returns void, so any outcome depends on what isValidRange itself does; DataLembrete is
        /// checked before DataMovimentacao.
        /// </summary>
        public void isValid()
        {
            DataLembrete.isValidRange();
            DataMovimentacao.isValidRange();
        }

        public enum ORDEM
        {
            [Description("Código")]
            CODIGO = 1,
            [Description("Nome")]
            NOME = 2,
            [Description("Dia nascimento")]
            DIA_NASCIMENTO = 3,
            [Description("Bairro")]
            BAIRRO = 4,
            [Description("Total")]
            TOTAL = 5,
            [Description("Lembrete")]
            LEMBRETE = 6,
            /// <summary>
            /// Aniversario is an alias with the same value as DIA_NASCIMENTO, 3. The two compare
            /// equal, and CIDADE continues the numbering at 7.
            /// </summary>
            [System.ComponentModel.Description("Dia nascimento")] Aniversario = DIA_NASCIMENTO,
            [Description("Cidade")] CIDADE = 7,
            [Description("Contato")] CONTATO = 8
        }
    }
}
