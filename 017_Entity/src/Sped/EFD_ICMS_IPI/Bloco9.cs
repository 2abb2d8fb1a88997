/*
 * Models a closing block: an opening record, a closing record and a final record, plus a list of
 * Registro9900 entries, all created by the constructor. Bloco9.QuantRegistros sums each record's
 * 0-or-1 count, decided only by REG_001. Nothing here fills QTD_REG_BLC_003, QTD_LIN_9_002 or
 * QTD_LIN_002; they keep whatever the caller assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class Bloco9
    {
        public Registro9001 R9001 { get; set; }
        public Registro9990 R9990 { get; set; }
        public Registro9999 R9999 { get; set; }
        public List<Registro9900> R9900 { get; set; }

        public Bloco9()
        {
            R9001 = new Registro9001();
            R9990 = new Registro9990();
            R9999 = new Registro9999();
            R9900 = new List<Registro9900>();
        }

        /// <summary>
        /// Example: R9001, R9990 and R9999 set, plus four R9900 entries with REG_001 set, give 3 +
        /// 4 = 7. R9900 entries with an empty REG_001 add nothing.
        /// </summary>
        public int QuantRegistros => R9001.QuantRegistros + R9990.QuantRegistros + R9999.QuantRegistros + R9900.Sum(i => i.QuantRegistros);
    }

    public class Registro9001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9900
    {
        public string REG_001 { get; set; }
        public string REG_BLC_002 { get; set; }
        public int QTD_REG_BLC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_9_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9999
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
