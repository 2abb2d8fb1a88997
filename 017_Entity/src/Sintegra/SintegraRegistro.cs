using System;
using System.ComponentModel;

using Util;
using Util.Extensions;

namespace Entity.Sintegra
{
    #region Blocos

    /// BLOCOS MENORES DE GUIA DE RECOLHIMENTO (GNRE)
    /// Registro 55 (relativo ao reconhecimento do débito fiscal com base na GNRE)
    public class Registro55
    {
        /// <summary>
        /// Fixed record type. Unlike the other records, this one cannot be set. The "Tipo N"
        /// comments throughout give the field width in characters in the layout.
        /// </summary>
        public string Tipo => "55"; // Tipo 2

        /// CNPJ do contribuinte substituto ou substituído
        public string Cnpj { get; set; } // Tipo 14

        /// Inscrição Estadual do contribuinte substituto ou substituído na Unidade da Federação relacionada neste registro.
        public string InscricaoEstadual { get; set; }  // Tipo 14

        /// Data da efetiva arrecadação da guia
        public DateTime DataArrecadacao { get; set; } // Tipo 8
        
        /// Unidade Federativa do sujeito ativo substituto ou substituído
        public string UfSubstituto { get; set; } //Tipo 2

        /// Unidade Federativa do sujeito ativo favorecido
        public string UfFavorecida { get; set; } //Tipo 2

        /// Código do Banco
        public string Banco { get; set; } //Tipo 3

        /// Agência
        public string Agencia { get; set; } //Tipo 4

        /// Número da GNRE
        public string NumeroGnre { get; set; }//Tipo 12--

        /// Valor arrecadado
        public decimal Valor { get; set; } //Tipo 14

        /// Data de vencimento da GNRE
        public DateTime DataVencimento { get; set; } //Tipo 8

        /// Mês e ano de referência do fato gerador
        public int MesAnoReferencia { get; set; } //Tipo 6

        /// Número do Documento
        public string NumeroConvenio { get; set; } //Tipo30

        /// <summary>
        /// Dates start at the tool default rather than DateTime.MinValue, so the writer can tell
        /// that a date was not filled.
        /// </summary>
        public Registro55()
        {
            Cnpj = InscricaoEstadual = UfSubstituto = UfFavorecida = Banco = Agencia = 
                NumeroGnre = NumeroConvenio = string.Empty;

            DataArrecadacao = DataVencimento = Tool.getDefaultDateTime();

            MesAnoReferencia = 0;
            Valor = decimal.Zero;
        }
    }

    #endregion

    #region Registros de Informações Cadastrais

    /// REGISTRO 10 (MESTRE)
    public class Registro10 // OK
    {
        /// <summary>
        /// Set to the record number when the record is emitted. A value of 0 means the record is
        /// absent.
        /// </summary>
        public int Tipo { get; set; } // Tipo 2
        
        /// CNPJ do estabelecimento
        public string Cnpj { get; set; }

        /// Inscrição na unidade da Federação
        public string InscricaoEstadual { get; set; }

        /// Nome do contribuinte declarante
        public string NomeContribuinete { get; set; }

        /// Município
        public string Municipio { get; set; }

        /// Unidade da Federação
        public string UnidadeFederacao { get; set; }

        /// FAX
        public string Fax { get; set; }

        /// Data inicial
        public DateTime DataInicial { get; set; }

        /// Data final
        public DateTime DataFinal { get; set; }

        /// Código da estrutura do arquivo (1 = Completa)
        public int EstruturaArquivo { get; set; }

        /// Código da natureza das informações (1 = Completa)
        public int NaturezaOperacoes { get; set; }

        /// Código da finalidade do arquivo (1 = Normal)
        public int FinalidadeArquivo { get; set; }

        /// <summary>
        /// Counts this record toward the file totals only when Tipo has been set. For example, Tipo
        /// 10 counts 1 and Tipo 0 counts 0.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro10()
        {
            Cnpj = InscricaoEstadual = NomeContribuinete = Municipio = UnidadeFederacao = Fax = string.Empty;
            NaturezaOperacoes = FinalidadeArquivo = 0;
            // EstruturaArquivo and the other codes start at 0, not at the 1 given in the field
            // comments, so the caller must set them.
            EstruturaArquivo = Tipo = 0;
            DataInicial = DataFinal = Tool.getDefaultDateTime();
        }
    }

    /// REGISTRO 51 - NOTA FISCAL DE ENTRADA (MODELO 1, 1-A e MODELO 2)
    public class Registro51 // OK Sintegre e EFD
    {
        public int Tipo { get; set; }
        public string Cnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public DateTime DataEmissaoOrRecebimento { get; set; }
        public string Uf { get; set; }
        public string Serie { get; set; }
        public int Numero { get; set; }
        public int Cfop { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorIpi { get; set; }
        public decimal ValorIsencao { get; set; }
        public decimal ValorOutras { get; set; }
        public string Brancos { get; set; }
        public string SituacaoNota { get; set; }

        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro51()
        {
            Tipo = Numero = Cfop = 0;
            Cnpj = InscricaoEstadual = Uf = Serie = Brancos = SituacaoNota = string.Empty;
            DataEmissaoOrRecebimento = Tool.getDefaultDateTime();
            ValorTotal = ValorIpi = ValorIsencao = ValorOutras = decimal.Zero;
        }
    }

    /// REGISTRO 50 - NOTA FISCAL DE ENTRADA (MODELO 1, 1-A e MODELO 2)
    public class Registro50 // OK Sintegra e EFD
    {
        /// Tipo de Emitente da Nota
        public enum TIPO_EMITENTE
        {
            /// <summary>
            /// Description holds the one-letter code written to the Emitente field. P means the
            /// establishment issued the invoice, T means a third party did.
            /// </summary>
            [Description("P")]
            PROPRIO = 1,

            [Description("T")]
            TERCEIRO = 2,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("P")]
            Proprio = PROPRIO,
            [Description("T")]
            Terceiros = TERCEIRO,
        }

        public int Tipo { get; set; }
        public string Cnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public DateTime DataEmissaoOrRecebimento { get; set; }
        public string Uf { get; set; }
        public int Modelo { get; set; }
        public string Serie { get; set; }
        public int Numero { get; set; }
        public int Cfop { get; set; }
        public string Emitente { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal BaseIcms { get; set; }
        public decimal ValorIcms { get; set; }
        public decimal ValorIsencao { get; set; }
        public decimal ValorOutras { get; set; }
        public decimal AliquotaIcms { get; set; }
        public string SituacaoNota { get; set; }

        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro50()
        {
            Tipo = Modelo = Numero = Cfop = 0;
            Cnpj = InscricaoEstadual = Uf = Serie = Emitente = SituacaoNota = string.Empty;

            DataEmissaoOrRecebimento = Tool.getDefaultDateTime();

            ValorTotal = BaseIcms = ValorIcms = ValorIsencao = ValorOutras = AliquotaIcms = decimal.Zero;
        }
    }

    /// REGISTRO 11 (CONTINUAÇÃO DO REGISTRO MESTRE)
    public class Registro11
    {
        public int Tipo { get; set; } // Tipo 2

        /// Logradouro do estabelecimento declarante
        public string Logradouro { get; set; }//TIPO 34

        /// Número do estabelecimento declarante
        public int Numero { get; set; }//TIPO 5

        /// Complemento do logradouro do estabelecimento declarante
        public string Complemento { get; set; }//TIPO 22

        /// Bairro do estabelecimento declarante
        public string Bairro { get; set; } //Tipo 15

        /// Cep do estabelecimento declarante
        public string Cep { get; set; } //Tipo 8

        /// Nome do contato
        public string NomeDoContato { get; set; } //Tipo 28

        /// Telefone de contato
        public string Telefone { get; set; } //Tipo 12

        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro11()
        {
            Logradouro = Complemento = Bairro = NomeDoContato = Telefone = Cep = string.Empty;
            Tipo = Numero = 0;
        }
    }

    #endregion

    #region Registros de Documentos Fiscais

    /// REGISTRO 54 - TIPO PRODUTO DA NOTA FISCAL DE ENTRADA (MODELO 1, 1-A e MODELO 2)
    public class Registro54 //OK
    {
        public int Tipo { get; set; } // Tipo 2
        public string Cnpj { get; set; } // Tipo 14
        public int Modelo { get; set; } // Tipo 2
        public string Serie { get; set; } // Tipo 3
        public int Numero { get; set; } // Tipo 6
        public int Cfop { get; set; } // Tipo 4
        /// <summary>
        /// CST is kept as a string so that leading zeros are preserved in the three-character
        /// field.
        /// </summary>
        public string Cst { get; set; } // Tipo 3
        public int NumeroItem { get; set; } // Tipo 3
        public string CodigoProduto { get; set; } // Tipo 14
        public decimal Quantidade { get; set; } // Tipo 11
        public decimal ValorProduto { get; set; } // Tipo 12
        public decimal ValorDesconto { get; set; } // Tipo 12
        public decimal BaseIcms { get; set; } // Tipo 12
        public decimal BaseIcmsSt { get; set; } // Tipo 12
        public decimal ValorIpi { get; set; } // Tipo 12
        public decimal AliquotaIcms { get; set; } // Tipo 12
        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro54()
        {
            Tipo = Modelo = Numero = Cfop = NumeroItem = 0;
            Cnpj = Serie = CodigoProduto = Cst = string.Empty;

            Quantidade = ValorProduto = ValorDesconto = BaseIcms = BaseIcmsSt = ValorIpi = AliquotaIcms = decimal.Zero;
        }
    }

    /// REGISTRO 53 - RESSARCIMENTO / COMPLEMENTO DE ICMS SUBSTITUIÇÃO TRIBUTÁRIA
    public class Registro53
    {
        public int Tipo { get; set; } // Tipo 2
        public string Cnpj { get; set; } // Tipo 14
        public string InscricaoEstadual { get; set; } // Tipo 14
        public DateTime DataEmissaoOrRecebimento { get; set; } // Tipo 8
        public string Uf { get; set; } // Tipo 2
        public int Modelo { get; set; } // Tipo 2
        public string Serie { get; set; } // Tipo 3
        public int Numero { get; set; } // Tipo 6
        public int Cfop { get; set; } // Tipo 4
        public string Emitente { get; set; } // Tipo 1
        public decimal BaseIcmsSt { get; set; } // Tipo 12
        public decimal IcmsRetido { get; set; } // Tipo 12
        public decimal DespesasAcessorias { get; set; } // Tipo 12
        public string SituacaoNota { get; set; } // Tipo 1
        public string Brancos { get; set; } // Tipo 43
        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro53()
        {
            DataEmissaoOrRecebimento = Tool.getDefaultDateTime();
            Tipo = Modelo = Numero = Cfop = 0;
            Cnpj = InscricaoEstadual = Uf = Serie = Emitente = SituacaoNota = Brancos = string.Empty;
            BaseIcmsSt = IcmsRetido = DespesasAcessorias = decimal.Zero;
        }
    }

    #endregion

    #region Registros de Saída de Mercadorias Sujeitas ao convêncio 57/95
    /// REGISTRO 61R - ITENS DE NOTAS FISCAIS - SAÍDAS - RESUMO DIÁRIO
    public class Registro61R
    {
        public int Tipo { get; set; } // Tipo 2
        /// <summary>
        /// Marks this record as the daily summary subtype of record 61.
        /// </summary>
        public string Resumo { get; set; } // Tipo 1

        /// Data de Emissão do Documento  
        public DateTime DataEmissao { get; set; } // Tipo 8 
        
        public string CodigoProduto { get; set; } // Tipo 14
        public decimal Quantidade { get; set; } // Tipo 13
        public decimal ValorBruto { get; set; } // Tipo 16
        public decimal BaseCalculoIcms { get; set; } // Tipo 16
        public decimal AliquotaIcms { get; set; } // Tipo 4
        public string Brancos { get; set; } // Tipo 6

        /// <summary>
        /// Unlike most records here, this one has no QuantRegistro, so counting it is left to the
        /// caller.
        /// </summary>
        public Registro61R()
        {
            Tipo = 0;
            CodigoProduto = Brancos = Resumo = string.Empty;
            DataEmissao = Tool.getDefaultDateTime();
            Quantidade = ValorBruto = BaseCalculoIcms = AliquotaIcms = decimal.Zero;
        }
    }

    /// REGISTRO 61 - NOTA FISCAL DE SAÍDA (MODELO 1, 1-A, 2 E MODELO 7, e modelo diferente de 55)
    public class Registro61
    {
        public int Tipo { get; set; } // Tipo 2
        public string BrancoUm { get; set; } // Tipo 2
        public string BrancoDois { get; set; } // Tipo 4

        /// Data de Emissão
        public DateTime DataEmissao { get; set; } // Tipo 8

        public int Modelo { get; set; } // Tipo 2
        public string Serie { get; set; } // Tipo 3
        public string SubSerie { get; set; } // Tipo 2
        public int NumeroNotaInicial { get; set; } // Tipo 6
        public int NumeroNotaFinal { get; set; } // Tipo 6
        public decimal ValorTotal { get; set; } // Tipo 12 
        public decimal BaseCalculoIcms { get; set; } // Tipo 12 
        public decimal ValorIcms { get; set; } // Tipo 12 
        public decimal ValorIsencao { get; set; } // Tipo 12 
        public decimal ValorOutras { get; set; } // Tipo 12 
        public decimal AliquotaIcms { get; set; } // Tipo 4 
        public string BrancoTres { get; set; } // Tipo 39 

        /// <summary>
        /// Has no QuantRegistro. An invoice range runs from NumeroNotaInicial to NumeroNotaFinal
        /// inclusive.
        /// </summary>
        public Registro61()
        {
            NumeroNotaInicial = NumeroNotaFinal = Modelo = Tipo = 0;
            DataEmissao = Tool.getDefaultDateTime();
            BrancoDois = BrancoTres = BrancoUm = SubSerie = Serie = string.Empty;
            ValorTotal = BaseCalculoIcms = ValorIcms = ValorIsencao = ValorOutras = AliquotaIcms = decimal.Zero;
        }
    }

    /// REGISTRO 70 - NOTA FISCAL DE SAÍDA (MODELO 1, 1-A E MODELO 2)
    public class Registro70 // OK
    {
        public int Tipo { get; set; } // Tipo 2
        public string Cnpj { get; set; } // Tipo 14
        public string InscricaoEstadual { get; set; } // Tipo 14
        public DateTime DataEmissao { get; set; } // Tipo 8
        public string Uf { get; set; } // Tipo 2

        /// Modelo
        public int Modelo { get; set; } // Tipo 2

        public string Serie { get; set; } // Tipo 3

        /// Subserie
        public string Subserie { get; set; } // Tipo 2

        /// Número da Nota
        public int Numero { get; set; } // Tipo 6

        /// Código Fiscal de Operação e Prestação
        public int Cfop { get; set; } // Tipo 4

        /// Valor Contábil
        public decimal ValorTotal { get; set; } // Tipo 12 

        /// Base de cálculo do ICMS
        public decimal BaseCalculoIcms { get; set; } // Tipo 12 

        public decimal ValorIcms { get; set; } // Tipo 12 

        /// Valor Isento
        public decimal ValorIsencao { get; set; } // Tipo 12 

        /// Valor Outras
        public decimal Outras { get; set; } // Tipo 12

        /// Modalidade do Frete
        public int ModalidadeDoFrete { get; set; } // Tipo 2

        /// Situação da Nota
        public string Situação { get; set; } // Tipo 1

        /// <summary>
        /// Outras is not reset here, so it keeps the default decimal zero. This record also has no
        /// QuantRegistro.
        /// </summary>
        public Registro70()
        {
            Tipo = Modelo = Numero = Cfop = ModalidadeDoFrete = 0;
            Cnpj = InscricaoEstadual = Uf = Serie = Subserie = Situação = string.Empty;
            DataEmissao = Tool.getDefaultDateTime();
            ValorTotal = BaseCalculoIcms = ValorIcms = ValorIsencao = decimal.Zero;
        }
    }

    #endregion

    #region Registros Tabelares

    /// REGISTRO 75 - REGISTRO DE CÓDIGO DE PRODUTO OU SERVIÇO E REGISTRO DE CÓDIGO DE SERVIÇO (MODELO 7)
    public class Registro75
    {
        public int Tipo { get; set; } // Tipo 2
        public DateTime DataInicial { get; set; } // Tipo 8
        public DateTime DataFinal { get; set; } // Tipo 8
        public string CodigoProduto { get; set; } // Tipo 14
        public string Ncm { get; set; } // Tipo 8
        public string Descricao { get; set; } // Tipo 53
        public string UnidadeComercializacao { get; set; } // Tipo 6
        public decimal AliquotaIpi { get; set; }// TIPO 5
        public decimal AliquotaIcms { get; set; }// TIPO 5
        public decimal ReducaoBaseCalculoIcms { get; set; }// TIPO 5
        public decimal BaseCalculoIcmsST { get; set; }// TIPO 12

        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro75()
        {
            Tipo = 0;
            DataInicial = DataFinal = Tool.getDefaultDateTime();
            Ncm = CodigoProduto = Descricao = UnidadeComercializacao = string.Empty;
            BaseCalculoIcmsST = ReducaoBaseCalculoIcms = AliquotaIcms = AliquotaIpi = 0;
        }
    }

    /// REGISTRO 74 - INVENTÁRIO
    public class Registro74
    {
        /// Posse das Mercadorias Inventariadas
        public enum POSSE_MERCADORIAS_INVENTARIADAS
        {
            /// <summary>
            /// The enum value is what goes into CodigoPosseMercadoria, a single-digit field with
            /// values 1 to 3.
            /// </summary>
            [Description("Mercadorias de propriedade do Informante e em seu poder")]
            INFORMANTE = 1,

            [Description("Mercadorias de propriedade do Informante em poder de terceiros")]
            TERCEIROS = 2,

            [Description("Mercadorias de propriedade de terceiros em poder do Informante")]
            DE_TERCEIROS_EM_PODER_DO_INFORMANTE = 3,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("Mercadorias de propriedade do Informante e em seu poder")]
            Outros = INFORMANTE,
        }

        public int Tipo { get; set; } // Tipo 2

        /// Data do Inventário
        public DateTime DataInventario { get; set; } // Tipo 8

        public string CodigoProduto { get; set; } // Tipo 14
        public decimal Quantidade { get; set; } // Tipo 11
        public decimal ValorProduto { get; set; } // Tipo 12 

        /// Código de Posse das Mercadorias
        public int CodigoPosseMercadoria { get; set; } // Tipo 1 

        public string Cnpj { get; set; } // Tipo 14

        public string Inscricao { get; set; } // Tipo 14

        /// Unidade da Federação da Inscrição Estadual
        public string Uf { get; set; } // Tipo 2

        /// Brancos
        public string Brancos { get; set; } // Tipo 3

        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro74()
        {
            Tipo = CodigoPosseMercadoria = 0;
            DataInventario = Tool.getDefaultDateTime();
            CodigoProduto = Cnpj = Inscricao = Uf = Brancos = string.Empty;
            Quantidade = ValorProduto = 0;
        }
    }

    #endregion

    #region Registro 88

    /// REGISTRO 88 - EAN (Subtipo = Ean)
    public class Registro88Ean
    {
        public int Tipo { get; set; }
        /// <summary>
        /// Distinguishes the variants of record 88, which share the same Tipo.
        /// </summary>
        public string Subtipo { get; set; } // EAN

        /// Versão do Código de Barras trazido no campo 9
        public int VersaoCodigoEan { get; set; }

        public string CodigoProduto { get; set; }

        /// Descrição do produto
        public string DescricaoProduto { get; set; }

        /// Unidade de Comercialização
        public string UnidadeComercializacao { get; set; }

        public string CodigoBarra { get; set; }

        public string Brancos { get; set; }

        /// <summary>
        /// Has no QuantRegistro, so counting it is left to the caller.
        /// </summary>
        public Registro88Ean()
        {
            Tipo = VersaoCodigoEan = 0;
            CodigoProduto = DescricaoProduto = UnidadeComercializacao = CodigoBarra = Brancos = Subtipo = string.Empty;
        }
    }

    /// REGISTRO 88 - STITNF 
    public class Registro88Stitnf
    {
        public int Tipo { get; set; }
        public string Subtipo { get; set; } // STITNF
        public string Cnpj { get; set; }
        public int Modelo { get; set; }
        public string Serie { get; set; }

        /// Número da Nota
        public int Numero { get; set; }
        
        public int Cfop { get; set; }
        public string Cst { get; set; }

        /// Número do Item
        public int NumeroDeItem { get; set; }

        /// Data da Entrada da Nota
        public DateTime DataEntrada { get; set; }

        public string CodigoProduto { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorProduto { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal BaseCalculoIcmsOp { get; set; }
        public decimal BaseCalculoIcmsSt { get; set; }
        public decimal AliquotaIcmsSt { get; set; }
        public decimal AliquotaIcmsOp { get; set; }
        public decimal ValorIpi { get; set; }

        /// Chave da NF-e e CT-e Eletrônico
        public string ChaveNfe { get; set; }
        /// <summary>
        /// The record counts toward the totals only when Tipo is non-zero.
        /// </summary>
        public int QuantRegistro => Tipo.isZero() ? 0 : 1;

        public Registro88Stitnf()
        {
            Tipo = 0;
            Subtipo = Cnpj = Serie = CodigoProduto = Cst = ChaveNfe = string.Empty;

            Numero = Cfop = Modelo = NumeroDeItem = 0;

            DataEntrada = Tool.getDefaultDateTime();

            ValorIpi =  AliquotaIcmsOp = AliquotaIcmsSt = BaseCalculoIcmsSt = BaseCalculoIcmsOp = ValorDesconto =
                ValorProduto = Quantidade = decimal.Zero;
        }
    }

    #endregion
}
