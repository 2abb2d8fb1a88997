/*
 * Holds one manifest row whose int Tipo, compared against the TIPO enum, says which fields apply.
 * The constructor creates the two Cidades objects and the related Movimento up front, and the flat
 * UF, city-name and related-Ide properties read and write straight into them. Two computed getters
 * turn stored values into output text: the route state and the driver's CPF.
 */
using System;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// One row of a manifest (MDF-e): by its Tipo a loading or unloading city, a state on the
    /// route, a linked invoice, a driver, or the CIOT, toll, contract and payment data.
    /// </summary>
    [Serializable]
    public class MovimentoMDFe
    {
        /// <summary>
        /// Only 1 to 10 are distinct values; every other name shares one of them, so a value check
        /// cannot tell them apart. NFE equals NOTA_AVULSA (5), not INF_NFE (4), while DOC_ANT and
        /// NOTA_FISCAL_MOVIMENTO_RELACIONADO both equal INF_NFE.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            NOTA_FISCAL_CIOT = Ciot,
            NOTA_FISCAL_VALE_PEDAGIO = ValePedagio,
            NOTA_FISCAL_INFORMACAO_CONTRATANTE = InfoContrato,
            NOTA_FISCAL_INFORMACAO_PAGAMENTO = InfoPagamento,
            NOTA_FISCAL_MOVIMENTO_RELACIONADO = INF_NFE,
            CIDADE_CARREGAMENTO = 1,
            CIDADE_DESCARREGAMENTO = 2,
            INF_PERCURSO = 3,
            INF_NFE = 4,
            NOTA_AVULSA = 5,
            CONDUTOR = 6,
            Ciot = 7,
            ValePedagio = 8,
            InfoContrato = 9,
            InfoPagamento = 10,
            CARREGAMENTO = CIDADE_CARREGAMENTO,
            PERCURSO = INF_PERCURSO,
            NFE = NOTA_AVULSA,
            CIOT_AGREGADO = Ciot,
            VALE_PEDAGIO = ValePedagio,
            INFORMACAO_CONTRATO = InfoContrato,
            INFORMACAO_PAGAMENTO = InfoPagamento,
            DOC_ANT = INF_NFE
        }

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        /// <summary>
        /// Stored as int, not TIPO; the constructor leaves it at 0, which matches no member.
        /// </summary>
        public int Tipo { get; set; }
        public Cidades CidadeCarregamento { get; set; }
        public Cidades CidadeDescarregamento { get; set; }
        /// <summary>
        /// These four hold no data of their own: they throw if CidadeCarregamento or
        /// CidadeDescarregamento is set to null, and a write changes the shared Cidades object.
        /// </summary>
        public string UFCarregamento { get { return CidadeCarregamento.UF; } set { CidadeCarregamento.UF = value; } }
        public string CidadeNomeCarregamento { get { return CidadeCarregamento.Cidade; } set { CidadeCarregamento.Cidade = value; } }
        public string UFDescarregamento { get { return CidadeDescarregamento.UF; } set { CidadeDescarregamento.UF = value; } }
        public string CidadeNomeDescarregamento { get { return CidadeDescarregamento.Cidade; } set { CidadeDescarregamento.Cidade = value; } }
        /// <summary>
        /// The numeric code that getUFPercurso casts to the UF enum.
        /// </summary>
        public int UFPercurso { get; set; }
        public DateTime InicioViagem { get; set; }
        public Movimento MovimentoRelacionado { get; set; }
        /// <summary>
        /// Writes the Ide into the MovimentoRelacionado object itself and throws if that object is
        /// null.
        /// </summary>
        public Guid MovimentoRelacionado__Ide { get { return MovimentoRelacionado.Ide; } set { MovimentoRelacionado.Ide = value; } }
        public string ChaveNFe { get; set; }
        public string SegundoCodigoBarras { get; set; }
        public int IndicadorReentrega { get; set; }
        public string CondutorNome { get; set; }
        public string CondutorCPF { get; set; }
        public bool CondutorPendente { get; set; }
        public decimal ValorCarga { get; set; }
        public decimal PesoTotalCarga { get; set; }
        public string infANTT { get; set; }
        public string SaveMachineName { get; set; }
        public string SaveMachineMac { get; set; }
        public string SaveVersao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        /// <summary>The route state's abbreviation (UFPer), from the UF code kept in UFPercurso.</summary>
        public string getUFPercurso => ((Util.Enumerators.UF)UFPercurso).toStringDescription();

        /// <summary>The driver's CPF as the MDF-e takes it: its 11 digits, no punctuation.</summary>
        public string getFormatCondutorCPF => new string((CondutorCPF ?? string.Empty).Where(char.IsDigit).ToArray()).PadLeft(11, '0');

        /// <summary>
        /// Id, Tipo, UFPercurso, IndicadorReentrega, CondutorPendente and the cargo totals keep
        /// their zero or false defaults.
        /// </summary>
        public MovimentoMDFe()
        {
            CidadeCarregamento = new Cidades();
            CidadeDescarregamento = new Cidades();
            MovimentoRelacionado = new Movimento();
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            InicioViagem = Tool.getDefaultDateTime();
            ChaveNFe = string.Empty;
            SegundoCodigoBarras = string.Empty;
            CondutorNome = string.Empty;
            CondutorCPF = string.Empty;
            infANTT = string.Empty;
            SaveMachineName = string.Empty;
            SaveMachineMac = string.Empty;
            SaveVersao = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
        }
    }
}
