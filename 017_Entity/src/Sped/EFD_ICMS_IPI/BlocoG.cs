/*
 * Holds block G's opening and closing records and counts how many of them are filled in, so block
 * G adds 0, 1 or 2 lines to the file's totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class BlocoG
    {
        public RegistroG001 g001 { get; set; }
        public RegistroG990 g990 { get; set; }

        public BlocoG()
        {
            g001 = new RegistroG001();
            g990 = new RegistroG990();
        }

        /// <summary>
        /// Example: G001 with REG_001 set and G990 with it empty gives 1 + 0 = 1.
        /// </summary>
        public int QuantRegistros => g001.QuantRegistros + g990.QuantRegistros;
    }

    public class RegistroG001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroG990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_G_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
