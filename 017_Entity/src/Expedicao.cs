/*
 * Represents a shipment with its shipped product lines and responsible employee, and derives its
 * progress state from DataInicio and DataFim alone. The employee id is not stored separately but
 * read and written through the FuncionarioResponsavel object, so that object must exist whenever
 * the id is touched. getExpedicaoSituacaoDescricao builds on getExpedicaoSituacao by matching the
 * text it returns.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators;
using static Util.Enumerators.Registro;

namespace Entity
{
    [Serializable()]
    public class Expedicao
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Tipo { get; set; }
        public Guid Relacionado__Ide { get; set; }
        public Guid FuncionarioResponsavel__Ide { get => FuncionarioResponsavel.Ide; set => FuncionarioResponsavel.Ide = value; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public string Observacao { get; set; }
        public List<ExpedicaoProduto> ProdutosExpedidos { get; set; }

        /// <summary>
        /// The field initializer runs before the constructor body, which lets the constructor
        /// assign FuncionarioResponsavel__Ide before it replaces this object; the Guid.Empty
        /// written then lands on this first instance and is discarded with it.
        /// </summary>
        public Funcionario FuncionarioResponsavel = new Funcionario();

        public Expedicao()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Util.Enumerators.Registro.Status.status0;
            this.Tipo = (int)TipoExpedicao.ExpedicaoPorMovimento;
            this.Relacionado__Ide = Guid.Empty;
            this.FuncionarioResponsavel__Ide = Guid.Empty;
            this.DataInicio = Tool.getDefaultDateTime();
            this.DataFim = Tool.getDefaultDateTime();
            this.ProdutosExpedidos = new List<ExpedicaoProduto>();

            this.FuncionarioResponsavel = new Funcionario();
            this.Observacao = string.Empty;
        }

        public string getExpedicaoSituacao()
        {
            // A start equal to the default date means not started; a start later than DataFim
            // means in progress; anything else counts as finished, including DataFim equal to
            // DataInicio. Example: start 10:00 with end 09:00 gives in progress, while end 10:00
            // gives finished.
            if (this.DataInicio.isDefaultDate())
                return Enumerators.ComercialEnumerators.SaidaEnumerators.StatusExpedicao.ExpedicaoNaoIniciada.toStringDescription();
            else if (this.DataInicio.isNotDefaultDate() && this.DataInicio > this.DataFim)
                return Enumerators.ComercialEnumerators.SaidaEnumerators.StatusExpedicao.ExpedicaoEmAndamento.toStringDescription();
            else
                return Enumerators.ComercialEnumerators.SaidaEnumerators.StatusExpedicao.ExpedicaoFinalizada.toStringDescription();
        }

        public string getExpedicaoSituacaoDescricao()
        {
            // Chooses by comparing description text, calling getExpedicaoSituacao again for each
            // test, then maps the state to the matching ExpedicaoDescricao text.
            if (this.getExpedicaoSituacao().Equals(Enumerators.ComercialEnumerators.SaidaEnumerators.StatusExpedicao.ExpedicaoNaoIniciada.toStringDescription()))
                return Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators.ExpedicaoDescricao.ExpedicaoNaoIniciada.toStringDescription();
            else if (this.getExpedicaoSituacao().Equals(Enumerators.ComercialEnumerators.SaidaEnumerators.StatusExpedicao.ExpedicaoEmAndamento.toStringDescription()))
                return Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators.ExpedicaoDescricao.ExpedicaoEmAndamento.toStringDescription();
            else
                return Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators.ExpedicaoDescricao.ExpedicaoFinalizada.toStringDescription();
        }

        public string FuncionarioResponsavel__Nome => this.FuncionarioResponsavel.Nome;
    } //Expedicao
}
