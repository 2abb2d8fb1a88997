using System.Collections.Generic;
using System.Linq;

namespace ApiImendes.Responses.Tributos
{
    /// <summary>
    /// Version 2 reply: groups of products that share the same taxation.
    /// </summary>
    public class TributosResponse
    {
        public CabecalhoResponse cabecalho { get; set; }
        public List<GrupoResponse> grupo { get; set; }

        public TributosResponse()
        {
            cabecalho = new CabecalhoResponse();
            grupo = new List<GrupoResponse>();
        }
    }

    /// <summary>
    /// A version 2 group: the product codes, their NCM/CEST/ANP, PIS/COFINS, IPI and CBS, and the
    /// ICMS rule of each state.
    /// </summary>
    public class GrupoResponse
    {
        public List<string> produto { get; set; }
        public string ncm { get; set; }
        public string cest { get; set; }
        public string codANP { get; set; }
        public PisCofinsResponse piscofins { get; set; }
        public IpiResponse ipi { get; set; }
        public CbsResponse cbs { get; set; }
        public List<RegraResponse> regra { get; set; }

        public GrupoResponse()
        {
            produto = new List<string>();
            ncm = cest = codANP = string.Empty;
            piscofins = new PisCofinsResponse();
            ipi = new IpiResponse();
            cbs = new CbsResponse();
            regra = new List<RegraResponse>();
        }

        public RegraResponse getRegra(string uf) => regra.FirstOrDefault(i => i.uf.Equals(uf));

        /// <summary>
        /// Name of the tax class made for the group, e.g. "IMENDES 22021000 OP 5 SP ICMS 60 PIS/COFINS 04".
        /// </summary>
        public string createNomeForClasseImposto(int codigoOperacao, string uf, bool convertCstPisCofins)
        {
            var regraUf = getRegra(uf) ?? new RegraResponse();
            var nome = $"IMENDES {ncm} OP {codigoOperacao} {uf} ICMS {(convertCstPisCofins ? regraUf.getCsosn() : regraUf.getCst())} PIS/COFINS {piscofins.getCstSaida(convertCstPisCofins)}";
            return nome.Length > 60 ? nome.Substring(0, 60) : nome;
        }
    }

    /// <summary>
    /// The ICMS of a version 2 group in one state.
    /// </summary>
    public class RegraResponse
    {
        public string uf { get; set; }
        public string cest { get; set; }
        public int cfopVenda { get; set; }
        public int cfopCompra { get; set; }
        public string cst { get; set; }
        public string csosn { get; set; }
        public decimal aliqicms { get; set; }
        public decimal aliqicmsst { get; set; }
        public decimal reducaobcicms { get; set; }
        public decimal reducaobcicmsst { get; set; }
        public decimal iva { get; set; }
        public decimal fcp { get; set; }
        public decimal icmsdeson { get; set; }
        public string desonerado { get; set; }
        public string IndicDeduzDesonerado { get; set; }
        public decimal pDifer { get; set; }
        public decimal pICMSEfet { get; set; }
        public decimal pRedBCEfet { get; set; }
        public decimal adRemICMS { get; set; }
        public string codBenef { get; set; }
        public IbsResponse ibs { get; set; }

        public RegraResponse()
        {
            uf = cest = cst = csosn = desonerado = IndicDeduzDesonerado = codBenef = string.Empty;
            ibs = new IbsResponse();
        }

        /// <summary>
        /// The ICMS rate without the poverty fund share, e.g. 20 with fcp 2 gives 18.
        /// </summary>
        public decimal getAliqIcmsMenosFcp() => aliqicms - fcp;

        /// <summary>
        /// The CST with two digits ("0" becomes "00").
        /// </summary>
        public string getCst() => cst.PadLeft(2, '0');

        public string getCsosn() => csosn;
    }

    /// <summary>
    /// Version 3 reply: groups of products that share the same taxation.
    /// </summary>
    public class TributosResponseV30
    {
        public CabecalhoResponse cabecalho { get; set; }
        public List<GrupoResponseV30> grupos { get; set; }

        public TributosResponseV30()
        {
            cabecalho = new CabecalhoResponse();
            grupos = new List<GrupoResponseV30>();
        }
    }

    /// <summary>
    /// A version 3 group: its products by EAN and by own code, NCM/CEST/ANP, PIS/COFINS, IPI, CBS
    /// and the rules by state and CFOP.
    /// </summary>
    public class GrupoResponseV30
    {
        public List<string> prodEan { get; set; }
        public List<string> prodCodInterno { get; set; }
        public string ncm { get; set; }
        public string cest { get; set; }
        public string codANP { get; set; }
        public PisCofinsResponse piscofins { get; set; }
        public IpiResponse ipi { get; set; }
        public CbsResponse cbs { get; set; }
        public List<RegraResponseV30> regras { get; set; }

        public GrupoResponseV30()
        {
            prodEan = new List<string>();
            prodCodInterno = new List<string>();
            ncm = cest = codANP = string.Empty;
            piscofins = new PisCofinsResponse();
            ipi = new IpiResponse();
            cbs = new CbsResponse();
            regras = new List<RegraResponseV30>();
        }

        /// <summary>
        /// Every product code of the group, EANs first.
        /// </summary>
        public List<string> listProdutos() => prodEan.Concat(prodCodInterno).ToList();

        /// <summary>
        /// The taxation for the state, from the first rule that has it; null when none does.
        /// </summary>
        public CaracTribResponseV30 getCaracTribByUf(string uf) => regras.SelectMany(i => i.ufs).FirstOrDefault(i => i.uf.Equals(uf))?.cfop.getCaracTrib();
    }

    public class RegraResponseV30
    {
        public List<UfResponseV30> ufs { get; set; }

        public RegraResponseV30()
        {
            ufs = new List<UfResponseV30>();
        }
    }

    public class UfResponseV30
    {
        public string uf { get; set; }
        public CfopResponseV30 cfop { get; set; }

        public UfResponseV30()
        {
            uf = string.Empty;
            cfop = new CfopResponseV30();
        }
    }

    public class CfopResponseV30
    {
        public List<CaracTribResponseV30> caracTrib { get; set; }

        public CfopResponseV30()
        {
            caracTrib = new List<CaracTribResponseV30>();
        }

        public CaracTribResponseV30 getCaracTrib() => caracTrib.FirstOrDefault();
    }

    /// <summary>
    /// The ICMS of a version 3 rule for one tax characteristic.
    /// </summary>
    public class CaracTribResponseV30
    {
        public int cfop { get; set; }
        public string cst { get; set; }
        public string csosn { get; set; }
        public decimal aliqIcmsInterna { get; set; }
        public decimal aliqIcmsSt { get; set; }
        public decimal reducaoBcIcms { get; set; }
        public decimal reducaoBcIcmsSt { get; set; }
        public decimal iva { get; set; }
        public decimal fcp { get; set; }
        public decimal pDifer { get; set; }
        public decimal pICMSDeson { get; set; }
        public string motDesICMS { get; set; }
        public string desonerado { get; set; }
        public string indDeduzDeson { get; set; }
        public decimal pIcmsEfet { get; set; }
        public decimal pRedBcEfet { get; set; }
        public string modbc { get; set; }
        public string modbcst { get; set; }
        public string codBenef { get; set; }
        public IbsResponse ibs { get; set; }

        public CaracTribResponseV30()
        {
            cst = csosn = motDesICMS = desonerado = indDeduzDeson = modbc = modbcst = codBenef = string.Empty;
            ibs = new IbsResponse();
        }

        /// <summary>
        /// The ICMS rate without the poverty fund share.
        /// </summary>
        public decimal getAliqIcmsMenosFcp() => aliqIcmsInterna - fcp;

        public string getCst() => cst.PadLeft(2, '0');

        public string getCsosn() => csosn;
    }

    public class PisCofinsResponse
    {
        public string cstEnt { get; set; }
        public string cstSai { get; set; }
        public decimal aliqPIS { get; set; }
        public decimal aliqCOFINS { get; set; }
        /// <summary>
        /// Nature of the revenue (for CSTs without the contribution).
        /// </summary>
        public string nri { get; set; }

        public PisCofinsResponse()
        {
            cstEnt = cstSai = nri = string.Empty;
        }

        /// <summary>
        /// The output CST; for a Simples Nacional branch (convert) the taxed CSTs 01 to 03 become 49,
        /// since the contributions are paid inside the Simples.
        /// </summary>
        public string getCstSaida(bool convert) => convert && new[] { "01", "02", "03" }.Contains(cstSai) ? "49" : cstSai;
    }

    public class IpiResponse
    {
        public string cstEnt { get; set; }
        public string cstSai { get; set; }
        public decimal aliqIPI { get; set; }
        public string codenq { get; set; }

        public IpiResponse()
        {
            cstEnt = cstSai = codenq = string.Empty;
        }
    }

    /// <summary>
    /// The new federal contribution (CBS): class, CST, rate and reduction.
    /// </summary>
    public class CbsResponse
    {
        public string cClassTrib { get; set; }
        public string cst { get; set; }
        public decimal aliquota { get; set; }
        public decimal reducao { get; set; }

        public CbsResponse()
        {
            cClassTrib = cst = string.Empty;
        }
    }

    /// <summary>
    /// The new state/municipal tax (IBS): rates and rate reduction.
    /// </summary>
    public class IbsResponse
    {
        public string cst { get; set; }
        public decimal ibsUF { get; set; }
        public decimal ibsMun { get; set; }
        public decimal reducaoaliqIBS { get; set; }

        public IbsResponse()
        {
            cst = string.Empty;
        }
    }
}
