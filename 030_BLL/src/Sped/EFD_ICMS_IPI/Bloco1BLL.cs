/*
 * Builds block 1 of an EFD ICMS/IPI SPED file in memory and later writes it out as text lines.
 * loadBloco1 is the entry point for the build: it narrows the payment list to credit and debit
 * entries of SPED-totalled movements, then fills register 1001, then 1010, then 1600 or 1601
 * depending on the layout version read from register 0000, and last the closing register 1990.
 * writeBloco1 is called separately with a StreamWriter and emits the registers in the same order.
 * Each step catches its own exceptions and hands them, with the register involved, to
 * SpedBLL.customException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entity;
using Entity.Sped.EFD_ICMS_IPI;
using System.IO;
using Entity.Sped.ViewModel;
using Util.Extensions;
using Entity.Enumerators;

namespace BLL.Sped.EFD_ICMS_IPI {
    public class Bloco1BLL {
        
        /// <summary>
        /// Requires sped.Bloco0.b0000 to be loaded first, since the version code is read from it.
        /// sped.Bloco1 is assigned only after all loaders have run, and each loader handles its own
        /// exceptions in its own catch block.
        /// </summary>
        public static void loadBloco1(Entity.Sped.EFD_ICMS_IPI.SpedEFD sped, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoSpedViewModel> movimentos, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> formasPagamento) {
            try {
                Entity.Sped.EFD_ICMS_IPI.Bloco1 b1 = new Entity.Sped.EFD_ICMS_IPI.Bloco1();
                int versao = sped.Bloco0.b0000.COD_VER_002;
                // Reassigning the parameter only replaces the local reference, so the caller's
                // list is not changed; both 1010 and 1600/1601 see the filtered list.
                formasPagamento = filterFromasPagamentoUtilizadasForSped(movimentos, formasPagamento);
                loadRegistro1001(b1);
                loadRegistro1010(b1, formasPagamento);
                // Versions up to and including v015 get register 1600 with separate credit and
                // debit totals, and later versions get 1601, so only one of the two lists is
                // filled.
                if (versao <= ((int)Entity.Sped.EFD_ICMS_IPI.Registro0000.CodigoVersao.v015.toInt()))
                    loadRegistro1600(b1, formasPagamento);
                else
                    loadRegistro1601(b1, formasPagamento);
                // Runs after every other loader because it copies b1.QuantRegistros at the moment
                // it is called.
                loadRegistro1990(b1);
                sped.Bloco1 = b1;
            } catch (Exception e) {
                SpedBLL.customException(new Bloco1(), e);
            }
        }


        /// <summary>
        /// Keeps a payment only when its Tipo matches the description of
        /// Financeiro_Conta.TIPO.Crédito or Débito and its Movimento__Ide equals the Ide of some
        /// movement with TotalizaSPED set. For example, a Crédito payment whose movement has
        /// TotalizaSPED false is dropped, and so is a payment of another Tipo even if its movement
        /// is totalled. The result is a new list.
        /// </summary>
        private static System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> filterFromasPagamentoUtilizadasForSped(System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoSpedViewModel> movimentos, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> formasPagamento) => ((System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel>)(System.Linq.Enumerable.Where<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel>(formasPagamento, i => ((i.Tipo.Equals(Entity.Financeiro_Conta.TIPO.Crédito.toStringDescription())
                         || i.Tipo.Equals(Entity.Financeiro_Conta.TIPO.Débito.toStringDescription()))
                        && System.Linq.Enumerable.Contains(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(movimentos, j => j.TotalizaSPED), k => k.Ide), i.Movimento__Ide))).ToList()));

        /// <summary>
        /// Always marks the block as having data with IndicadorMovimento.ComDados, whether or not
        /// any card payments remain.
        /// </summary>
        private static void loadRegistro1001(Entity.Sped.EFD_ICMS_IPI.Bloco1 b1) {
            try {
                Entity.Sped.EFD_ICMS_IPI.Registro1001 reg1001 = new Entity.Sped.EFD_ICMS_IPI.Registro1001 {
                    REG_001 = "1001",
                    IND_MOV_002 = ((int)Entity.Enumerators.IndicadorMovimento.ComDados.toInt())
                };
                b1.R1001 = reg1001;
            } catch (Exception e) {
                SpedBLL.customException(b1.R1001, e);
            }
        }

        /// <summary>
        /// All indicators are fixed to "N" except IND_CART_008. That one becomes "S" when at least
        /// one filtered payment exists, so it agrees with whether 1600 or 1601 lines are produced.
        /// </summary>
        private static void loadRegistro1010(Entity.Sped.EFD_ICMS_IPI.Bloco1 b1, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> formasPagamento) {
            try {
                Entity.Sped.EFD_ICMS_IPI.Registro1010 reg1010 = new Entity.Sped.EFD_ICMS_IPI.Registro1010 {
                    REG_001 = "1010",
                    IND_EXP_002 = "N",
                    IND_CCRF_003 = "N",
                    IND_COMB_004 = "N",
                    IND_USINA_005 = "N",
                    IND_VA_006 = "N",
                    IND_EE_007 = "N",
                    IND_CART_008 = (formasPagamento.Any()) ? "S" : "N",
                    IND_FORM_009 = "N",
                    IND_AER_010 = "N",
                    IND_GIAF1_011 = "N",
                    IND_GIAF3_012 = "N",
                    IND_GIAF4_013 = "N",
                    IND_REST_RESSARC_COMPL_ICMS_014 = "N"
                };
                b1.R1010 = reg1010;
            } catch (Exception e) {
                SpedBLL.customException(b1.R1010, e);
            }
        }

        /// <summary>
        /// Adds one register per distinct CliFor__Ide of the payments' card administrators, and
        /// none when the list is empty. COD_PART_002 is the CliFor code of the first payment for
        /// that participant, and the totals split its payments by AdministradoraCartao.Tipo.
        /// Example: 100.00 on a credit-type administrator and 50.00 on a debit-type one, same
        /// CliFor, give one line with TOT_CREDITO 100.00 and TOT_DEBITO 50.00. A payment of neither
        /// type counts in neither total.
        /// </summary>
        private static void loadRegistro1600(Entity.Sped.EFD_ICMS_IPI.Bloco1 b1, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> formasPagamento) {
            try {
                foreach (Guid cli in formasPagamento.Select(i => i.AdministradoraCartao.CliFor__Ide).Distinct()) {
                    Entity.Sped.EFD_ICMS_IPI.Registro1600 reg1600 = new Entity.Sped.EFD_ICMS_IPI.Registro1600 {
                        REG_001 = "1600",
                        COD_PART_002 = formasPagamento.Where(i => i.AdministradoraCartao.CliFor__Ide.Equals(cli)).FirstOrDefault().AdministradoraCartao.CliFor.Codigo.ToString(),
                        TOT_CREDITO_003 = formasPagamento.Where(i => i.AdministradoraCartao.CliFor__Ide.Equals(cli) && i.AdministradoraCartao.Tipo.Equals(Entity.AdministradoraCartao.TIPO_CARTAO.Credito.toStringDescription())).Sum(j => j.Valor),
                        TOT_DEBITO_004 = formasPagamento.Where(i => i.AdministradoraCartao.CliFor__Ide.Equals(cli) && i.AdministradoraCartao.Tipo.Equals(Entity.AdministradoraCartao.TIPO_CARTAO.Debito.toStringDescription())).Sum(j => j.Valor)
                    };
                    b1.R1600.Add(reg1600);
                }
            } catch (Exception e) {
                SpedBLL.customException(b1.R1010, e);
            }
        }

        /// <summary>
        /// Groups the same way as loadRegistro1600, but TOT_VS_004 sums all of a participant's
        /// payments whatever the card type. So 100.00 credit plus 50.00 debit gives TOT_VS 150.00.
        /// COD_PART_IT_003 is empty, and the ISS and other totals are always zero.
        /// </summary>
        private static void loadRegistro1601(Entity.Sped.EFD_ICMS_IPI.Bloco1 b1, System.Collections.Generic.List<Entity.Sped.ViewModel.MovimentoFinanceiroSpedViewModel> formasPagamento) {
            try {
                foreach (Guid cli in formasPagamento.Select(i => i.AdministradoraCartao.CliFor__Ide).Distinct()) {
                    Entity.Sped.EFD_ICMS_IPI.Registro1601 reg1601 = new Entity.Sped.EFD_ICMS_IPI.Registro1601 {
                        REG_001 = "1601",
                        COD_PART_IP_002 = formasPagamento.Where(i => i.AdministradoraCartao.CliFor__Ide.Equals(cli)).FirstOrDefault().AdministradoraCartao.CliFor.Codigo.ToString(),
                        COD_PART_IT_003 = "",
                        TOT_VS_004 = formasPagamento.Where(i => i.AdministradoraCartao.CliFor__Ide.Equals(cli)).Sum(j => j.Valor),
                        TOT_ISS_005 = 0,
                        TOT_OUTROS_006 = 0
                    };
                    b1.R1601.Add(reg1601);
                }
            } catch (Exception e) {
                SpedBLL.customException(b1.R1010, e);
            }
        }

        private static void loadRegistro1990(Entity.Sped.EFD_ICMS_IPI.Bloco1 b1) {
            try {
                b1.R1990 = new Entity.Sped.EFD_ICMS_IPI.Registro1990 {
                    REG_001 = "1990"
                };
                // R1990 is assigned before b1.QuantRegistros is read, so the value is taken with
                // this register already set on the block.
                b1.R1990.QTD_LIN_1_002 = b1.QuantRegistros;
            } catch (Exception e) {
                SpedBLL.customException(b1.R1990, e);
            }
        }


        /// <summary>
        /// The versao argument is passed in rather than read from b1, and it only affects register
        /// 1010. Both the 1600 and 1601 lists are written, although loadBloco1 fills only one of
        /// them. The call order sets the line order in the file.
        /// </summary>
        public static void writeBloco1(StreamWriter file, Entity.Sped.EFD_ICMS_IPI.Bloco1 b1, int versao) {
            try {
                writeRegistro1001(file, b1.R1001);
                writeRegistro1010(file, b1.R1010, versao);
                writeRegistro1600(file, b1.R1600);
                writeRegistro1601(file, b1.R1601);
                writeRegistro1990(file, b1.R1990);
            }
            catch (Exception e) {
                SpedBLL.customException(b1, e);
            }
        }

        private static void writeRegistro1001(System.IO.StreamWriter file, Entity.Sped.EFD_ICMS_IPI.Registro1001 reg) {
            try {
                // When REG_001 is empty, no line is produced at all; every writer below uses the
                // same guard.
                if (reg.REG_001.isNotEmpty()) {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(reg.REG_001, true, 4);
                    line.writeSPEDField(reg.IND_MOV_002, 1);
                    file.WriteLine(line);
                }
            } catch (Exception e) {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Fields follow register order, and the last indicator is appended only from version v014
        /// on, so older layouts get a line one field shorter.
        /// </summary>
        private static void writeRegistro1010(System.IO.StreamWriter file, Entity.Sped.EFD_ICMS_IPI.Registro1010 reg, int versao) {
            try {
                if (reg.REG_001.isNotEmpty()) {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(reg.REG_001, true, 4);
                    line.writeSPEDField(reg.IND_EXP_002, false, 1);
                    line.writeSPEDField(reg.IND_CCRF_003, false, 1);
                    line.writeSPEDField(reg.IND_COMB_004, false, 1);
                    line.writeSPEDField(reg.IND_USINA_005, false, 1);
                    line.writeSPEDField(reg.IND_VA_006, false, 1);
                    line.writeSPEDField(reg.IND_EE_007, false, 1);
                    line.writeSPEDField(reg.IND_CART_008, false, 1);
                    line.writeSPEDField(reg.IND_FORM_009, false, 1);
                    line.writeSPEDField(reg.IND_AER_010, false, 1);
                    line.writeSPEDField(reg.IND_GIAF1_011, false, 1);
                    line.writeSPEDField(reg.IND_GIAF3_012, false, 1);
                    line.writeSPEDField(reg.IND_GIAF4_013, false, 1);
                    // This threshold differs from loadBloco1's, so v014 and v015 both get this
                    // field while still using register 1600.
                    if (versao >= ((int)Entity.Sped.EFD_ICMS_IPI.Registro0000.CodigoVersao.v014.toInt()))
                        line.writeSPEDField(reg.IND_REST_RESSARC_COMPL_ICMS_014, false, 1);
                    file.WriteLine(line);
                }
            } catch (Exception e) {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Writes one line per register in list order and skips entries with an empty REG_001. An
        /// exception stops the rest of the list and is reported with the whole list.
        /// </summary>
        private static void writeRegistro1600(System.IO.StreamWriter file, System.Collections.Generic.List<Entity.Sped.EFD_ICMS_IPI.Registro1600> lr) {
            try {
                foreach (Entity.Sped.EFD_ICMS_IPI.Registro1600 reg in lr) {
                    if (reg.REG_001.isNotEmpty()) {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(reg.REG_001, true, 4);
                        line.writeSPEDField(reg.COD_PART_002, false, 255);
                        line.writeSPEDField(reg.TOT_CREDITO_003, 2);
                        line.writeSPEDField(reg.TOT_DEBITO_004, 2);
                        file.WriteLine(line);
                    }
                }
            } catch (Exception e) {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Same scheme as writeRegistro1600. COD_PART_IT_003 is passed even though loadRegistro1601
        /// always sets it empty.
        /// </summary>
        private static void writeRegistro1601(System.IO.StreamWriter file, System.Collections.Generic.List<Entity.Sped.EFD_ICMS_IPI.Registro1601> lr) {
            try {
                foreach (Entity.Sped.EFD_ICMS_IPI.Registro1601 reg in lr) {
                    if (reg.REG_001.isNotEmpty()) {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(reg.REG_001, true, 4);
                        line.writeSPEDField(reg.COD_PART_IP_002, false, 255);
                        line.writeSPEDField(reg.COD_PART_IT_003, false, 255);
                        line.writeSPEDField(reg.TOT_VS_004, 2);
                        line.writeSPEDField(reg.TOT_ISS_005, 2);
                        line.writeSPEDField(reg.TOT_OUTROS_006, 2);
                        file.WriteLine(line);
                    }
                }
            } catch (Exception e) {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Emits the count stored by loadRegistro1990 and does not recompute it here.
        /// </summary>
        private static void writeRegistro1990(System.IO.StreamWriter file, Entity.Sped.EFD_ICMS_IPI.Registro1990 reg) {
            try {
                if (reg.REG_001.isNotEmpty()) {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(reg.REG_001, true, 4);
                    line.writeSPEDField(reg.QTD_LIN_1_002, 0);
                    file.WriteLine(line);
                }
            } catch (Exception e) {
                SpedBLL.customException(reg, e);
            }
        }
    }
}
