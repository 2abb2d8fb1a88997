using System;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro v4
    /// </summary>
    public class RegistroV4
    {

        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "V4";

        /// <summary>
        /// data 屬性
        /// </summary>
        public DateTime Data => DateTime.Now;

        /// <summary>
        /// The reg v4
        /// </summary>
        public RegistroV4() { }
    }
}
