/*
 * Builds block 0 of the ICMS/IPI file from the logged-in branch and the period's data, then writes
 * it out one line per record. loadBloco0 calls the record loaders in a fixed order. 0450 and 0460
 * number texts and write those numbers back onto the movements and items, and 0990 copies the line
 * count, so it has to run last. Each loader and writer wraps its work in a try and hands failures,
 * with the record it was building, to SpedBLL.customException. Every writer skips a record whose
 * REG_001 is empty. writeRegistro0200 also writes the item's 0206 child right after it.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Block 0 of the ICMS/IPI file: the informant, its accountant and every participant, unit,
    /// item, operation and text the other blocks refer to. It is loaded first and holds all the
    /// candidates; Sped_Icms_IpiBLL removes the unreferenced ones once the other blocks are
    /// loaded, and recounts 0990.
    /// </summary>
    public class Bloco0BLL
    {
        /// <summary>
        /// Entry point for block 0. The movements give participants, operations and texts, the
        /// bills and payment forms add participants, and the products add units and items.
        /// sped.Bloco0 is assigned only after every loader has returned.
        /// </summary>
        public static void loadBloco0(SpedEFD sped, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos, List<Financeiro_Conta> contas, List<ProdutoSpedViewModel> listProdutos, List<MovimentoFinanceiroSpedViewModel> formasPagamento)
        {
            // Created before the try so the catch can pass the partly built block.
            Bloco0 b0 = new Bloco0();
            try
            {
                // The current login's branch feeds 0000, 0005 and 0100, and supplies the fallback
                // city code in 0150.
                Filial filial = Login.get.Filial;
                // Only the movements dated in the period give references; the others are loaded
                // for the balances of other blocks.
                var movimentosPeriodo = listMovimentos.Where(i => i.getDataForSintegraOrSped >= periodo.StartDate && i.getDataForSintegraOrSped <= periodo.EndDate).ToList();

                // Header and opening records come first, then participants, units, items,
                // operations and texts.
                loadRegistro0000(b0, filial, periodo);
                loadRegistro0001(b0);
                loadRegistro0005(b0, filial);
                loadRegistro0100(b0, filial);
                loadRegistro0150(b0, movimentosPeriodo, contas, formasPagamento);
                // The items of the period's movements and of the inventory.
                var produtos = Movimento_ProdutoBLL.extractMovimentoProdutosOnlyEntradaSaidaAjusteComplementarForSped(movimentosPeriodo).Select(i => i.Produto).ToList();
                // Inventory products go after the movement items. 0190 and 0200 keep the first
                // entry per code, so when both lists share a code, the movement's version wins.
                produtos.AddRange(listProdutos);
                loadRegistro0190(b0, produtos);
                loadRegistro0200(b0, produtos);
                loadRegistro0400(b0, movimentosPeriodo);
                // movimentosPeriodo holds the same movement objects as listMovimentos, so the
                // numbers that 0450 and 0460 write back can also be seen through listMovimentos.
                loadRegistro0450(b0, movimentosPeriodo);
                loadRegistro0460(b0, movimentosPeriodo);
                // Must stay last, because the line count is copied only once, here.
                loadRegistro0990(b0);

                sped.Bloco0 = b0;
            }
            catch (Exception ex)
            {
                // Receives the block as far as it was built.
                SpedBLL.customException(b0, ex);
            }
        }

        /// <summary>
        /// The layout version in force for the period's start (COD_VER): 013 in 2019, one more each
        /// year up to 019 from 2025.
        /// </summary>
        public static int getCodigoVersao(DateTime inicio)
        {
            // Every year up to and including 2019 maps to v013; for example, a period starting in
            // March 2022 gives v016.
            if (inicio.Year <= 2019) return Registro0000.CodigoVersao.v013.toInt();
            if (inicio.Year == 2020) return Registro0000.CodigoVersao.v014.toInt();
            if (inicio.Year == 2021) return Registro0000.CodigoVersao.v015.toInt();
            if (inicio.Year == 2022) return Registro0000.CodigoVersao.v016.toInt();
            if (inicio.Year == 2023) return Registro0000.CodigoVersao.v017.toInt();
            if (inicio.Year == 2024) return Registro0000.CodigoVersao.v018.toInt();
            // Every year from 2025 on falls through to v019, for example 2026 as well.
            return Registro0000.CodigoVersao.v019.toInt();
        }

        private static void loadRegistro0000(Bloco0 b0, Filial filial, DateRangeVr periodo)
        {
            try
            {
                // The name falls back to Nome when Razao is empty. COD_FIN is fixed at 0. COD_MUN
                // is looked up by the branch's UF and city. IND_ATIV is 0 for an industrial branch
                // and 1 for any other.
                b0.b0000 = new Registro0000
                {
                    REG_001 = "0000",
                    COD_VER_002 = getCodigoVersao(periodo.StartDate),
                    COD_FIN_003 = 0,
                    DT_INI_004 = periodo.StartDate,
                    DT_FIN_005 = periodo.EndDate,
                    NOME_006 = filial.Razao.isEmpty() ? filial.Nome : filial.Razao,
                    CNPJ_007 = filial.CNPJ.removeCaracteresEspeciais(),
                    CPF_008 = string.Empty,
                    UF_009 = filial.UF,
                    IE_010 = filial.Inscricao_Estadual.filterNumbers(),
                    COD_MUN_011 = CidadesBLL.get(filial.UF, filial.Cidade).Cod_Cidade,
                    IM_012 = filial.Inscricao_Municipal,
                    SUFRAMA_013 = string.Empty,
                    IND_PERFIL_014 = ((Filial.PERFIL_APRESENTACAO_SPED)filial.Ind_Perfil).toStringDescription(),
                    IND_ATIV_015 = filial.Ind_Atividade.Equals(Filial.INDICADOR_ATIVIDADE_SPED.INDUSTRIAL.toInt()) ? 0 : 1
                };
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0000, ex);
            }
        }

        private static void loadRegistro0001(Bloco0 b0)
        {
            // Block 0 always has data: 0000, 0005 and 0100 at least.
            b0.b0001 = new Registro0001 { REG_001 = "0001", IND_MOV_002 = IndicadorMovimento.BlocoComDados.toInt() };
        }

        private static void loadRegistro0005(Bloco0 b0, Filial filial)
        {
            try
            {
                // The trade name comes from getFantasiaOrRazao. CEP and phone keep only their
                // digits, and fax stays empty.
                b0.b0005 = new Registro0005
                {
                    REG_001 = "0005",
                    FANTASIA_002 = filial.getFantasiaOrRazao(),
                    CEP_003 = filial.CEP.filterNumbers(),
                    END_004 = filial.Endereco,
                    NUM_005 = filial.Num,
                    COMPL_006 = filial.Comp,
                    BAIRRO_007 = filial.Bairro,
                    FONE_008 = filial.Telefone.filterNumbers(),
                    FAX_009 = string.Empty,
                    EMAIL_010 = filial.Email
                };
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0005, ex);
            }
        }

        private static void loadRegistro0100(Bloco0 b0, Filial filial)
        {
            try
            {
                // The accountant's data is read from the branch record. The accountant's city code
                // is looked up by the accountant's own UF and city, not by the branch's.
                b0.b0100 = new Registro0100
                {
                    REG_001 = "0100",
                    NOME_002 = filial.Nome_Contador,
                    CPF_003 = filial.CPF_Contador.removeCaracteresEspeciais(),
                    CRC_004 = filial.CRC_Contador,
                    CNPJ_005 = filial.CNPJ_Contador.removeCaracteresEspeciais(),
                    CEP_006 = filial.CEP_Contador.filterNumbers(),
                    END_007 = filial.Endereco_Contador,
                    NUM_008 = filial.Numero_Contador,
                    COMPL_009 = filial.Complemento_Contador,
                    BAIRRO_010 = filial.Bairro_Contador,
                    FONE_011 = filial.Telefone_Contador.filterNumbers(),
                    FAX_012 = string.Empty,
                    EMAIL_013 = filial.Email_Contador,
                    COD_MUN_014 = CidadesBLL.get(filial.UF_Contador, filial.Cidade_Contador).Cod_Cidade
                };
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0100, ex);
            }
        }

        /// <summary>
        /// One 0150 per distinct participant code: the movements' customers and suppliers, the
        /// carriers of the paid freight bills and the card administrators.
        /// </summary>
        private static void loadRegistro0150(Bloco0 b0, List<MovimentoSpedViewModel> movimentos, List<Financeiro_Conta> contas, List<MovimentoFinanceiroSpedViewModel> formasPagamento)
        {
            try
            {
                // Participants come from three sources, in this order: movement parties, bill
                // clients and card administrators. With duplicate codes the first one wins, so a
                // movement's data takes precedence over a bill's.
                var participantes = new List<CliForSpedViewModel>();
                participantes.AddRange(movimentos.Select(i => i.CliFor));
                participantes.AddRange(contas.Select(i => new CliForSpedViewModel(i.Cliente)));
                participantes.AddRange(formasPagamento.Select(i => i.AdministradoraCartao.CliFor));

                // Code 0 entries are dropped. For example, codes 5, 5, 0, 7 give two 0150 lines: 5
                // with its first occurrence, and 7.
                foreach (var cliente in participantes.Where(i => i.Codigo.isNotZero()).GroupBy(i => i.Codigo).Select(i => i.First()))
                {
                    // An empty country code falls back to the Brazil code. The document and IE
                    // fields start empty and are filled below only for Brazilian participants.
                    var reg = new Registro0150
                    {
                        REG_001 = "0150",
                        COD_PART_002 = cliente.Codigo.ToString(),
                        NOME_003 = cliente.Nome,
                        COD_PAIS_004 = cliente.Pais.Codigo__Pais.isEmpty() ? PaisSpedViewModel.getCodigoBrasil : cliente.Pais.Codigo__Pais,
                        CNPJ_005 = string.Empty,
                        CPF_006 = string.Empty,
                        IE_007 = string.Empty,
                        SUFRAMA_009 = string.Empty,
                        END_010 = cliente.Endereco,
                        NUM_011 = cliente.Numero,
                        COMPL_012 = cliente.Complemento,
                        BAIRRO_013 = cliente.Bairro
                    };

                    // Only participants with the Brazil country code get a document, a city code
                    // from their record and an IE. Any other country gets city 9999999, with the
                    // document and IE left empty.
                    if (reg.COD_PAIS_004.Equals(PaisSpedViewModel.getCodigoBrasil))
                    {
                        // 14 digits are a CNPJ, 11 a CPF.
                        string documento = cliente.Cnpj.removeCaracteresEspeciais();
                        // After removeCaracteresEspeciais, a value of any other length, such as 13
                        // characters, leaves both CNPJ and CPF empty.
                        if (documento.Length.Equals(14)) reg.CNPJ_005 = documento;
                        else if (documento.Length.Equals(11)) reg.CPF_006 = documento;
                        // A participant city code of 0 falls back to the logged-in branch's city.
                        reg.COD_MUN_008 = cliente.Cidades.Cod_Cidade.Equals(0) ? Login.get.Filial.Cidades.Cod_Cidade : cliente.Cidades.Cod_Cidade;
                        // IE stays empty for "ISENTO" in any letter case (ToUpper is used) and for
                        // natural persons. Otherwise it keeps only digits.
                        reg.IE_007 = !cliente.Inscricao.ToUpper().Equals("ISENTO") && !cliente.isPessoaFisica() ? cliente.Inscricao.filterNumbers() : string.Empty;
                    }
                    else
                        reg.COD_MUN_008 = 9999999;

                    b0.b0150.Add(reg);
                }
            }
            catch (Exception ex)
            {
                // Receives the 0150 list as filled so far.
                SpedBLL.customException(b0.b0150, ex);
            }
        }

        /// <summary>
        /// One 0200 per distinct item code.
        /// </summary>
        private static void loadRegistro0200(Bloco0 b0, List<ProdutoSpedViewModel> produtos)
        {
            try
            {
                // Grouping by getCodigo keeps the first product per code, so later entries with
                // the same code but a different name, unit or NCM are ignored.
                foreach (var produto in produtos.GroupBy(i => i.getCodigo).Select(i => i.First()))
                {
                    // COD_BARRA is empty when the EAN equals SemGTIN. COD_GEN is
                    // formatMaxLenght(2) applied to the NCM, or empty when there is no NCM.
                    var reg = new Registro0200
                    {
                        REG_001 = "0200",
                        COD_ITEM_002 = produto.getCodigo,
                        DESCR_ITEM_003 = produto.getNome,
                        COD_BARRA_004 = produto.getCodigo_EAN__NF.Equals(ProdutoSpedViewModel.SemGTIN) ? string.Empty : produto.getCodigo_EAN__NF,
                        COD_ANT_ITEM_005 = string.Empty,
                        UNID_INV_006 = produto.Unidade.Codigo,
                        TIPO_ITEM_007 = produto.TipoMercadoria,
                        COD_NCM_008 = produto.Ncm,
                        EX_IPI_009 = string.Empty,
                        COD_GEN_010 = produto.Ncm.isEmpty() ? string.Empty : produto.Ncm.formatMaxLenght(2),
                        COD_LST_011 = string.Empty,
                        CEST_013 = produto.CestObj.Codigo
                    };

                    // The fuel code, for fuels (ProdutoEspecifico 1) that have one.
                    if (produto.ProdutoEspecifico.Equals(1) && produto.CProdANP.isNotEmpty())
                        reg.R0206 = new Registro0206 { REG_001 = "0206", COD_COMB_002 = produto.CProdANP };

                    // Any 0206 set above travels inside this 0200 and is written with it.
                    b0.b0200.Add(reg);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0200, ex);
            }
        }

        /// <summary>
        /// One 0190 per distinct unit code of the items.
        /// </summary>
        private static void loadRegistro0190(Bloco0 b0, List<ProdutoSpedViewModel> produtos)
        {
            try
            {
                // Units with an empty code are skipped, and the first unit per code wins. The
                // description falls back to the code, so a unit coded UN with no name writes UN in
                // both fields.
                foreach (var unidade in produtos.Select(i => i.Unidade).Where(i => i.Codigo.isNotEmpty()).GroupBy(i => i.Codigo).Select(i => i.First()))
                    b0.b0190.Add(new Registro0190 { REG_001 = "0190", UNID_002 = unidade.Codigo, DESCR_003 = unidade.Nome.isEmpty() ? unidade.Codigo : unidade.Nome });
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0190, ex);
            }
        }

        private static void loadRegistro0400(Bloco0 b0, List<MovimentoSpedViewModel> movimentos)
        {
            try
            {
                // One 0400 per operation code, keeping the first operation seen; the code is
                // written as text.
                foreach (var operacao in movimentos.Select(i => i.Operacao).GroupBy(i => i.Codigo).Select(i => i.First()))
                    b0.b0400.Add(new Registro0400 { REG_001 = "0400", COD_NAT_002 = operacao.Codigo.ToString(), DESCR_NAT_003 = operacao.Nome });
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0400, ex);
            }
        }

        /// <summary>
        /// Numbers the complementary information of the movements (1, 2, 3...) and writes the
        /// number back on each movement, where C110 reads it.
        /// </summary>
        private static void loadRegistro0450(Bloco0 b0, List<MovimentoSpedViewModel> movimentos)
        {
            try
            {
                // Numbering restarts at 1 on every call, so calling this again renumbers the
                // movements.
                int i = 1;
                // Only movements with a non-empty text are numbered. For example, of three
                // movements where only the second has no text, the first gets 1 and the third gets
                // 2.
                foreach (var m in movimentos.Where(m => m.InformacoesComplementares.isNotEmpty()))
                {
                    // The same number is stored on the movement and in COD_INF, which is what ties
                    // C110 to this 0450.
                    m.IndiceInformacoesComplementares = i++;
                    // The text is passed through removeCaracteresEspeciaisSPED before it is
                    // stored.
                    b0.b0450.Add(new Registro0450 { REG_001 = "0450", COD_INF_002 = m.IndiceInformacoesComplementares, TXT_003 = m.InformacoesComplementares.removeCaracteresEspeciaisSPED() });
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0450, ex);
            }
        }

        /// <summary>
        /// Numbers the item complements of the movements (1, 2, 3...) and writes the number back
        /// on each item, where C195 reads it.
        /// </summary>
        private static void loadRegistro0460(Bloco0 b0, List<MovimentoSpedViewModel> movimentos)
        {
            try
            {
                // Numbers run across all movements rather than restarting per movement. For
                // example, two movements with two complemented items each give 1 to 4.
                int i = 1;
                // Only items from ProdutosOnlyEntradaSaidaAjusteComplementar that have a non-empty
                // complement are numbered.
                foreach (var item in movimentos.SelectMany(m => m.ProdutosOnlyEntradaSaidaAjusteComplementar).Where(p => p.Complemento.isNotEmpty()))
                {
                    // The number is stored on the item object and in COD_OBS, linking C195 to this
                    // 0460.
                    item.IndiceComplemento = i++;
                    b0.b0460.Add(new Registro0460 { REG_001 = "0460", COD_OBS_002 = item.IndiceComplemento, TXT_003 = item.Complemento.removeCaracteresEspeciaisSPED() });
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0.b0460, ex);
            }
        }

        private static void loadRegistro0990(Bloco0 b0)
        {
            // 0990 is placed on the block before QuantRegistros is read.
            b0.b0990 = new Registro0990 { REG_001 = "0990" };
            // The count is copied once; records removed from the block afterwards are not
            // reflected until it is set again.
            b0.b0990.QTD_LIN_0_002 = b0.QuantRegistros;
        }

        /// <summary>
        /// Writes the block in the layout's order; each item is followed by its children.
        /// </summary>
        public static void writeBloco0(StreamWriter file, Bloco0 b0)
        {
            try
            {
                // Single records are written first, then each list in its stored order, and 0990
                // closes the block.
                writeRegistro0000(file, b0.b0000);
                writeRegistro0001(file, b0.b0001);
                writeRegistro0005(file, b0.b0005);
                writeRegistro0100(file, b0.b0100);
                b0.b0150.ForEach(i => writeRegistro0150(file, i));
                b0.b0190.ForEach(i => writeRegistro0190(file, i));
                // Each 0200 line is followed directly by its own 0206, when it has one.
                b0.b0200.ForEach(i => writeRegistro0200(file, i));
                b0.b0400.ForEach(i => writeRegistro0400(file, i));
                b0.b0450.ForEach(i => writeRegistro0450(file, i));
                b0.b0460.ForEach(i => writeRegistro0460(file, i));
                // 0990 writes whatever count it holds; the count is not recomputed here.
                writeRegistro0990(file, b0.b0990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0, ex);
            }
        }

        private static void writeRegistro0000(StreamWriter file, Registro0000 reg)
        {
            // A record whose REG_001 is empty produces no line.
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            // Each writeSPEDField call appends one field in layout order, and the numeric argument
            // is a size passed to the helper, such as 4 for the register code.
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_VER_002, 3);
            line.writeSPEDField(reg.COD_FIN_003);
            line.writeSPEDField(reg.DT_INI_004);
            line.writeSPEDField(reg.DT_FIN_005);
            line.writeSPEDField(reg.NOME_006, false, 100);
            line.writeSPEDField(reg.CNPJ_007, false, 14);
            line.writeSPEDField(reg.CPF_008, false, 11);
            line.writeSPEDField(reg.UF_009, false, 2);
            line.writeSPEDField(reg.IE_010, false, 14);
            line.writeSPEDField(reg.COD_MUN_011, 7);
            line.writeSPEDField(reg.IM_012, false);
            line.writeSPEDField(reg.SUFRAMA_013, false, 9);
            line.writeSPEDField(reg.IND_PERFIL_014, false, 1);
            line.writeSPEDField(reg.IND_ATIV_015);
            file.WriteLine(line);
        }

        private static void writeRegistro0001(StreamWriter file, Registro0001 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.IND_MOV_002, 1);
            file.WriteLine(line);
        }

        private static void writeRegistro0005(StreamWriter file, Registro0005 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.FANTASIA_002, false, 60);
            line.writeSPEDField(reg.CEP_003, false, 8);
            line.writeSPEDField(reg.END_004, false, 60);
            line.writeSPEDField(reg.NUM_005, false, 10);
            line.writeSPEDField(reg.COMPL_006, false, 60);
            line.writeSPEDField(reg.BAIRRO_007, false, 60);
            line.writeSPEDField(reg.FONE_008, false, 11);
            line.writeSPEDField(reg.FAX_009, false, 11);
            line.writeSPEDField(reg.EMAIL_010, false);
            file.WriteLine(line);
        }

        private static void writeRegistro0100(StreamWriter file, Registro0100 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.NOME_002, false, 100);
            line.writeSPEDField(reg.CPF_003, false, 11);
            line.writeSPEDField(reg.CRC_004, false, 15);
            line.writeSPEDField(reg.CNPJ_005, false, 14);
            line.writeSPEDField(reg.CEP_006, false, 8);
            line.writeSPEDField(reg.END_007, false, 60);
            line.writeSPEDField(reg.NUM_008, false);
            line.writeSPEDField(reg.COMPL_009, false);
            line.writeSPEDField(reg.BAIRRO_010, false);
            line.writeSPEDField(reg.FONE_011, false, 11);
            line.writeSPEDField(reg.FAX_012, false, 11);
            line.writeSPEDField(reg.EMAIL_013, false);
            line.writeSPEDField(reg.COD_MUN_014, 7);
            file.WriteLine(line);
        }

        private static void writeRegistro0150(StreamWriter file, Registro0150 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_PART_002, false, 60);
            line.writeSPEDField(reg.NOME_003, false, 100);
            // The country code is left-padded with zeros to 5 characters before it is written, so
            // 105 becomes 00105.
            line.writeSPEDField(reg.COD_PAIS_004.PadLeft(5, '0'), false, 5);
            line.writeSPEDField(reg.CNPJ_005, false, 14);
            line.writeSPEDField(reg.CPF_006, false, 11);
            line.writeSPEDField(reg.IE_007, false, 14);
            line.writeSPEDField(reg.COD_MUN_008, 7);
            line.writeSPEDField(reg.SUFRAMA_009, false, 9);
            line.writeSPEDField(reg.END_010, false, 60);
            line.writeSPEDField(reg.NUM_011, false);
            line.writeSPEDField(reg.COMPL_012, false, 60);
            line.writeSPEDField(reg.BAIRRO_013, false, 60);
            file.WriteLine(line);
        }

        private static void writeRegistro0190(StreamWriter file, Registro0190 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.UNID_002, false, 6);
            line.writeSPEDField(reg.DESCR_003, false);
            file.WriteLine(line);
        }

        private static void writeRegistro0200(StreamWriter file, Registro0200 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_ITEM_002, false, 60);
            line.writeSPEDField(reg.DESCR_ITEM_003, false);
            line.writeSPEDField(reg.COD_BARRA_004, false);
            line.writeSPEDField(reg.COD_ANT_ITEM_005, false, 60);
            line.writeSPEDField(reg.UNID_INV_006, false, 6);
            line.writeSPEDField(reg.TIPO_ITEM_007, 2);
            line.writeSPEDField(reg.COD_NCM_008, false, 8);
            line.writeSPEDField(reg.EX_IPI_009, false, 3);
            line.writeSPEDField(reg.COD_GEN_010, false, 2);
            line.writeSPEDField(reg.COD_LST_011, false, 5);
            line.writeSPEDField(reg.ALIQ_ICMS_012);
            line.writeSPEDField(reg.CEST_013, false, 7);
            file.WriteLine(line);

            // 0206 is written only when the loader set its REG_001, which happens for fuel items
            // with an ANP code.
            if (reg.R0206.REG_001.isNotEmpty())
            {
                StringBuilder line0206 = new StringBuilder();
                line0206.writeSPEDField(reg.R0206.REG_001, true, 4);
                line0206.writeSPEDField(reg.R0206.COD_COMB_002, false);
                file.WriteLine(line0206);
            }
        }

        private static void writeRegistro0400(StreamWriter file, Registro0400 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_NAT_002, false, 10);
            line.writeSPEDField(reg.DESCR_NAT_003, false);
            file.WriteLine(line);
        }

        private static void writeRegistro0450(StreamWriter file, Registro0450 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_INF_002);
            line.writeSPEDField(reg.TXT_003, false, 0);
            file.WriteLine(line);
        }

        private static void writeRegistro0460(StreamWriter file, Registro0460 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.COD_OBS_002);
            line.writeSPEDField(reg.TXT_003, false, 0);
            file.WriteLine(line);
        }

        private static void writeRegistro0990(StreamWriter file, Registro0990 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.QTD_LIN_0_002);
            file.WriteLine(line);
        }
    }
}
