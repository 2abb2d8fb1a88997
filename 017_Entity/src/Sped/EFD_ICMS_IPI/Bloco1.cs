/*
 * Holds the records of one block as plain objects and counts how many of them are filled in.
 * Bloco1 owns a Registro1001, a Registro1990 and a Registro1010, plus lists of Registro1600 and
 * Registro1601, and creates all of them in its constructor; callers fill in fields and add list
 * items. Each record reports 1 from QuantRegistros when isEmpty does not flag its REG_001, and
 * Bloco1.QuantRegistros adds these up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class Bloco1
    {
        public Registro1001 R1001 { get; set; }
        public Registro1990 R1990 { get; set; }
        public Registro1010 R1010 { get; set; }
        public List<Registro1600> R1600 { get; set; }
        public List<Registro1601> R1601 { get; set; }

        /// <summary>
        /// Creates every child up front so QuantRegistros can read them without null checks. If a
        /// caller later assigns null to any of these properties, QuantRegistros throws.
        /// </summary>
        public Bloco1()
        {
            R1001 = new Registro1001();
            R1990 = new Registro1990();
            R1010 = new Registro1010();
            R1600 = new List<Registro1600>();
            R1601 = new List<Registro1601>();
        }

        /// <summary>
        /// Recomputed on every read, so it includes items added since the last call. Example:
        /// R1001, R1010 and R1990 with REG_001 set, plus three R1600 items of which one has an
        /// empty REG_001, give 1 + 1 + 1 + 2 = 5.
        /// </summary>
        public int QuantRegistros => R1001.QuantRegistros + R1990.QuantRegistros + R1010.QuantRegistros + R1600.Sum(i => i.QuantRegistros) + R1601.Sum(i => i.QuantRegistros);
    }

    public class Registro1001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }

        /// <summary>
        /// Counts this record alone: 1 when isEmpty does not flag REG_001, else 0. No other field
        /// plays a part, so a record with values but no REG_001 counts 0.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        /// <summary>
        /// Gives the same result as QuantRegistros here because the record has no children; in
        /// records that hold children the two differ.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro1010
    {
        public string REG_001 { get; set; }
        public string IND_EXP_002 { get; set; }
        public string IND_CCRF_003 { get; set; }
        public string IND_COMB_004 { get; set; }
        public string IND_USINA_005 { get; set; }
        public string IND_VA_006 { get; set; }
        public string IND_EE_007 { get; set; }
        public string IND_CART_008 { get; set; }
        public string IND_FORM_009 { get; set; }
        public string IND_AER_010 { get; set; }
        public string IND_GIAF1_011 { get; set; }
        public string IND_GIAF3_012 { get; set; }
        public string IND_GIAF4_013 { get; set; }
        public string IND_REST_RESSARC_COMPL_ICMS_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro1600
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public decimal TOT_CREDITO_003 { get; set; }
        public decimal TOT_DEBITO_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro1601
    {
        public string REG_001 { get; set; }
        public string COD_PART_IP_002 { get; set; }
        public string COD_PART_IT_003 { get; set; }
        public decimal TOT_VS_004 { get; set; }
        public decimal TOT_ISS_005 { get; set; }
        public decimal TOT_OUTROS_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro1990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_1_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
