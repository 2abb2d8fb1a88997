/*
 * Holds settings for a receivables screen as bound properties, and the constructor gives each one
 * a default. isValidRecebimentoEletronico checks that the electronic-receipt pair is filled in.
 * Related records are held as nested objects, all created in the constructor. Each
 * double-underscore property has no storage of its own and reads and writes the key of its nested
 * object.
 */
using Entity.Enumerators.FinanceiroContaEnumerators;
using System;
using Util.Extensions;

namespace Entity.Configs {
    public class Recebiveis_CarneRapido_Config {
        #region BIND       
        public int CaixaPadrao { get; set; }
        public int CartaoPadrao { get; set; }
        public int Reparcelar_Dias { get; set; }

        public bool Nao_Permite_Reparcelar { get; set; }

        public PlanoConta1 PlanoConta1Padrao { get; set; }
        /// <summary>
        /// This property has no storage of its own: it reads and writes PlanoConta1Padrao.Codigo.
        /// Replacing PlanoConta1Padrao therefore changes its value, and setting that object to null
        /// makes both accessors throw NullReferenceException.
        /// </summary>
        public int PlanoPadrao { get => PlanoConta1Padrao.Codigo; set => PlanoConta1Padrao.Codigo = value; }
        public int Numero_Vias_Impressao { get; set; }

        public bool UtilizarTef { get; set; }

        public EtiquetaReport LayoutCarne { get; set; }
        public Guid LayoutCarne__Ide { get => this.LayoutCarne.Ide; set => this.LayoutCarne.Ide = value; }

        public int FilialPadrao { get; set; }

        public int TipoVencimentoRenegociado { get; set; }

        public Operacao OperacaoRecebimentoEletronico { get; set; }
        public Produto ProdutoReferenteRecebimentoEletronico { get; set; }
        public int OperacaoRecebimentoEletronico__Codigo { get => this.OperacaoRecebimentoEletronico.Codigo; set => this.OperacaoRecebimentoEletronico.Codigo = value; }
        public Guid ProdutoReferenteRecebimentoEletronico__Ide { get => this.ProdutoReferenteRecebimentoEletronico.Ide; set => this.ProdutoReferenteRecebimentoEletronico.Ide = value; }

        public Guid PixPadrao { get; set; }

        public string TipoContaReparcelamento { get; set; }
        public Guid ContaBancariaCarteira__Ide { get; set; }

        public bool VerificaEmprestimoEmAberto { get; set; }

        public bool NaoImprimirNfceRecebimentoAutomatico { get; set; }

        #endregion
        public string TELA = "RECEBIVEIS_CARNERAPIDO";
        public Recebiveis_CarneRapido_Config() {
            CaixaPadrao = 0;
            CartaoPadrao = 0;
            Reparcelar_Dias = 0;
            Nao_Permite_Reparcelar = false;
            PlanoConta1Padrao = new PlanoConta1();
            Numero_Vias_Impressao = 1;
            UtilizarTef = false;
            LayoutCarne = new EtiquetaReport();
            FilialPadrao = 0;
            TipoVencimentoRenegociado = 0;
            OperacaoRecebimentoEletronico = new Operacao();
            ProdutoReferenteRecebimentoEletronico = new Produto();
            PixPadrao = ContaBancariaCarteira__Ide = Guid.Empty;
            // The account type is kept as the text made by the toString extension, so code
            // comparing against it must use the same conversion.
            TipoContaReparcelamento = TipoContaEnumerator.Carteira.toString();
            VerificaEmprestimoEmAberto = false;
            NaoImprimirNfceRecebimentoAutomatico = false;
        }

        #region CONDITIONS
        /// <summary>
        /// Both keys must be set: the operation code must pass isNotZero and the product Ide must
        /// pass isNotEmpty. The product is not examined when the code check fails, since &amp;&amp;
        /// stops early.
        /// </summary>
        public bool isValidRecebimentoEletronico() => OperacaoRecebimentoEletronico.Codigo.isNotZero() && ProdutoReferenteRecebimentoEletronico.Ide.isNotEmpty();
        #endregion
    }
}
