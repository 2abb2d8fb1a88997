/*
 * Holds a tax class record and its list of per-operation rules, together with static lookup lists
 * of tax codes for IPI and IBS/CBS. Each static method builds a new list on every call, so a
 * caller may change the returned list without affecting later calls. Matching against these lists
 * is exact string comparison. Some codes appear in more than one list, so callers checking several
 * lists can get more than one match for the same code.
 */
using System;
using System.Collections.Generic;
using DFe.Util;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity
{
    public class ClasseImpostoDFe
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// codigo de identificação
        /// </summary>
        public int Codigo { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// data da ultima alteração do registro
        /// </summary>
        public DateTime DataAlteracao { get; set; }
        
        public int Status { get; set; }

        /// <summary>
        /// variavel trabalhada na entrada/saida, variavel para explicar regras de impostos de icms para cada regra de cfop e operacao
        /// </summary>
        public List<ClasseImpostoOperacaoDFe> Operacoes { get; set; }
        
        public bool SaveWeb { get; set; }
        
        /// <summary>
        /// Defaults make a new record inactive-looking only through Status: ids are empty or zero,
        /// and the name is empty. The date comes from Tool.getDefaultDateTime. Operacoes starts as
        /// an empty list rather than null.
        /// </summary>
        public ClasseImpostoDFe()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Nome = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            // Ativo is a defined member valued 0, so toInt yields 0 here.
            Status = EnumExtension.toInt(Registro.Status.Ativo);
            Operacoes = new List<ClasseImpostoOperacaoDFe>();
            SaveWeb = false;
        }

        #region CstIpi Calculos
        /// <summary>
        /// lista de cst que serão consideradas nt
        /// </summary>
        /// <returns>retorna lista de string</returns>
        public static List<string> ipiCstNt()
        {
            // The codes that count as nt for IPI; they are two-character strings, so "1" or "01 "
            // will not match "01".
            List < string > cstNt = new List < string >()
            {
                "01",
                "02",
                "03",
                "04",
                "51",
                "52",
                "53",
                "54"
            };

            return cstNt;
        }

        /// <summary>
        /// Exact match against the list; null, padded or single-digit text returns false.
        /// </summary>
        public static bool isIpiNt(string ipiCst)
        {
            return ipiCstNt().Contains(ipiCst);
        }

        /// <summary>
        /// Plain negation, so null or any unknown code is reported as not nt.
        /// </summary>
        public static bool isNotIpiNt(string ipiCst)
        {
            return !isIpiNt(ipiCst);
        }
        #endregion

        #region IbsCbs
        /// <summary>
        /// Holds 02, 53 and 61, the same codes as the monofásico ICMS lists in
        /// ClasseImpostoOperacaoDFe except 15.
        /// </summary>
        public static List<string> listCstMonofasicoParaCalculoQuantidadeAndAdRem()
        {
            List<string> cSTRegrasParaImpostoQClass = new List<string>()
            {
                "02",
                "53",
                "61"
            };

            return cSTRegrasParaImpostoQClass;
        }
        /// <summary>
        /// 515 is also in listCstIbsCbsReducaoAliquota, so it matches both checks.
        /// </summary>
        public static List<string> listCstIbsCbsDiferimento()
        {
            List<string> listCstIbsCbsDiferimento = new List<string>()
            {
                "510",
                "515"
            };

            return listCstIbsCbsDiferimento;
        }
        public static List<string> listCstIbsCbsReducaoAliquota()
        {
            List<string> listCstIbsCbsReducaoAliquota = new List<string>()
            {
                "011",
                "200",
                "515"
            };

            return listCstIbsCbsReducaoAliquota;
        }
        /// <summary>
        /// Contains every code of the diferimento and redução lists (011, 200, 510, 515) but not
        /// the monofásico code 620.
        /// </summary>
        public static List<string> listCstComIndicadorgIbsCbs()
        {
            List<string> listCstComIndicadorgIbsCbs = new List<string>()
            {
                "000",
                "010",
                "011",
                "200",
                "220",
                "221",
                "222",
                "510",
                "515",
                "550",
                "830"
            };

            return listCstComIndicadorgIbsCbs;
        }
        public static List<string> listCstIbsCbsMonofasico()
        {
            List<string> listCstIbsCbsMonofasico = new List<string>()
            {
                "620",
            };

            return listCstIbsCbsMonofasico;
        }

        /// <summary>
        /// Six-character class codes. 620002, 620003 and 620004 also appear in the Reten, Dif and
        /// Ret lists, so each of them matches this list and one other.
        /// </summary>
        public static List<string> listcClassTribComgMonoPadrao()
        {
            List<string> listcClassTribComgMonoPadrao = new List<string>()
            {
                "620001",
                "620002",
                "620003",
                "620004"
            };

            return listcClassTribComgMonoPadrao;
        }

        public static List<string> listcClassTribComgMonoReten()
        {
            List<string> listcClassTribComgMonoReten = new List<string>()
            {
                "620002",
            };

            return listcClassTribComgMonoReten;
        }

        /// <summary>
        /// 620005 and 620006 are found only here, while 620004 is also in the Padrao list.
        /// </summary>
        public static List<string> listcClassTribComgMonoRet()
        {
            List<string> listcClassTribComgMonoRet = new List<string>()
            {
                "620004",
                "620005",
                "620006"
            };

            return listcClassTribComgMonoRet;
        }
        public static List<string> listcClassTribComgMonoDif()
        {
            List<string> listcClassTribComgMonoDif = new List<string>()
            {
                "620003"
            };

            return listcClassTribComgMonoDif;
        }

        public static List<string> listcClassTribComgCredPresOper()
        {
            List<string> listcClassTribComgCredPresOper = new List<string>()
            {
                "000003",
                "000004",
                "410014",
                "410016"
            };

            return listcClassTribComgCredPresOper;
        }

        /// <summary>
        /// Shares 01 to 04 with listcCredPresCbs; 07, 08, 09, 11 and 12 are IBS-only.
        /// </summary>
        public static List<string> listcCredPresIbs()
        {
            List<string> listcCredPresIbs = new List<string>()
            {
                 "01",
                 "02",
                 "03",
                 "04",
                 "07",
                 "08",
                 "09",
                 "11",
                 "12",
            };

            return listcCredPresIbs;
        }

        /// <summary>
        /// 05, 06, 10 and 13 are CBS-only; every other code here is also in the IBS list.
        /// </summary>
        public static List<string> listcCredPresCbs()
        {
            List<string> listcCredPresCbs = new List<string>()
            {
                 "01",
                 "02",
                 "03",
                 "04",
                 "05",
                 "06",
                 "10",
                 "13",
            };

            return listcCredPresCbs;
        }
        #endregion
    }
}
