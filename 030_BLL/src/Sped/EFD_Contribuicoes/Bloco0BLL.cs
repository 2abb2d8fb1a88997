/*
 * Builds Block 0 of an EFD-Contribuições SPED file for one branch and period, then writes it out
 * as text lines. loadBloco0 first loads the SPED configuration into the static config field. It
 * then fills the opening, accountant, tax-regime, establishment and account records from the
 * Filial and the movement list. Only after that does it compute the 0001 movement indicator and
 * the 0990 closing count, because both depend on what was already loaded. The establishment record
 * 0140 owns the participant, unit, product, operation and complementary-information children, all
 * derived from the same movement list. writeBloco0 walks the finished Bloco0 in output order, puts
 * each child line directly after its parent, skips any record whose REG_001 is empty, and every
 * loader and writer hands its exceptions to SpedBLL.customException along with the record it was
 * working on.
 */
using DAL;
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Util;
using Util.Extensions;
using Util.Collections;
using Entity.Models.View.InformacoesFiscoViewModels;
using Newtonsoft.Json;
using static Entity.Filial;

namespace BLL.Sped.EFD_Contribuicoes
{
    public class Bloco0BLL
    {

        /// <summary>
        /// Shared by every call. The initializer gives a default SPED_Config, and loadBloco0
        /// replaces it with SPED_ConfigBLL.get() on each run. loadRegistro0200 reads
        /// config.OperacaoPadrao from it, so the product records always use whatever configuration
        /// the most recent loadBloco0 loaded.
        /// </summary>
        private static Entity.Configs.SPED_Config config = new Entity.Configs.SPED_Config();

        #region BloccoCriacao
        /// <summary>
        /// Builds into a local Bloco0 and assigns it to sped.Bloco0 only after all loaders have
        /// returned. If an exception reaches the catch below, sped.Bloco0 is not set to b0 by this
        /// call.
        /// </summary>
        public static void loadBloco0(SpedEFD sped, List<MovimentoSpedViewModel> listMovimentos, Filial filial, DateRangeVr periodo)
        {
            Bloco0 b0 = new Bloco0();
            try
            {
                // Refreshed before any record is built, because the path loadRegistro0140 →
                // loadRegistro0200 uses config.OperacaoPadrao to look up tax operations for the
                // products.
                config = Configs.SPED_ConfigBLL.get();

                // The data records (0000, 0100, 0110, 0140 with its children, 0500) are loaded
                // first. The indicator and the closing count below read what these calls added, so
                // they must run afterwards.
                loadRegistro0000(b0, filial, periodo);
                loadRegistro0100(b0, filial);
                loadRegistro0110(b0, filial);
                loadRegistro0140(b0, filial, listMovimentos, periodo);
                loadRegistro0500(b0);
                // Must follow the data loaders. IND_MOV is decided by inspecting R0100, R0110,
                // R0140, R0500 and the other collections, so running it earlier would see them
                // empty and could report Sem_Dados for a block that does have data.
                loadRegistro0001(b0);
                // Last, so that the total it stores is read after every other record has been
                // assigned to b0.
                loadRegistro0990(b0);

                sped.Bloco0 = b0;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(sped.Bloco0, ex);
            }
        }

        /// <summary>
        /// Opening record of the block. The layout version comes from the period end date.
        /// TIPO_ESCRIT is always ORIGINAL and IND_SIT_ESP is always Abertura_Inicio_Atividades,
        /// while the previous-receipt number and SUFRAMA are left empty. The name falls back to
        /// filial.Nome when Razao is empty, and the municipality code is looked up through
        /// CidadesBLL.get with the branch UF and city, the same lookup that loadRegistro0140
        /// repeats.
        /// </summary>
        private static void loadRegistro0000(Bloco0 b0, Filial filial, DateRangeVr periodo)
        {
            try
            {
                b0.R0000 = new Registro0000()
                {
                    REG_001 = "0000",
                    COD_VER_002 = LayoutSpedContribuicoes(periodo.EndDate),
                    TIPO_ESCRIT_003 = Registro0000.TIPO_ESCRITURACAO.ORIGINAL.toInt(),
                    IND_SIT_ESP_004 = Registro0000.INDICADOR_SITUACAO_ESPECIAL.Abertura_Inicio_Atividades.toInt(),
                    NUM_REC_ANTERIOR_005 = String.Empty,
                    DT_INI_006 = periodo.StartDate,
                    DT_FIN_007 = periodo.EndDate,
                    NOME_008 = filial.Razao.isEmpty() ? filial.Nome : filial.Razao,
                    CNPJ_009 = filial.CNPJ.removeCaracteresEspeciais(),
                    UF_010 = filial.UF,
                    COD_MUN_011 = CidadesBLL.get(filial.UF, filial.Cidade).Cod_Cidade,
                    SUFRAMA_012 = String.Empty,
                    IND_NAT_PJ_013 = filial.NaturezaPessoaJuridica,
                    IND_ATIV_014 = filial.Ind_Atividade
                };
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0000, e);
            }
        }

        /// <summary>
        /// Only the end date matters, and each bound is inclusive up to 23:59:59 on 31 December. An
        /// end of 2018-12-31 gives Numero_04, an end of 2019-06-30 gives Numero_05, and an end of
        /// 2020-01-31 gives Numero_06. A period that starts in 2019 and ends in 2020 therefore gets
        /// Numero_06.
        /// </summary>
        private static int LayoutSpedContribuicoes(DateTime date)
        {
            if (date <= new DateTime(2018, 12, 31, 23, 59, 59))
                return Registro0000.CODIGO_VERSAO.Numero_04.toInt();
            else if (date <= new DateTime(2019, 12, 31, 23, 59, 59))
                return Registro0000.CODIGO_VERSAO.Numero_05.toInt();
            else
                return Registro0000.CODIGO_VERSAO.Numero_06.toInt();
        }

        /// <summary>
        /// Starts from Sem_Dados and switches to Com_Dados when any of the lists R0035, R0100,
        /// R0120, R0140, R0500 or R0600 holds an item, or when R0110 or R0900 reports a
        /// QuantRegistros greater than zero.
        /// </summary>
        private static void loadRegistro0001(Bloco0 b0)
        {
            try
            {
                int ID_MOV = IndicadorMovimento.Sem_Dados.toInt();
                // The negated chain of "none of these" terms means "at least one of these has
                // content". Example: one accountant in R0100 makes the inner AND false, so the
                // outer negation is true and ID_MOV becomes Com_Dados, even if every other
                // collection is empty.
                if (!(!b0.R0035.Any() && !b0.R0100.Any() && !b0.R0110.QuantRegistros.isGreaterThanZero() && !b0.R0120.Any() && !b0.R0140.Any() && !b0.R0500.Any() && !b0.R0600.Any()) || b0.R0900.QuantRegistros.isGreaterThanZero())
                    ID_MOV = IndicadorMovimento.Com_Dados.toInt();

                var R0001 = new Registro0001()
                {
                    REG_001 = "0001",
                    IND_MOV_002 = ID_MOV
                };
                b0.R0001 = R0001;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0001, e);
            }
        }

        /// <summary>
        /// Adds one 0035 with COD_SCP 0 and empty description and information texts.
        /// </summary>
        private static void loadRegistro0035(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0035()
                {
                    REG_001 = "0035",
                    COD_SCP_002 = 0,
                    DESC_SCP_003 = String.Empty,
                    INF_CONP_004 = String.Empty
                };

                b0.R0035.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0035, e);
            }
        }

        /// <summary>
        /// Accountant record built from the Contador fields of the branch. CPF and CNPJ go through
        /// removeCaracteresEspeciais, and phone and CEP keep only digits. The CEP is then converted
        /// to an int, so a hyphenated CEP still becomes a number, but as an int it cannot keep a
        /// leading zero.
        /// </summary>
        private static void loadRegistro0100(Bloco0 b0, Filial filial)
        {
            try
            {
                // The lookup uses the accountant's UF and city, not the branch's. It happens
                // before the record is built, so a failed lookup leaves R0100 without an entry.
                int cod_cidade_reg0100 = CidadesBLL.get(filial.UF_Contador, filial.Cidade_Contador).Cod_Cidade;

                var reg = new Registro0100()
                {
                    REG_001 = "0100",
                    NOME_002 = filial.Nome_Contador,
                    CPF_003 = filial.CPF_Contador.removeCaracteresEspeciais(),
                    CRC_004 = filial.CRC_Contador,
                    CNPJ_005 = filial.CNPJ_Contador.removeCaracteresEspeciais(),
                    CEP_006 = filial.CEP_Contador.filterNumbers().toInt(),
                    END_007 = filial.Endereco_Contador,
                    NUM_008 = filial.Numero_Contador,
                    COMPL_009 = filial.Complemento_Contador,
                    BAIRRO_010 = filial.Bairro_Contador,
                    FONE_011 = filial.Telefone_Contador.filterNumbers(),
                    FAX_012 = String.Empty,
                    EMAIL_013 = filial.Email_Contador,
                    COD_MUN_014 = cod_cidade_reg0100
                };

                b0.R0100.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0100, e);
            }
        }

        /// <summary>
        /// Sets only one of IND_APRO_CRED_003 and IND_REG_CUM_005; the other keeps the value
        /// Registro0110 gives it by default. COD_INC_TRIB and COD_TIPO_CONT are copied from the
        /// branch unchanged.
        /// </summary>
        private static void loadRegistro0110(Bloco0 b0, Filial filial)
        {
            try
            {
                var reg = new Registro0110()
                {
                    REG_001 = "0110",
                    COD_INC_TRIB_002 = filial.CodIncidenciaTrib,
                    COD_TIPO_CONT_004 = filial.TipoContribuicaoApurada
                };

                // Example: when CodIncidenciaTrib equals Regime_Nao_Cumulativo or
                // Regime_Aprop_Nao_Cumulativo as an int, the record gets
                // Metodo_De_Apropriacao_Direta. Any other code, including one not listed in the
                // enum, falls to the cumulative branch and gets
                // Demais_Empresas_Nao_Incluidas_No_Item_08.
                if (filial.CodIncidenciaTrib.Equals(REGIME_INCIDENCIA_TRIBUTARIA.Regime_Nao_Cumulativo.toInt()) || filial.CodIncidenciaTrib.Equals(REGIME_INCIDENCIA_TRIBUTARIA.Regime_Aprop_Nao_Cumulativo.toInt()))
                    reg.IND_APRO_CRED_003 = METODO_APROPRIACAO_CREDITO.Metodo_De_Apropriacao_Direta.toInt();
                else
                    reg.IND_REG_CUM_005 = TIPO_REGIME_CUMULATIVO.Demais_Empresas_Nao_Incluidas_No_Item_08.toInt();

                b0.R0110 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0110, e);
            }
        }

        private static void loadRegistro0111(Registro0110 r0)
        {
            var reg = new Registro0111();

            try
            {
                reg = new Registro0111()
                {
                    REG_001 = "0111",
                    REC_BRU_NCUM_TRIB_MI_002 = 0,
                    REC_BRU_NCUM_NT_MI_003 = 0,
                    REC_BRU_NCUM_EXP_004 = 0,
                    REC_BRU_CUM_005 = 0,
                    REC_BRU_TOTAL_006 = 0
                };
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0111, e);
            }
        }

        private static void loadRegistro0120(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0120()
                {
                    REG_001 = "0120",
                    MES_REFER_002 = String.Empty,
                    INF_COMP_003 = String.Empty
                };

                b0.R0120.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0120, e);
            }
        }

        /// <summary>
        /// Establishment record built from the same branch data as 0000: the same Razao/Nome
        /// fallback, stripped CNPJ and city lookup, with the state registration reduced to digits.
        /// Its child records are loaded from the movement list before the record is added to R0140.
        /// </summary>
        private static void loadRegistro0140(Bloco0 b0, Filial filial, List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo)
        {
            try
            {
                var reg = new Registro0140()
                {
                    REG_001 = "0140",
                    COD_EST_002 = filial.Codigo,
                    NOME_003 = filial.Razao.isEmpty() ? filial.Nome : filial.Razao,
                    CNPJ_004 = filial.CNPJ.removeCaracteresEspeciais(),
                    UF_005 = filial.UF,
                    IE_006 = filial.Inscricao_Estadual.filterNumbers(),
                    COD_MUN_007 = CidadesBLL.get(filial.UF, filial.Cidade).Cod_Cidade,
                    IM_008 = filial.Inscricao_Municipal,
                    SUFRAMA_009 = String.Empty
                };

                // The order of these calls matters. loadRegistro0450 runs last and modifies the
                // movements: it sets IndiceInformacoesComplementares and rewrites
                // InformacoesFisco. The loaders before it therefore see the movements as they were
                // passed in.
                loadRegistro0150(reg, listMovimentos, periodo);
                loadRegistro0190(reg, listMovimentos);
                loadRegistro0200(reg, listMovimentos, periodo);
                loadRegistro0400(reg, listMovimentos);
                loadRegistro0450(reg, listMovimentos, periodo);

                b0.R0140.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0140, e);
            }
        }

        private static void loadRegistro0145(Registro0140 r0)
        {
            try
            {
                var reg = new Registro0145()
                {
                    REG_001 = "0145",
                    COD_INC_TRIB_002 = 0,
                    VL_REC_TOT_003 = 0,
                    VL_REC_ATIV_004 = 0,
                    VL_REC_DEMAIS_ATIV_005 = 0,
                    INFO_COMPL_006 = String.Empty
                };

                r0.R0145 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0145, e);
            }
        }

        /// <summary>
        /// Collects the client/supplier of each movement that falls in the period, using
        /// getDataForSintegraOrSped with inclusive bounds. Such a movement is either an issued NF-e
        /// with a non-zero number, or an entry note that is NF-e model with a non-empty access key
        /// or is ECF model. Each distinct participant is then turned into one 0150.
        /// </summary>
        private static void loadRegistro0150(Registro0140 r0, List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo)
        {
            try
            {
                var loCliForSped = new List<CliForSpedViewModel>();
                listMovimentos
                     .Where(delegate (MovimentoSpedViewModel i)
                     {
                         // Example: an entry note of NF-e model with an empty access key is
                         // excluded. An entry note of ECF model is included whatever its access
                         // key is, provided its date is inside the period. A movement that is
                         // neither an NF-e nor an entry note never qualifies.
                         return (i.NFe.NumeroNota.isNotZero() && i.getDataForSintegraOrSped >= periodo.StartDate && i.getDataForSintegraOrSped <= periodo.EndDate)
                             || (i.NotaEntrada.isNotZero() && ((i.NotaEntradaModelo.Equals(Entity.Movimento_NFe.MODELO.NFe.toInt()) && i.NotaEntradaChaveAcesso.isNotEmpty()) || i.NotaEntradaModelo.Equals(Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ModeloNotaEntradaEnumerator.Nota_Fiscal_ECF.toInt())) && i.getDataForSintegraOrSped >= periodo.StartDate && i.getDataForSintegraOrSped <= periodo.EndDate);
                     }).ToList()
                  .ForEach(delegate (MovimentoSpedViewModel i)
                  {
                      loCliForSped.Add(i.CliFor);
                  });

                // Deduplicates by CliFor Ide and keeps the first occurrence, so a client that
                // appears on five qualifying notes yields a single 0150 built from the first of
                // those movements.
                loCliForSped.GroupBy(i => i.Ide)
                .Select(i => i.FirstOrDefault()).ToList()
                .ForEach(delegate (CliForSpedViewModel i)
                {
                    loadParticipantes(r0, i);
                });
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0150, e);
            }
        }

        /// <summary>
        /// Builds one 0150 participant. The country code defaults to "01058" when Pais.Codigo__Pais
        /// is null or empty. CNPJ, CPF and IE start empty and are filled only for a Brazilian
        /// participant, so a foreign participant is written without any of them.
        /// </summary>
        private static void loadParticipantes(Registro0140 r0, CliForSpedViewModel cliente)
        {
            try
            {
                var reg = new Registro0150()
                {
                    REG_001 = "0150",
                    COD_PART_002 = cliente.Codigo.ToString(),
                    NOME_003 = cliente.Nome,
                    COD_PAIS_004 = string.IsNullOrEmpty(cliente.Pais.Codigo__Pais) ? "01058" : cliente.Pais.Codigo__Pais.ToString(),
                    CNPJ_005 = String.Empty,
                    CPF_006 = String.Empty,
                    IE_007 = String.Empty,
                    SUFRAMA_009 = String.Empty,
                    END_010 = cliente.Endereco,
                    NUM_011 = cliente.Numero,
                    COMPL_012 = cliente.Complemento,
                    BAIRRO_013 = cliente.Bairro,
                };

                // validaa para quando for exterior
                if (reg.COD_PAIS_004.Equals("01058") || reg.COD_PAIS_004.Equals("1058")) // Brasil
                {
                    // The document type is chosen by the length of the stripped document: 14
                    // characters go to CNPJ_005 and 11 go to CPF_006. Any other length, including
                    // an empty value, leaves both fields empty.
                    if (cliente.Cnpj.removeCaracteresEspeciais().Length.Equals(14))
                        reg.CNPJ_005 = cliente.Cnpj.removeCaracteresEspeciais();
                    else if (cliente.Cnpj.removeCaracteresEspeciais().Length.Equals(11))
                        reg.CPF_006 = cliente.Cnpj.removeCaracteresEspeciais();
                    // A participant whose city code is 0 takes the municipality code of the
                    // logged-in branch's city from Entity.Login.get.Filial, not the code of the
                    // filial passed to loadBloco0.
                    reg.COD_MUN_008 = cliente.Cidades.Cod_Cidade.Equals(0) ? Entity.Login.get.Filial.Cidades.Cod_Cidade : cliente.Cidades.Cod_Cidade;
                    // IE is kept, as digits only, just when three conditions hold: the text is not
                    // "ISENTO" in any letter case, the city code is non-zero, and the participant
                    // is not a natural person. Example: an Inscricao of "isento" becomes "ISENTO"
                    // after ToUpper, so IE stays empty.
                    reg.IE_007 = !cliente.Inscricao.ToUpper().Equals("ISENTO") && !cliente.Cidades.Cod_Cidade.Equals(0) && !cliente.isPessoaFisica() ? cliente.Inscricao.filterNumbers() : string.Empty;
                }
                else
                {
                    // Every participant whose country code is neither "01058" nor "1058" gets this
                    // fixed municipality code.
                    reg.COD_MUN_008 = 9999999;
                }

                r0.R0150.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0150, e);
            }
        }

        /// <summary>
        /// Takes the products of every movement, with no period or note filter, and then each
        /// product's unit. Units are deduplicated by Ide, keeping the first, so one 0190 is written
        /// per distinct unit used anywhere in the list.
        /// </summary>
        private static void loadRegistro0190(Registro0140 r0, List<MovimentoSpedViewModel> listMovimentosSped)
        {
            try
            {
                var list_movprod = new List<MovimentoProdutoSpedViewModel>();
                var unidades = new List<UnidadeMedidaSpedViewModel>();

                listMovimentosSped.ForEach(delegate (MovimentoSpedViewModel i)
                {
                    list_movprod.AddRange(i.Produtos);
                });

                var listaprodutos = list_movprod.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.Formacao_de_Produto.toStringDescription())).ToList().GroupBy(i => i.Produto.getCodigo).ToList().Select(i => i.FirstOrDefault());

                list_movprod.ForEach(delegate (MovimentoProdutoSpedViewModel i)
                {
                    unidades.Add(i.Produto.Unidade);
                });

                var list_unidades = unidades.GroupBy(i => i.Ide).Select(i => i.FirstOrDefault()).ToList();

                list_unidades.ForEach(delegate (UnidadeMedidaSpedViewModel i)
                {
                    loadUnidades(r0, i);
                });

            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0190, e);
            }
        }

        /// <summary>
        /// The description gets a "U" prefix when the code equals the name. Example: code "KG" with
        /// name "KG" gives "UKG", while code "KG" with name "Quilograma" keeps "Quilograma".
        /// string.Equals here is ordinal, so "kg" and "KG" count as different.
        /// </summary>
        private static void loadUnidades(Registro0140 r0, UnidadeMedidaSpedViewModel u)
        {
            try
            {
                var reg = new Registro0190()
                {
                    REG_001 = "0190",
                    UNID_002 = u.Codigo,
                    DESCR_003 = (u.Codigo.Equals(u.Nome)) ? "U" + u.Nome : u.Nome
                };
                r0.R0190.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0190, e);
            }
        }

        /// <summary>
        /// Products come from
        /// Movimento_ProdutoBLL.extractMovimentoProdutosOnlyEntradaSaidaAjusteComplementarForSped
        /// and are deduplicated by product code. Their tax classes are deduplicated by Ide, and all
        /// tax operations for those classes are fetched in one batch. Each product is then written
        /// as one 0200 with its own children.
        /// </summary>
        private static void loadRegistro0200(Registro0140 r0, List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo)
        {
            try
            {
                var movimentoProdNotaEntrada = new List<MovimentoProdutoSpedViewModel>();
                var list_classeImposto = new List<ClasseImpostoSpedViewModel>();
                var list_classeImpostoOperacao = new List<ClasseImpostoOperacaoSpedViewModel>();
                var list_produtos = new List<ProdutoSpedViewModel>();

                // Example: a product code that appears in three movements yields one entry, taken
                // from the first movement in the extracted list, so that movement's product data
                // is the one written.
                var listaprodutos = Movimento_ProdutoBLL.extractMovimentoProdutosOnlyEntradaSaidaAjusteComplementarForSped(listMovimentos).GroupBy(i => i.Produto.getCodigo).ToList().Select(i => i.FirstOrDefault()).ToList();

                listaprodutos.ForEach(delegate (MovimentoProdutoSpedViewModel i)
                {
                    list_produtos.Add(i.Produto);
                });

                list_produtos.ForEach(delegate (ProdutoSpedViewModel i)
                {
                    list_classeImposto.Add(i.ClasseImposto);
                });

                list_classeImposto = list_classeImposto.GroupBy(i => i.Ide).Select(i => i.FirstOrDefault()).ToList();

                // One query covers every class, rather than one query per product. It is filtered
                // by config.OperacaoPadrao and by the UF of Entity.Login.get.Filial, and each
                // result is converted to the SPED view model before loadProdutos matches it to a
                // product by class Ide.
                list_classeImpostoOperacao.AddRange(ClasseImpostoOperacaoBLL.listByClasseOperacao(list_classeImposto.Select(i => i.Ide).ToList(), config.OperacaoPadrao, Entity.Login.get.Filial.UF).Select(i => new ClasseImpostoOperacaoSpedViewModel().convertClasseImpostoOperacaoForSped(i)));

                list_produtos.ForEach(delegate (ProdutoSpedViewModel i)
                {
                    loadProdutos(r0, i, list_classeImpostoOperacao, periodo);
                });
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0200, e);
            }
        }

        private static void loadProdutos(Registro0140 r0, ProdutoSpedViewModel produto, List<ClasseImpostoOperacaoSpedViewModel> listClasseImpostoOperacao, DateRangeVr periodo)
        {
            try
            {
                // Takes the first operation whose ClasseImposto__Ide equals the product's class
                // Ide. When nothing matches, a new empty view model is used, so the reads of Ide
                // and IcmsPerc below have an object to read from.
                var classeImpostoOperacao = listClasseImpostoOperacao.Where(i => i.ClasseImposto__Ide.Equals(produto.ClasseImposto.Ide)).FirstOrDefault() ?? new ClasseImpostoOperacaoSpedViewModel();

                var reg = new Registro0200();
                reg.REG_001 = "0200";
                reg.COD_ITEM_002 = produto.getCodigo;
                reg.DESCR_ITEM_003 = produto.Nome;
                reg.COD_BARRA_004 = produto.getCodigo_EAN__NF;
                reg.COD_ANT_ITEM_005 = string.Empty;
                reg.UNID_INV_006 = produto.Unidade.Codigo;
                // Every product gets the same item type, whatever kind of product it is.
                reg.TIPO_ITEM_007 = Registro0200.TIPO_ITEM.Mercadoria_Revenda.toInt();
                reg.COD_NCM_008 = produto.Ncm;
                reg.EX_IPI_009 = string.Empty;
                reg.COD_GEN_010 = string.Empty;
                reg.COD_LST_011 = string.Empty;
                // The rate is 0 whenever the chosen operation has an empty Ide, for example when
                // the fallback object from above was used. Otherwise IcmsPerc of the matched
                // operation is used.
                reg.ALIQ_ICMS_012 = classeImpostoOperacao.Ide.isEmpty() ? 0 : classeImpostoOperacao.IcmsPerc;

                // Description history of this product within the period. Each entry becomes a 0205
                // nested under this 0200.
                var listDescricao = HistoricoDescricaoProdutoBLL.listHistoricoPorProdutoPeriodo(produto.Ide, periodo, true);

                loadRegistro0205(reg, listDescricao, produto);
                // Only a ProdutoEspecifico of exactly 1 leads to a 0206. Any other value leaves
                // R0206 as Registro0200 creates it.
                if (produto.ProdutoEspecifico.Equals(1)) // Combustível
                {
                    loadRegistro0206(reg, produto);
                }

                r0.R0200.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0200, e);
            }
        }

        /// <summary>
        /// Adds one 0205 per history entry, in list order; an empty list adds nothing. When the
        /// product has a selected grade with a non-empty Ide, the historic text is combined with
        /// the grade through getNomeWithGrade; otherwise it is used as stored. Start and end dates
        /// are stored as text without separators.
        /// </summary>
        private static void loadRegistro0205(Registro0200 r0, List<HistoricoDescricaoProduto> listDescricao, ProdutoSpedViewModel produto)
        {
            try
            {
                foreach (var item in listDescricao)
                {
                    var r0205 = new Registro0205()
                    {
                        REG_001 = "0205",
                        DESCR_ANT_ITEM_002 = produto.SelectedGrade.Ide.isNotEmpty() ? produto.getNomeWithGrade(item.Descricao) : item.Descricao,
                        DT_INI_003 = item.DataInicio.toStringDataWithoutDivisor(),
                        DT_FIM_004 = item.DataFim.toStringDataWithoutDivisor(),
                        COD_ANT_ITEM_005 = string.Empty
                    };
                    r0.R0205.Add(r0205);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0205, e);
            }
        }

        /// <summary>
        /// An empty REG_001 serves as the "no record" marker, the same one every writer tests.
        /// Example: when CProdANP is empty, REG_001 is cleared, the second check fails, and R0206
        /// is left as it was. Only a non-empty ANP code assigns a 0206.
        /// </summary>
        private static void loadRegistro0206(Registro0200 r0, ProdutoSpedViewModel produto)
        {
            try
            {
                var reg = new Registro0206()
                {
                    REG_001 = "0206",
                    COD_COMB_002 = produto.CProdANP,
                };

                if (string.IsNullOrEmpty(reg.COD_COMB_002))
                    reg.REG_001 = string.Empty;

                if (!string.IsNullOrEmpty(reg.REG_001))
                    r0.R0206 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0206, e);
            }
        }

        private static void loadRegistro0208(Registro0200 r0, Produto p)
        {
            var reg = new Registro0208();
            try
            {
                var novoReg = new Registro0208()
                {
                    REG_001 = "0208",
                    COD_TAB_002 = string.Empty,
                    COD_GRU_003 = string.Empty,
                    MARCA_COM_004 = string.Empty
                };

                if (string.IsNullOrEmpty(reg.COD_TAB_002))
                    novoReg.REG_001 = string.Empty;

                if (!string.IsNullOrEmpty(reg.REG_001))
                    r0.R0208 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0208, e);
            }
        }

        /// <summary>
        /// Collects the Operacao of every movement, with no period filter, and keeps the first per
        /// Codigo. The result is one 0400 per distinct operation code, described by the name from
        /// the first movement that carries it.
        /// </summary>
        private static void loadRegistro0400(Registro0140 r0, List<MovimentoSpedViewModel> listMovimentosSped)
        {
            try
            {
                var list_operacao = new List<OperacaoSpedViewModel>();
                listMovimentosSped.ForEach(delegate (MovimentoSpedViewModel i)
                {
                    list_operacao.Add(i.Operacao);
                });

                list_operacao = list_operacao.GroupBy(i => i.Codigo).Select(i => i.FirstOrDefault()).ToList();

                foreach (var item in list_operacao)
                {
                    var reg = new Registro0400()
                    {
                        REG_001 = "0400",
                        COD_NAT_002 = item.Codigo.ToString(),
                        DESCR_NAT_003 = item.Nome
                    };
                    r0.R0400.Add(reg);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0400, e);
            }
        }

        /// <summary>
        /// Numbers complementary-information texts into 0450 records. Three sources are used: the
        /// movement's own complementary text, infAdFisco from the fisco JSON, and each listObsFisco
        /// entry in that JSON. All three draw codes from a single counter.
        /// </summary>
        private static void loadRegistro0450(Registro0140 r0, List<MovimentoSpedViewModel> movimentos, DateRangeVr periodo)
        {
            try
            {
                // Shared by all movements and all three sources, and reset to 1 on each call, so
                // COD_INF values are unique and consecutive within this establishment's R0450.
                var i = 1;
                var r450 = new List<Registro0450>();
                foreach (var m in movimentos)
                {
                    // Only NF-e notes with a non-zero number qualify, and the period test uses
                    // DataAutorizacao with inclusive bounds rather than getDataForSintegraOrSped.
                    // Entry notes therefore never produce a 0450 here.
                    if (m.InformacoesComplementares.isNotEmpty() && m.NFe.NumeroNota.isNotZero() && m.NFe.DataAutorizacao >= periodo.StartDate && m.NFe.DataAutorizacao <= periodo.EndDate)
                    {
                        // The assigned code is stored on the movement itself, so code holding the
                        // same list can link the note to its 0450 code.
                        m.IndiceInformacoesComplementares = i++;
                        r0.R0450.Add(
                             new Registro0450()
                             {
                                 REG_001 = "0450",
                                 COD_INF_002 = m.IndiceInformacoesComplementares,
                                 TXT_003 = m.InformacoesComplementares
                             }
                           );
                    }
                    if (m.InformacoesFisco.isNotEmpty() && m.NFe.NumeroNota.isNotZero() && m.NFe.DataAutorizacao >= periodo.StartDate && m.NFe.DataAutorizacao <= periodo.EndDate)
                    {
                        // Example trace: a movement with a complementary text, an infAdFisco and
                        // two listObsFisco entries gets codes 1, 2, 3 and 4, and the next
                        // qualifying movement starts at 5. Each observation is written as "Campo :
                        // Valor", with both parts passed through removeCaracteresEspeciaisSPED.
                        var info = JsonConvert.DeserializeObject<InformacaoFiscoViewModel>(m.InformacoesFisco);

                        if (info.infAdFisco.isNotEmpty())
                        {
                            info.indiceInfAdFisco = i++;
                            r0.R0450.Add(
                                new Registro0450()
                                {
                                    REG_001 = "0450",
                                    COD_INF_002 = info.indiceInfAdFisco,
                                    TXT_003 = info.infAdFisco.removeCaracteresEspeciaisSPED()
                                }
                              );
                        }
                        if (info.listObsFisco.isNotEmpty())
                        {
                            foreach (var item in info.listObsFisco)
                            {
                                item.indiceObsFisco = i++;
                                r0.R0450.Add(
                                new Registro0450()
                                {
                                    REG_001 = "0450",
                                    COD_INF_002 = item.indiceObsFisco,
                                    TXT_003 = item.Campo.removeCaracteresEspeciaisSPED() + " : " + item.Valor.removeCaracteresEspeciaisSPED()
                                }
                              );
                            }
                        }

                        // Reserialized so that the assigned indiceInfAdFisco and indiceObsFisco
                        // values persist in the movement's InformacoesFisco JSON.
                        m.InformacoesFisco = info.toJson();
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(r0.R0450, e);
            }
        }

        /// <summary>
        /// A single account record with fixed values: change date, nature code, account type,
        /// level, code and name are the same for every branch and period, and the referential
        /// account and CNPJ are left empty.
        /// </summary>
        private static void loadRegistro0500(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0500()
                {
                    REG_001 = "0500",
                    DT_ALT_002 = new DateTime(2018, 1, 1),
                    COD_NAT_CC_003 = "04",
                    IND_CTA_004 = "A",
                    NIVEL_005 = 1,
                    COD_CTA_006 = "3.1.1",
                    NOME_CTA_007 = "Receita de Vendas",
                    COD_CTA_REF_008 = String.Empty,
                    CNPJ_EST_009 = String.Empty
                };

                b0.R0500.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0500, e);
            }
        }

        private static void loadRegistro0600(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0600()
                {
                    REG_001 = "0600",
                    DT_ALT_002 = Tool.getDefaultDateTime(),
                    COD_CCUS_003 = String.Empty,
                    CCUS_004 = String.Empty
                };

                b0.R0600.Add(reg);
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0600, e);
            }
        }

        private static void loadRegistro0900(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0900()
                {
                    REG_001 = "0900",
                    REC_TOTAL_BLOCO_A_002 = 0,
                    REC_NRB_BLOCO_A_003 = 0,
                    REC_TOTAL_BLOCO_C_004 = 0,
                    REC_NRB_BLOCO_C_005 = 0,
                    REC_TOTAL_BLOCO_D_006 = 0,
                    REC_NRB_BLOCO_D_007 = 0,
                    REC_TOTAL_BLOCO_F_008 = 0,
                    REC_NRB_BLOCO_F_009 = 0,
                    REC_TOTAL_BLOCO_I_010 = 0,
                    REC_NRB_BLOCO_I_011 = 0,
                    REC_TOTAL_BLOCO_1_012 = 0,
                    REC_NRB_BLOCO_1_013 = 0,
                    REC_TOTAL_PERIODO_014 = 0,
                    REC_TOTAL_NRB_PERIODO_015 = 0
                };

                b0.R0900 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0900, e);
            }
        }

        /// <summary>
        /// R0990 is assigned to b0 before QuantRegistros is read, so QTD_LIN_0_002 holds whatever
        /// total the block reports at that moment, with this record already attached.
        /// </summary>
        private static void loadRegistro0990(Bloco0 b0)
        {
            try
            {
                var reg = new Registro0990()
                {
                    REG_001 = "0990"
                };
                b0.R0990 = reg;

                b0.R0990.QTD_LIN_0_002 = b0.QuantRegistros;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b0.R0990, e);
            }
        }
        #endregion

        #region BlocoWrite
        /// <summary>
        /// Writes the records in output order, which is not the load order: 0001 follows 0000
        /// directly even though it is computed near the end of loading. Returns the same
        /// StreamWriter so the caller can go on writing the following blocks.
        /// </summary>
        public static StreamWriter writeBloco0(StreamWriter file, Bloco0 b0)
        {
            try
            {
                writeRegistro0000(file, b0.R0000);
                writeRegistro0001(file, b0.R0001);
                writeRegistro0035(file, b0.R0035);
                writeRegistro0100(file, b0.R0100);
                writeRegistro0110(file, b0.R0110);
                writeRegistro0120(file, b0.R0120);
                writeRegistro0140(file, b0.R0140);
                writeRegistro0500(file, b0.R0500);
                writeRegistro0600(file, b0.R0600);
                writeRegistro0900(file, b0.R0900);
                writeRegistro0990(file, b0.R0990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b0, ex);
            }
            return file;
        }
        /// <summary>
        /// Nothing is written when REG_001 is empty. Each writeSPEDField call adds the next field
        /// to the line, so the order of the calls is the column order of the record.
        /// </summary>
        private static void writeRegistro0000(StreamWriter file, Registro0000 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.COD_VER_002, 3);
                    txt.writeSPEDField(reg.TIPO_ESCRIT_003, 1);
                    txt.writeSPEDField(reg.IND_SIT_ESP_004, 1);
                    txt.writeSPEDField(reg.NUM_REC_ANTERIOR_005, false, 41);
                    txt.writeSPEDField(reg.DT_INI_006);
                    txt.writeSPEDField(reg.DT_FIN_007);
                    txt.writeSPEDField(reg.NOME_008, false, 255);
                    txt.writeSPEDField(reg.CNPJ_009, false, 14);
                    txt.writeSPEDField(reg.UF_010, false, 2);
                    txt.writeSPEDField(reg.COD_MUN_011, 7);
                    txt.writeSPEDField(reg.SUFRAMA_012, false, 9);
                    txt.writeSPEDField(reg.IND_NAT_PJ_013, 2);
                    txt.writeSPEDField(reg.IND_ATIV_014, 0);

                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Two fields only: the record code and the movement indicator computed by
        /// loadRegistro0001.
        /// </summary>
        private static void writeRegistro0001(StreamWriter file, Registro0001 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.IND_MOV_002, 0);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Writes one line per list item with a non-empty REG_001; an empty list writes nothing.
        /// </summary>
        private static void writeRegistro0035(StreamWriter file, List<Registro0035> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_SCP_002, 14);
                        txt.writeSPEDField(r.DESC_SCP_003, false, 255);
                        txt.writeSPEDField(r.INF_CONP_004, false, 255);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Each accountant becomes one line. CEP and municipality code are ints, so they go through
        /// the numeric overload rather than the string one.
        /// </summary>
        private static void writeRegistro0100(StreamWriter file, List<Registro0100> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.NOME_002, false, 100);
                        txt.writeSPEDField(r.CPF_003, false, 255);
                        txt.writeSPEDField(r.CRC_004, false, 15);
                        txt.writeSPEDField(r.CNPJ_005, false, 255);
                        txt.writeSPEDField(r.CEP_006, 8);
                        txt.writeSPEDField(r.END_007, false, 60);
                        txt.writeSPEDField(r.NUM_008, false, 255);
                        txt.writeSPEDField(r.COMPL_009, false, 60);
                        txt.writeSPEDField(r.BAIRRO_010, false, 60);
                        txt.writeSPEDField(r.FONE_011, false, 11);
                        txt.writeSPEDField(r.FAX_012, false, 11);
                        txt.writeSPEDField(r.EMAIL_013, false, 255);
                        txt.writeSPEDField(r.COD_MUN_014, 7);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// The 0111 line is written right after its 0110 parent, and only when the 0110 itself was
        /// written.
        /// </summary>
        private static void writeRegistro0110(StreamWriter file, Registro0110 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.COD_INC_TRIB_002, 0);
                    txt.writeSPEDField(reg.IND_APRO_CRED_003, 0);
                    txt.writeSPEDField(reg.COD_TIPO_CONT_004, 0);
                    txt.writeSPEDField(reg.IND_REG_CUM_005, 0);
                    file.WriteLine(txt);
                    writeRegistro0111(file, reg.R0111);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Each revenue value is cast to decimal so that the decimal overload is chosen, with 2 as
        /// its argument.
        /// </summary>
        private static void writeRegistro0111(StreamWriter file, Registro0111 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField((decimal)reg.REC_BRU_NCUM_TRIB_MI_002, 2);
                    txt.writeSPEDField((decimal)reg.REC_BRU_NCUM_NT_MI_003, 2);
                    txt.writeSPEDField((decimal)reg.REC_BRU_NCUM_EXP_004, 2);
                    txt.writeSPEDField((decimal)reg.REC_BRU_CUM_005, 2);
                    txt.writeSPEDField((decimal)reg.REC_BRU_TOTAL_006, 2);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// One line per 0120 in the list whose REG_001 is not empty.
        /// </summary>
        private static void writeRegistro0120(StreamWriter file, List<Registro0120> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.MES_REFER_002, false, 6);
                        txt.writeSPEDField(r.INF_COMP_003, false, 90);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// After each establishment line, its children follow in this order: 0145, 0150, 0190, 0200
        /// (with its own children), 0400 and 0450. All lines of one establishment therefore stay
        /// together before the next 0140 begins.
        /// </summary>
        private static void writeRegistro0140(StreamWriter file, List<Registro0140> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_EST_002, 0);
                        txt.writeSPEDField(r.NOME_003, false, 100);
                        txt.writeSPEDField(r.CNPJ_004, false, 14);
                        txt.writeSPEDField(r.UF_005, false, 2);
                        txt.writeSPEDField(r.IE_006, false, 14);
                        txt.writeSPEDField(r.COD_MUN_007, 7);
                        txt.writeSPEDField(r.IM_008, false, 255);
                        txt.writeSPEDField(r.SUFRAMA_009, false, 9);
                        file.WriteLine(txt);

                        writeRegistro0145(file, r.R0145);
                        writeRegistro0150(file, r.R0150);
                        writeRegistro0190(file, r.R0190);
                        writeRegistro0200(file, r.R0200);
                        writeRegistro0400(file, r.R0400);
                        writeRegistro0450(file, r.R0450);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// The amounts are cast to decimal to use the decimal overload, and the incidence code goes
        /// through the numeric overload.
        /// </summary>
        private static void writeRegistro0145(StreamWriter file, Registro0145 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.COD_INC_TRIB_002, 1);
                    txt.writeSPEDField((decimal)reg.VL_REC_TOT_003, 2);
                    txt.writeSPEDField((decimal)reg.VL_REC_ATIV_004, 2);
                    txt.writeSPEDField((decimal)reg.VL_REC_DEMAIS_ATIV_005, 2);
                    txt.writeSPEDField(reg.INFO_COMPL_006, false, 255);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// One line per participant with a non-empty REG_001, in the order loadRegistro0150 added
        /// them.
        /// </summary>
        private static void writeRegistro0150(StreamWriter file, List<Registro0150> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_PART_002, false, 60);
                        txt.writeSPEDField(r.NOME_003, false, 100);
                        // Left-padding with zeros makes both Brazil spellings identical in the
                        // output: "1058" becomes "01058", while a five-character code is
                        // unchanged.
                        txt.writeSPEDField(r.COD_PAIS_004.PadLeft(5, '0'), false, 5);
                        txt.writeSPEDField(r.CNPJ_005, false, 15);
                        txt.writeSPEDField(r.CPF_006, false, 11);
                        txt.writeSPEDField(r.IE_007, false, 14);
                        txt.writeSPEDField(r.COD_MUN_008, 7);
                        txt.writeSPEDField(r.SUFRAMA_009, false, 9);
                        txt.writeSPEDField(r.END_010, false, 60);
                        txt.writeSPEDField(r.NUM_011, false, 255);
                        txt.writeSPEDField(r.COMPL_012, false, 60);
                        txt.writeSPEDField(r.BAIRRO_013, false, 60);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// One line per distinct unit collected by loadRegistro0190.
        /// </summary>
        private static void writeRegistro0190(StreamWriter file, List<Registro0190> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.UNID_002, false, 6);
                        txt.writeSPEDField(r.DESCR_003, false, 255);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Each product line is followed immediately by its own 0205 lines, then its 0206 and 0208,
        /// before the next product's 0200.
        /// </summary>
        private static void writeRegistro0200(StreamWriter file, List<Registro0200> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_ITEM_002, false, 60);
                        txt.writeSPEDField(r.DESCR_ITEM_003, false, 255);
                        txt.writeSPEDField(r.COD_BARRA_004, false, 255);
                        txt.writeSPEDField(r.COD_ANT_ITEM_005, false, 60);
                        txt.writeSPEDField(r.UNID_INV_006, false, 6);
                        txt.writeSPEDField(r.TIPO_ITEM_007, 2);
                        txt.writeSPEDField(r.COD_NCM_008, false, 8);
                        txt.writeSPEDField(r.EX_IPI_009, false, 3);
                        txt.writeSPEDField(r.COD_GEN_010, false, 255);
                        txt.writeSPEDField(r.COD_LST_011, false, 255);
                        txt.writeSPEDField(r.ALIQ_ICMS_012, 2);
                        file.WriteLine(txt);
                        writeRegistro0205(file, r.R0205);
                        writeRegistro0206(file, r.R0206);
                        writeRegistro0208(file, r.R0208);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// The dates were already turned into strings by the loader, so they go through the string
        /// overload here.
        /// </summary>
        private static void writeRegistro0205(StreamWriter file, List<Registro0205> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.DESCR_ANT_ITEM_002, false, 255);
                        txt.writeSPEDField(r.DT_INI_003, false, 255);
                        txt.writeSPEDField(r.DT_FIM_004, false, 255);
                        txt.writeSPEDField(r.COD_ANT_ITEM_005, false, 60);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Writes a line only when loadRegistro0206 kept REG_001, which it does only for a
        /// non-empty ANP code.
        /// </summary>
        private static void writeRegistro0206(StreamWriter file, Registro0206 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.COD_COMB_002, false, 255);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Same empty-REG_001 test as the other single-record writers; no line is written for a
        /// product whose R0208 has an empty code.
        /// </summary>
        private static void writeRegistro0208(StreamWriter file, Registro0208 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.COD_TAB_002, false, 2);
                    txt.writeSPEDField(reg.COD_GRU_003, false, 2);
                    txt.writeSPEDField(reg.MARCA_COM_004, false, 60);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// One line per distinct operation code, which is written as text.
        /// </summary>
        private static void writeRegistro0400(StreamWriter file, List<Registro0400> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_NAT_002, false, 10);
                        txt.writeSPEDField(r.DESCR_NAT_003, false, 255);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// The code is written through the numeric overload. Texts taken from the fisco JSON were
        /// already cleaned by removeCaracteresEspeciaisSPED in the loader; a movement's own
        /// complementary text is written as loaded.
        /// </summary>
        private static void writeRegistro0450(StreamWriter file, List<Registro0450> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.COD_INF_002, 0);
                        txt.writeSPEDField(r.TXT_003, false, 255);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// One line per account record; the change date uses the date overload.
        /// </summary>
        private static void writeRegistro0500(StreamWriter file, List<Registro0500> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.DT_ALT_002);
                        txt.writeSPEDField(r.COD_NAT_CC_003, false, 2);
                        txt.writeSPEDField(r.IND_CTA_004, false, 1);
                        txt.writeSPEDField(r.NIVEL_005, 5);
                        txt.writeSPEDField(r.COD_CTA_006, false, 255);
                        txt.writeSPEDField(r.NOME_CTA_007, false, 60);
                        txt.writeSPEDField(r.COD_CTA_REF_008, false, 60);
                        txt.writeSPEDField(r.CNPJ_EST_009, false, 255);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// One line per cost-center record with a non-empty REG_001; the change date uses the date
        /// overload.
        /// </summary>
        private static void writeRegistro0600(StreamWriter file, List<Registro0600> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        var txt = new StringBuilder();
                        txt.writeSPEDField(r.REG_001, true, 4);
                        txt.writeSPEDField(r.DT_ALT_002);
                        txt.writeSPEDField(r.COD_CCUS_003, false, 255);
                        txt.writeSPEDField(r.CCUS_004, false, 60);
                        file.WriteLine(txt);
                    }
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(lr, e);
            }
        }

        /// <summary>
        /// Each of the fourteen revenue values is written with 2 as its argument, in the fixed
        /// column order of the record.
        /// </summary>
        private static void writeRegistro0900(StreamWriter file, Registro0900 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_A_002, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_A_003, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_C_004, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_C_005, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_D_006, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_D_007, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_F_008, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_F_009, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_I_010, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_I_011, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_BLOCO_1_012, 2);
                    txt.writeSPEDField(reg.REC_NRB_BLOCO_1_013, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_PERIODO_014, 2);
                    txt.writeSPEDField(reg.REC_TOTAL_NRB_PERIODO_015, 2);

                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }

        /// <summary>
        /// Closing line of the block, carrying the count stored by loadRegistro0990 at load time.
        /// </summary>
        private static void writeRegistro0990(StreamWriter file, Registro0990 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    var txt = new StringBuilder();
                    txt.writeSPEDField(reg.REG_001, true, 4);
                    txt.writeSPEDField(reg.QTD_LIN_0_002, 0);
                    file.WriteLine(txt);
                }
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
        }
        #endregion
    }
}
