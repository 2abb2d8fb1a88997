/*
 * Product registration defaults: code and EAN rules, blocking flags, and three linked objects
 * (unit, tax class and CEST) reached through __Ide properties that pass through to them.
 */
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class ProdutoConfig
    {
        public bool BloquearCodProduto { get; set; }
        public string Produto__IndicadorEscala { get; set; }
        public UnidadeMedida Unidade { get; set; }
        /// <summary>
        /// This accessor and the two __Ide accessors below read and write the Ide of their object,
        /// so each object must not be null; the constructor creates all three.
        /// </summary>
        public Guid Unidade__Ide
        {
            get => this.Unidade.Ide;
            set => this.Unidade.Ide = value;
        }
        public ClasseImposto ClasseImposto { get; set; }
        public Guid ClasseImposto__Ide
        {
            get => this.ClasseImposto.Ide;
            set => this.ClasseImposto.Ide = value;
        }
        public Cest CEST { get; set; }
        public Guid CEST__Ide
        {
            get => this.CEST.Ide;
            set => this.CEST.Ide = value;
        }

        public bool ValidarEan { get; set; }
        public int TipoEan { get; set; }
        public bool BloquearEan { get; set; }
        public bool BloquearDuplicadoCodigoAdicional { get; set; }
        public bool BloquearGeracaoCodigoAutomatico { get; set; }
        public bool BloquearPrecoMenorQueCusto { get; set; }
        public bool BloquearCadastroSemEanInformado { get; set; }
        public bool GerarHistoricoDescricao { get; set; }
        public string TELA = "PRODUTO_CONFIG";

        /// <summary>
        /// BloquearCodProduto and BloquearDuplicadoCodigoAdicional start true, and every other flag
        /// starts false.
        /// </summary>
        public ProdutoConfig()
        {
            this.BloquearCodProduto = true;
            this.Produto__IndicadorEscala = string.Empty;
            this.Unidade = new UnidadeMedida();
            this.ClasseImposto = new ClasseImposto();
            this.CEST = new Cest();
            this.ValidarEan = false;
            // TipoEan holds the integer of EAN13 obtained through toInt, not the enum value
            // itself.
            this.TipoEan = Produto.TIPO_CODIGO_EAN.EAN13.toInt();
            this.BloquearEan = false;
            this.BloquearDuplicadoCodigoAdicional = true;
            this.BloquearGeracaoCodigoAutomatico = false;
            this.BloquearPrecoMenorQueCusto = false;
            this.BloquearCadastroSemEanInformado = this.GerarHistoricoDescricao = false;
        }
    }
}
