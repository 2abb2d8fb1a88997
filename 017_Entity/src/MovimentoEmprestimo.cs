/*
 * Models a loan movement whose lines in ListAcertos record how much of each item was sold or
 * returned. From those lines it derives filtered lists, edit and pending flags, and display texts.
 * The constructor creates each linked object: the settling user, the return and sale movements,
 * and the measured party. The __Ide properties then read and write straight through those objects.
 * A return or sale movement counts as linked once its Ide is non-empty, which blocks CanEdit and
 * clears the matching pending flag.
 */
using System;
using Util;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Constants;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public class MovimentoEmprestimo
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Sequencia { get; set; }
        public DateTime DataAcerto { get; set; }
        //Usuario acerto
        public Funcionario UsuarioAcerto { get; set; }
        /// <summary>
        /// Reads and writes UsuarioAcerto.Ide directly, so it throws NullReferenceException if
        /// UsuarioAcerto has been set to null; the same holds for the other __Ide pass-throughs.
        /// </summary>
        public Guid UsuarioAcerto__Ide { get => UsuarioAcerto.Ide; set => UsuarioAcerto.Ide = value; }
        //Movimento Devolvido
        public Movimento MovimentoDevolvido { get; set; }
        public Guid MovimentoDevolvido__Ide { get => MovimentoDevolvido.Ide; set => MovimentoDevolvido.Ide = value; }
        //Movimento Venda
        public Movimento MovimentoVenda { get; set; }
        public Guid MovimentoVenda__Ide { get => MovimentoVenda.Ide; set => MovimentoVenda.Ide = value; }
        public bool Efetivado { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Tipo { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public string Obra { get; set; }
        public string Observacao { get; set; }
        public decimal TotalFinal { get; set; }
        public decimal Desconto { get; set; }
        public string OutroTexto { get; set; }
        public decimal OutroValor { get; set; }
        public bool AVista { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataEmissao { get; set; }
        public Cli_For PessoaMedicao { get; set; }
        public Guid PessoaMedicao__Ide { get => this.PessoaMedicao.Ide; set => this.PessoaMedicao.Ide = value; }

        public MovimentoEmprestimo()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Sequencia = 0;
            // These objects are created before any __Ide property is touched; assigning
            // PessoaMedicao__Ide at the end of the constructor depends on PessoaMedicao already
            // existing here.
            this.UsuarioAcerto = new Funcionario();
            this.MovimentoDevolvido = new Movimento();
            this.MovimentoVenda = new Movimento();
            this.PessoaMedicao = new Cli_For();
            this.DataAcerto =
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Efetivado = false;
            this.ListAcertos = new List<MovimentoEmprestimoAcerto>();
            this.Status = (int)Registro.Status.ATIVO.toInt();
            // New records start as the 0-valued EMPRESTIMO type; MEDICAO is 1.
            this.Tipo = (int)TIPO.EMPRESTIMO.toInt();
            this.DataInicial =
            this.DataFinal = Tool.getDefaultDateTime();
            this.Obra =
            this.Observacao = string.Empty;
            this.TotalFinal =
            this.Desconto = decimal.Zero;
            this.OutroTexto = string.Empty;
            this.OutroValor = decimal.Zero;
            this.AVista = true;
            this.DataVencimento =
            this.DataEmissao = Tool.getDefaultDateTime();
            this.PessoaMedicao__Ide = Guid.Empty;
        }

        public List<MovimentoEmprestimoAcerto> ListAcertos { get; set; }
        /// <summary>
        /// Each read filters ListAcertos anew and returns a fresh list, so adding to or removing
        /// from the result leaves ListAcertos unchanged; a line with both Vendido and Devolvido
        /// above zero appears in both lists.
        /// </summary>
        public List<MovimentoEmprestimoAcerto> ListAcertosVendidos { get => this.ListAcertos.Where(i => i.Vendido > decimal.Zero).ToList(); }
        public List<MovimentoEmprestimoAcerto> ListAcertosDevolvidos { get => this.ListAcertos.Where(i => i.Devolvido > decimal.Zero).ToList(); }
        /// <summary>
        /// Editing is allowed only while not effected and before either the sale or the return
        /// movement has been linked, that is, while both Ides are still empty.
        /// </summary>
        public bool CanEdit { get => !this.Efetivado && this.MovimentoVenda.Ide.isEmpty() && this.MovimentoDevolvido.Ide.isEmpty(); }
        public bool NaoEfetivado { get => !this.Efetivado && this.hasAnyAcerto; }
        /// <summary>
        /// Sequencia 0 gives an empty string rather than "0"; 15 gives "15".
        /// </summary>
        public string getSequenciaMovDevolucao { get => this.MovimentoDevolvido.Sequencia.isZero() ? string.Empty : this.MovimentoDevolvido.Sequencia.ToString(); }
        public string getSequenciaMovVenda { get => this.MovimentoVenda.Sequencia.isZero() ? string.Empty : this.MovimentoVenda.Sequencia.ToString(); }
        public bool hasAnyAcerto { get => this.ListAcertosVendidos.Any() || this.ListAcertosDevolvidos.Any(); }
        public bool hasAnyPendente { get => this.ListAcertos.Any(i => i.TotalPendente.isNotZero()); }
        /// <summary>
        /// True when some line has a sold quantity but no sale movement is linked yet;
        /// hasDevolucaoPendente applies the same test to returned quantities and the return
        /// movement.
        /// </summary>
        public bool hasVendaPendente { get => this.ListAcertosVendidos.Any() && this.MovimentoVenda.Ide.isEmpty(); }
        public bool hasDevolucaoPendente { get => this.ListAcertosDevolvidos.Any() && this.MovimentoDevolvido.Ide.isEmpty(); }
        public string getCliForCodigoNome
        {
            // Picks the first party with a non-empty name: the return movement's, then the sale
            // movement's, then PessoaMedicao. With an empty return name and a filled sale name,
            // the sale party's getCodigoNome is returned.
            get =>
                this.MovimentoDevolvido.Cli_For.Nome.isEmpty() ?
                this.MovimentoVenda.Cli_For.Nome.isEmpty() ?
                this.PessoaMedicao.getCodigoNome :
                this.MovimentoVenda.Cli_For.getCodigoNome :
                this.MovimentoDevolvido.Cli_For.getCodigoNome;
        }
        /// <summary>
        /// Each alias carries the same Description as the member it equals, so Tipo 0 reads as "E"
        /// and Tipo 1 as "M" whichever name the value resolves to.
        /// </summary>
        public string getTipoVerbose { get => ((MovimentoEmprestimo.TIPO)Tipo).toStringDescription(); }

        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("M")]
            ACERTO = MEDICAO,
            [Description("M")]
            Acerto = MEDICAO,
            [Description("E")]
            Venda = EMPRESTIMO,
            [Description("E")]
            EMPRESTIMO = 0,

            [Description("M")]
            MEDICAO = 1,

            [System.ComponentModel.Description("M")] Medicao = MEDICAO
        }

        public enum DATA_FILTRO
        {
            // The names callers also use for these values.
            [Description("Emissão")]
            DATA_EMISSAO = EMISSAO,
 
            [Description("Emissão")]
            EMISSAO = 0,//Data de emissao do movimento
            
            [Description("Acerto")]
            ACERTO = 1,//Data do acerto
        }
    }
}
