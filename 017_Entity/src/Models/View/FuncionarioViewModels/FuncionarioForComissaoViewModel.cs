/*
 * Employee data for the commission screen: identity, four commission values and the inactive flag.
 * An instance is either built empty or copied from a Funcionario.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.FuncionarioViewModels
{
    /// <summary>
    /// Usado apenas na tela de comissão
    /// </summary>
    [Serializable]
    public class FuncionarioForComissaoViewModel
    {
        public Guid Ide { get; set; }

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public string Apelido { get; set; }

        public decimal ComissaoVenda { get; set; }

        public decimal ComissaoServico { get; set; }

        public decimal ComissaoVendaVendedor2 { get; set; }

        public decimal ComissaoServicoVendedor2 { get; set; }

        public bool Inativo { get; set; }

        public FuncionarioForComissaoViewModel()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = Apelido = string.Empty;
            ComissaoVenda = ComissaoServico = ComissaoVendaVendedor2 = ComissaoServicoVendedor2 = 0;
            Inativo = false;
        }

        /// <summary>
        /// Copies each shown field from funcionario; a null argument throws NullReferenceException
        /// on the first read.
        /// </summary>
        public FuncionarioForComissaoViewModel(Funcionario funcionario)
        {
            Ide = funcionario.Ide;
            Codigo = funcionario.Codigo;
            Nome = funcionario.Nome;
            Apelido = funcionario.Apelido;
            ComissaoVenda = funcionario.ComissaoVenda;
            ComissaoServico = funcionario.ComissaoServico;
            ComissaoVendaVendedor2 = funcionario.ComissaoVendaVendedor2;
            ComissaoServicoVendedor2 = funcionario.ComissaoServicoVendedor2;
            Inativo = funcionario.Inativo;
        }

        //não remover este obj, para se usar futuramente.
        public string getCodigoWithApelido()
        {
            // Joins Codigo passed through emptyIfZero, then " - ", then Apelido. When
            // Apelido.isEmpty() is true, Nome is used instead, so an empty Apelido makes the text
            // end in Nome.
            return this.Codigo.emptyIfZero() + " - " + (this.Apelido.isEmpty() ? this.Nome : this.Apelido);
        }
    }
}
