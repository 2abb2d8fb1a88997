/*
 * Serializable row of one branch's ICMS obligation codes for a single state, keyed by a Guid and
 * tied to the branch by Filial__Codigo. The constructor fills the strings with empty, the branch
 * code with 0, the date with Tool.getDefaultDateTime() and the status with Normal.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// ICMS obligation codes of a branch for one state (UF), as the SPED files report them.
    /// </summary>
    [Serializable]
    public class ObrigacaoIcms
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public string UF { get; set; }
        public string IcmsCodObrigacao { get; set; }
        public string IcmsStSaidaUfCodObrigacao { get; set; }
        public string IcmsStSaidaOutraUfCodObrigacao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public ObrigacaoIcms()
        {
            this.Ide = Guid.Empty;
            this.Filial__Codigo = 0;
            this.UF = string.Empty;
            this.IcmsCodObrigacao = string.Empty;
            this.IcmsStSaidaUfCodObrigacao = string.Empty;
            this.IcmsStSaidaOutraUfCodObrigacao = string.Empty;
            this.DataAlteracao = Tool.getDefaultDateTime();
            // Uses Registro.Status.Normal, where Movimento_TEF starts at Ativo, and calls toInt as
            // a plain static method.
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
        }
    }
}
