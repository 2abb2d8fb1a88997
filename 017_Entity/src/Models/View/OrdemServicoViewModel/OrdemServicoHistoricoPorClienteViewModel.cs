/*
 * History row for one client's service orders, with defaults of Guid.Empty, 0, empty strings and
 * the default date. Each date getter formats its date through toStringDateOrEmpty, and
 * getSiglaPrioridade passes the numeric priority to Movimento_OS.getFirstCaracterPrioridade.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.OrdemServicoViewModel
{
    public class OrdemServicoHistoricoPorClienteViewModel
    {
        public Guid MovimentoIde { get; set; }
        public String Responsavel { get; set; }
        public String ClienteNome { get; set; }
        public int NumeroOs { get; set; }
        public String Situacao { get; set; }
        public String TipoOs { get; set; }
        public String IdentificacaoEquip { get; set; }
        public int Prioridade { get; set; }
        public DateTime DataCadastro { get; set; }
        public DateTime DataPrevisao { get; set; }
        public DateTime DataConclusao { get; set; }

        public OrdemServicoHistoricoPorClienteViewModel()
        {
            this.MovimentoIde = Guid.Empty;
            this.NumeroOs = 0;
            this.TipoOs = this.IdentificacaoEquip = this.Situacao = this.ClienteNome = this.Responsavel = string.Empty;
            this.Prioridade = 0;
            // All three dates share the default value, so each getter below handles an unset date
            // the same way.
            this.DataCadastro = this.DataPrevisao = this.DataConclusao = Tool.getDefaultDateTime();
        } //OrdemServicoHistoricoPorClienteViewModel

        public String getDataCadastro => this.DataCadastro.toStringDateOrEmpty();
        public String getDataPrevisao => this.DataPrevisao.toStringDateOrEmpty();
        public String getDataConclusao => this.DataConclusao.toStringDateOrEmpty();
        public String getSiglaPrioridade => Movimento_OS.getFirstCaracterPrioridade(this.Prioridade);
    }
}
