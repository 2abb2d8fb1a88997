/*
 * Holds one exchange rate between two currency codes on a given date, with default values set by
 * the constructor and no behaviour of its own.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public class MoedaCotacao
    {
        #region Basic
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string MoedaTo__Code { get; set; }
        public string MoedaFrom__Code { get; set; }
        public decimal Rate { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        #endregion /Basic

        /// <summary>
        /// ContasAPagar and Recebivel share values with CONTA_PAGAR_VIEW and RECEBIVEIS_VIEW, so
        /// each pair compares equal and converting the value to a name may give either member.
        /// </summary>
        public enum ORIGEM
        {
            RECEBIVEIS_VIEW = 1,
            CONTA_PAGAR_VIEW = 2,
            MoedaViewRecebiveis = 3,
            MoedaViewContasPagar = 4,
            ContasAPagar = CONTA_PAGAR_VIEW,
            Recebivel = RECEBIVEIS_VIEW
        }

        public MoedaCotacao()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Data = Tool.getDefaultDateTime();
            MoedaTo__Code = string.Empty;
            MoedaFrom__Code = string.Empty;
            Rate = decimal.Zero;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
        }




    }
}
