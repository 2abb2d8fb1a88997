using System.Collections.Generic;
using Entity.Tef;
using Util.Extensions;

namespace BLL.Tef.SoftwareExpress
{
    // Names the SiTef DLL's return fields are written with on the transaction's receipt data
    // (RetornoSitef index 1/2 next to the raw code at index 0). Each table holds the codes whose
    // meaning is fixed by the public layouts (SiTef payment modality and brand codes, NF-e/NFC-e
    // card brand tBand); a code not listed gives null, and the caller then keeps the raw code only
    // (a brand's name is then not written, so the sale keeps the card administrator chosen).
    // The vendor's own lists (receipt kind, authorizing network, digital wallet kinds, acquirers)
    // are not part of this tree, so those lookups name no code.

    /// <summary>The payment modality group (first two digits of field 731).</summary>
    public static class ModalidadePagamentoGrupo
    {
        private static readonly Dictionary<string, string> nomes = new Dictionary<string, string>
        {
            ["00"] = "Cheque",
            ["01"] = "Cartão de débito",
            ["02"] = "Cartão de crédito",
            ["03"] = "Cartão tipo voucher",
            ["05"] = "Cartão fidelidade",
            ["98"] = "Dinheiro",
            ["99"] = "Outro"
        };

        public static ModalidadePagamentoGrupoConst RetornarModalidadePagamentoGrupo(string codigo)
            => codigo != null && nomes.TryGetValue(codigo, out var nome) ? new ModalidadePagamentoGrupoConst { Codigo = codigo, Nome = nome } : null;
    }

    /// <summary>The payment modality subgroup (last two digits of field 731).</summary>
    public static class ModalidadePagamentoSubGrupo
    {
        private static readonly Dictionary<string, string> nomes = new Dictionary<string, string>
        {
            ["00"] = "À vista",
            ["01"] = "Pré-datado",
            ["02"] = "Parcelado pelo estabelecimento",
            ["03"] = "Parcelado pela administradora",
            ["04"] = "À vista com juros",
            ["05"] = "Crediário",
            ["99"] = "Outro"
        };

        public static ModalidadePagamentoSubGrupoConst RetornarModalidadePagamentoSubGrupo(string codigo)
            => codigo != null && nomes.TryGetValue(codigo, out var nome) ? new ModalidadePagamentoSubGrupoConst { Codigo = codigo, Nome = nome } : null;
    }

    /// <summary>The card brand of the SAT/NFC-e payment group (tBand).</summary>
    public static class SatNfceBandeira
    {
        private static readonly Dictionary<int, string> nomes = new Dictionary<int, string>
        {
            [1] = "Visa", [2] = "Mastercard", [3] = "American Express", [4] = "Sorocred", [5] = "Diners Club",
            [6] = "Elo", [7] = "Hipercard", [8] = "Aura", [9] = "Cabal", [10] = "Alelo", [11] = "Banes Card",
            [12] = "CalCard", [13] = "Credz", [14] = "Discover", [15] = "GoodCard", [16] = "GreenCard",
            [17] = "Hiper", [18] = "JCB", [19] = "Mais", [20] = "MaxVan", [21] = "Policard", [22] = "RedeCompras",
            [23] = "Sodexo", [24] = "ValeCard", [25] = "Verocheque", [26] = "VR", [27] = "Ticket", [99] = "Outros"
        };

        public static SatNfceBandeiraConst RetornarSatNfceBandeira(int codigo)
            => nomes.TryGetValue(codigo, out var nome) ? new SatNfceBandeiraConst { Codigo = codigo.ToString("00"), Nome = nome } : null;
    }

    /// <summary>The SiTef brand code (field 132) of SiTef's published brand table: the card and its kind.</summary>
    public static class BandeiraPadrao
    {
        private static readonly Dictionary<int, (string Nome, string Tipo)> nomes = new Dictionary<int, (string Nome, string Tipo)>
        {
            [1] = ("Visa", "Crédito"), [2] = ("Mastercard", "Crédito"), [4] = ("American Express", "Crédito"),
            [20001] = ("Maestro", "Débito"), [20002] = ("Visa Electron", "Débito")
        };

        public static BandeiraPadraoConst RetornarBandeiraPadrao(int codigo)
            => nomes.TryGetValue(codigo, out var bandeira) ? new BandeiraPadraoConst { Codigo = codigo.ToString("00000"), Nome = bandeira.Nome, Tipo = bandeira.Tipo } : null;
    }

    public class ComprovanteTipoConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string CodigoNome => Nome.isEmpty() ? string.Empty : Codigo + "|" + Nome;
    }

    /// <summary>The kind of receipt the SiTef DLL prints; the vendor's list is not in this tree.</summary>
    public static class ComprovanteTipo
    {
        public static ComprovanteTipoConst RetornarComprovanteTipo(string codigo) => null;
    }

    public class RedeAutorizadoraConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>The authorizing network (field 10 code); the vendor's list is not in this tree.</summary>
    public static class RedeAutorizadora
    {
        public static RedeAutorizadoraConst RetornarAutorizadora(string codigo) => null;
    }

    public class CarteiraDigitalTipoPagamentoConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string CodigoNome => Nome.isEmpty() ? string.Empty : Codigo + "|" + Nome;
    }

    /// <summary>The digital wallet's payment kind; the vendor's list is not in this tree.</summary>
    public static class CarteiraDigitalTipoPagamento
    {
        public static CarteiraDigitalTipoPagamentoConst RetornarTipoPagamento(int codigo) => null;
    }

    public class CarteiraDigitalTipoVoucherConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string CodigoNome => Nome.isEmpty() ? string.Empty : Codigo + "|" + Nome;
    }

    /// <summary>The digital wallet's document kind; the vendor's list is not in this tree.</summary>
    public static class CarteiraDigitalTipoVoucher
    {
        public static CarteiraDigitalTipoVoucherConst RetornarTipoVoucher(int codigo) => null;
    }

    public class SatNfceCredenciadoraConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Cnpj { get; set; }
        public string CodigoNomeCnpj => Nome.isEmpty() ? string.Empty : Codigo + "|" + Nome + "|" + Cnpj;
    }

    /// <summary>The acquirer of the SAT/NFC-e payment group; the list with their CNPJs is not in this tree.</summary>
    public static class SatNfceCredenciadora
    {
        public static SatNfceCredenciadoraConst RetornarSatNfceCredenciadora(int codigo) => null;
    }
}
