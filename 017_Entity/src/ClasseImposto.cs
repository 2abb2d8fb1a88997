/*
 * Holds a tax class record with its list of operations, plus static code lists and predicates that
 * other code uses to test CST, CSOSN, cClassTrib and credit codes by membership. Each list
 * accessor builds a new List on every call, so a caller may add to or remove from the result
 * without changing what later calls return. Instance state is the record fields plus a flag that
 * decides whether Newtonsoft.Json writes Operacoes; the constructor turns that flag on. The Goiás
 * check reads the logged-in branch through Login.get, so that session state must be set before it
 * is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Util;
using Util.Extensions;
using System.Linq;

namespace Entity
{
    [Serializable]
    public class ClasseImposto
    {
        public Guid Ide                                 { get; set; } 
        /// <summary>
        /// Id is left out of JSON, so a round trip through Newtonsoft keeps only Ide as the
        /// identity and Id stays at zero unless set afterwards.
        /// </summary>
        [JsonIgnore]  
        public int Id                                   { get; set; }
        public int Codigo                               { get; set; }
        public string Nome                              { get; set; } = string.Empty;
        [JsonIgnore]
        public DateTime DataAlteracao                   { get; set; } = Tool.getDefaultDateTime();
        /// <summary>
        /// New records start with the Normal status code, converted to int by the toInt extension.
        /// </summary>
        public int Status                               { get; set; } = Util.Enumerators.Registro.Status.Normal.toInt();
        public List<ClasseImpostoOperacao> Operacoes    { get; set; } = new List<ClasseImpostoOperacao>();
        public bool SaveWeb                             { get; set; } = false;


        /// <summary>
        /// Serialization of Operacoes is on by default; callers turn it off per instance before
        /// serializing when the operations should be left out.
        /// </summary>
        public ClasseImposto() 
        {
            SerializeOperacoes = true; // Núcleo
        }

        #region SerializeOperacoes (Núcleo)
        // Utilizado para não serializar as operações. ShouldSerialize [ NomeDaPropriedade ]
        [JsonIgnore]
        public bool SerializeOperacoes  { get; set; }
        /// <summary>
        /// Newtonsoft.Json finds this method by its ShouldSerialize plus property name pattern and
        /// omits Operacoes from the output when it returns false.
        /// </summary>
        public bool ShouldSerializeOperacoes()
        {
            return SerializeOperacoes;
        }
        #endregion

        #region CST/CSOSN/ICMS
        public static List<string> listCST_Normal
        {
            // The setter has an empty body, so assigning to this property has no effect and every
            // read returns the same fresh content.
            get { return new List<string> { "00" }; }
            private set { }
        }
        public static List<string> listCSOSN_Normal
        {
            get { return new List<string> { "101", "102", "103", "300", "400" }; }
            private set { }
        }

        public static List<string> listCST_Isenta_Com_ST
        {
            get { return new List<string> { "30" }; }
            private set { }
        }

        public static List<string> listCST_Red
        {
            get { return new List<string> { "20" }; }
            private set { }
        }

        /// <summary>
        /// Order is 900, 90, 10; membership tests are unaffected, but code that reads by index sees
        /// 900 first.
        /// </summary>
        public static List<string> listCST_ICMS_10_And_Outros
        {
            get { return new List<string> { "900", "90", "10" }; }
            private set { }
        }

        public static List<string> listCST_ICMS_900
        {
            get { return new List<string> { "900" }; }
            private set { }
        }
         
        public static List<string> listCST_10
        {
            get { return new List<string> { "10" }; }
            private set { }
        }

        public static List<string> listCST_70
        {
            get { return new List<string> { "70" }; }
            private set { }
        }
        public static List<string> listCST_ST
        {
            get { return new List<string> { "201", "202", "203" }; }
            private set { }
        }
        public static List<string> listCstStForSintegra
        {
            get
            {
                // Aqui não deixa apenas o ST, é usado em conjunto com outro grid em produção
                List<string> lista = new List<string>();
                // Built in this order, the result is 201, 202, 203, 10, 30, 70, six entries, with
                // no duplicates because the four source lists do not overlap.
                lista.AddRange(listCST_ST);
                lista.AddRange(listCST_10);
                lista.AddRange(listCST_Isenta_Com_ST);
                lista.AddRange(listCST_70);
                return lista;
            }
            private set { }
        }
        // ICMS = 09  PERC CRED / #ST RETIDO
        public static List<string> listCST_ST_Ret
        {
            get
            {
                return new List<string>
                {
                    "500", // SC somente
                    "60",
                };
            }
            private set { }
        }
        public static List<string> listCST_Isento
        {
            get
            {
                return new List<string>
                {
                    "40", // Pernambuco
                    "41", // Ceará
                    "50", // ICMS Alíquota zero
                };
            }
            private set { }
        }
         
        // ICMS = 09  PERC CRED / #ST RETIDO 
        public static List<string> listCST_Diferido
        {
            get { return new List<string> { "51" }; }
            private set { }
        }

        public static List<string> listCST_Perc_Cred
        {
            // Shares 101 with listCSOSN_Normal, 201 with listCST_ST and 900 with listCST_ICMS_900,
            // so a code can fall into several of these groups at once.
            get { return new List<string> { "101", "201", "900" }; }
            private set { }
        }
        #endregion

        #region Group CST
        public static List<string> listAllCstSubstituicaoTributaria()
        {
            // Spans both numbering schemes: 10, 30, 70 and 90 from the two-digit lists and 201,
            // 202, 203 and 900 from the three-digit ones.
            return new List<string>
            {
                "10", "30", "70", "90", "201", "202", "203", "900"
            };
        }
        // Ver códigos fiscais atualizados -> https://www.avalara.com/blog/pt/fiscal/codigos-monofasicos-pis-cofins.html
        public static List<string> listAllCstMonofasico()
        {
            // Equals the union of listCstMonofasico (02, 15), listCstMonofasicoDiferimento (53)
            // and listCstMonofasicoRetidoAnteriormente (61).
            return new List<string>
            {
                "02", "15", "53", "61",
            };
        }
        public static List<string> listAllCstMonofasicoExcetoRetido()
        {
            // Não inclui "61" (Monofásica com Retenção Anterior)
            return new List<string>
            {
                "02", "15", "53",
            };
        }

        public static List<string> listCstMonofasico()
        {
            return new List<string>
            {
                "02", "15",
            };
        }
        public static List<string> listCstMonofasicoDiferimento()
        {
            return new List<string>
            {
                "53",
            };
        }
        public static List<string> listCstMonofasicoRetidoAnteriormente()
        {
            return new List<string>
            {
                "61",
            };
        }
        public static List<string> listCstMonofasicoParaCalculoQuantidadeAndAdRem()
        {
            // Same as listAllCstMonofasico without 15.
            return new List<string>
            {
                "02", "53", "61",
            };
        }
        #endregion

        #region Operacoes
        public List<ClasseImpostoOperacao> OperacoesOnlyAtivos()
        {
            // Returns a new list, so removing items from it leaves Operacoes untouched; Operacoes
            // must not be null or Where throws.
            return Operacoes.Where(i => i.Status.isNotApagado()).ToList();
        }

        public string OperacoesAtivas
        {
            // Joins the Operacao__Codigo of each operation whose Status passes isNotApagado, using
            // the Util join extension with ", " as separator.
            get { return Operacoes.Where(i => i.Status.isNotApagado()).Select(i => i.Operacao__Codigo).join(", "); }
        }
        #endregion

        #region Reforma Tributária 2026
        #region GBS
        #region CST
        /// <summary>Retorna lista de CST que contemplam Indicador de GBS.</summary>
        public static List<string> listCstComIndicadorgIbsCbs()
        {
            // Eleven codes; 510 and 515 also appear in listCstIbsCbsDiferimento, and 011, 200 and
            // 515 in listCstIbsCbsReducaoAliquota.
            return new List<string>
            {
                "000", "010","011",
                "200","220","221","222",
                "510","515","550",
                "830"
            };
        }

        /// <summary>Lista de CST com Diferimento e Devolução Diferida. Habilita o campo pDifIBS.</summary>
        public static List<string> listCstIbsCbsDiferimento()
        {
            return new List<string>
            {
                "510", "515"
            };
        }

        /// <summary>Lista de CST com Redução de Alíquota. Habilita o campo pRedAliqIBS.</summary>
        public static List<string> listCstIbsCbsReducaoAliquota()
        {
            // 515 is also in the deferral list, so a 515 item enables both pDifIBS and
            // pRedAliqIBS.
            return new List<string>
            {
                "011", "200", "515"
            };
        }

        /// <summary>Lista de CST com tributação monofásica regular (620, sem diferimento/retenção anterior).</summary>
        public static List<string> listCstIbsCbsMonofasico()
        {
            return new List<string>
            {
                "620"
            };
        }

        /// <summary>Lista de cClassTrib monofásicos REGULARES (620001, 620002, 620003, 620004). Habilita pAliqEfetBCMono.</summary>
        public static List<string> listcClassTribComgMonoPadrao()
        {
            // 620002, 620003 and 620004 also appear in the retention, deferral and later-retention
            // lists below, so one cClassTrib can enable several fields at once.
            return new List<string>
            {
                "620001", "620002", "620003", "620004"
            };
        }

        /// <summary>Lista de cClassTrib com Retenção Monofásica Anterior (qBCMonoReten habilitado).</summary>
        public static List<string> listcClassTribComgMonoReten()
        {
            return new List<string>
            {
                "620002"
            };
        }

        /// <summary>Lista de cClassTrib com Monofasia com Retenção Posterior (pAliqReten habilitado).</summary>
        public static List<string> listcClassTribComgMonoRet()
        {
            // Only 620004 is also in the regular monophase list; 620005 and 620006 are not.
            return new List<string>
            {
                "620004", "620005", "620006"
            };
        }

        /// <summary>Lista de cClassTrib com Monofasia Diferimento/Ad Rem Diferimento (qBCMonoReten habilitado).</summary>
        public static List<string> listcClassTribComgMonoDif()
        {
            return new List<string>
            {
                "620003"
            };
        }

        /// <summary>Lista de CST com Crédito Presumido da Operação (NT 2024.005).</summary>
        public static List<string> listCstIbsCbsComgCredPresOper()
        {
            // Holds CST codes of three digits, while listcClassTribComgCredPresOper holds
            // six-digit cClassTrib codes whose first three digits are these CSTs.
            return new List<string>
            {
                "000", "410"
            };
        }

        /// <summary>Lista de cClassTrib com Crédito Presumido da Operação (NT 2024.005).</summary>
        public static List<string> listcClassTribComgCredPresOper()
        {
            return new List<string>
            {
                "000003", "000004", "410014", "410016"
            };
        }

        /// <summary>Lista de cCredPres válidos para IBS (tags gIBSCred/gIBSCredPres).</summary>
        public static List<string> listcCredPresIbs()
        {
            // Codes 01 to 04 are valid for both IBS and CBS; the remaining codes appear in only
            // one of the two lists.
            return new List<string>
            {
                "01","02","03","04","07","08","09","11","12"
            };
        }

        /// <summary>Lista de cCredPres válidos para CBS (tags gCBSCred).</summary>
        public static List<string> listcCredPresCbs()
        {
            return new List<string>
            {
                "01","02","03","04","05","06","10","13"
            };
        }
        #endregion
        #endregion
        #endregion

        public static List<string> ipiCstNt()
        {
            return new List<string>
            {
                "01", "02", "03", "04", 
                "51", "52", "53", "54"
            };
        }
        
        public static bool isIcms900(string cst)
        {
            // Exact, case-sensitive match: "900" gives true and "0900" or " 900" give false; a
            // null cst throws NullReferenceException.
            return cst.Equals("900");
        }
        
        public static bool isNotIcms900(string cst)
        {
            return !isIcms900(cst);
        }
        
        internal static bool isIpiNt(string ipiCst)
        {
            // List.Contains accepts null, so a null ipiCst returns false here and isNotIpiNt
            // returns true for it.
            return ClasseImposto.ipiCstNt().Contains(ipiCst);
        }
        
        internal static bool isNotIpiNt(string ipiCst)
        {
            return !ClasseImposto.isIpiNt(ipiCst);
        }

        public static List<string> listIpiCstNtAndAliqZero
        {
            get
            {
                // ipiCstNt returns a fresh list, so adding 99 here leaves later ipiCstNt results
                // at eight codes while this property returns nine.
                List<string> lista = ClasseImposto.ipiCstNt();
                lista.Add("99");
                return lista;
            }
        }

        public static bool isInstrucaoNormativa1518Goias(Movimento movimento, Movimento_Produto movimentoProduto)
        {
            // Evaluated left to right with short-circuit: ICMS_CST is read only for a
            // normal-regime branch in GO. EndsWith("90") matches "90" but not "900", because "900"
            // ends in "00".
            return Login.get.Filial.isRegimeNormal() &&
                Login.get.Filial.UF.Equals(Util.Enumerators.UF.GO.toStringDescription()) &&
                movimentoProduto.ICMS_CST.EndsWith("90");
        }
    }
}
