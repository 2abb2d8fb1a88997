/*
 * Holds the expedition screen settings under the Tela key "ExpedicaoConfig". The mode is kept as
 * an int and defaults to the Padrao enum value.
 */
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators;
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class ExpedicaoConfig : BaseConfig<ExpedicaoConfig>
    {
        public override string Tela { get { return "ExpedicaoConfig"; } }
        public Boolean QuantidadeManual { get; set; }
        public Int32 Modo { get; set; }

        public ExpedicaoConfig()
        {
            Modo = ModoTelaExpedicaoEnumerator.Padrao.toInt();
            QuantidadeManual = false;
        }

        public Boolean isModoEntregaProgramada()
        {
            // Compares the stored int with the int value of EntregaProgramada.
            return Modo.Equals(ModoTelaExpedicaoEnumerator.EntregaProgramada.toInt());
        }
    }
}
