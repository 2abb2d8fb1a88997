/*
 * Holds customer or supplier data for SPED and Sintegra exports and derives the forms those
 * exports need: the NFe state-registration indicator, whether the party is an individual, the
 * state code and the state registration. Both constructors set every field. The derived members
 * call Equals on FisicaJuridica and TipoIE and read Pais.Ide, so those values must not be null.
 * The default constructor gives non-null values, and the copying constructor takes whatever the
 * source holds.
 */
using Entity;
using System;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class CliForSpedViewModel
    {
        public Guid Ide { get; set; }
        public long Codigo { get; set; }
        public string Nome { get; set; }
        public string Cnpj { get; set; }
        public string Inscricao { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string FisicaJuridica { get; set; }
        public string TipoIE { get; set; }
        public string InscricaoEstadualPf { get; set; }
        public string Uf { get; set; }
        public PaisSpedViewModel Pais { get; set; }
        public CidadesSpedViewModel Cidades { get; set; }

        /// <summary>
        /// Defaults describe an individual with TipoIE "N" and empty nested Pais and Cidades
        /// objects, so the derived properties can run on a new instance without null checks.
        /// </summary>
        public CliForSpedViewModel()
        {
            Ide = Guid.Empty;
            Codigo = 0L;
            Nome = string.Empty;
            Cnpj = string.Empty;
            Inscricao = string.Empty;
            Endereco = string.Empty;
            Numero = string.Empty;
            Complemento = string.Empty;
            Bairro = string.Empty;
            FisicaJuridica = Cli_For.FISICA_JURIDICA.FISICA.toStringDescription();
            TipoIE = "N";
            InscricaoEstadualPf = string.Empty;
            Uf = string.Empty;
            Pais = new PaisSpedViewModel();
            Cidades = new CidadesSpedViewModel();
        }

        /// <summary>
        /// cliente must not be null. The nested country and city are wrapped in new view models
        /// rather than kept as entity references.
        /// </summary>
        public CliForSpedViewModel(Cli_For cliente)
        {
            Ide = cliente.Ide;
            Codigo = cliente.Codigo;
            Nome = cliente.Nome;
            Cnpj = cliente.CNPJ;
            Inscricao = cliente.Inscricao;
            Endereco = cliente.Endereco;
            Numero = cliente.Numero;
            Complemento = cliente.Complemento;
            Bairro = cliente.Bairro;
            FisicaJuridica = cliente.FisicaJuridica;
            TipoIE = cliente.Tipo_IE;
            InscricaoEstadualPf = cliente.InscricaoEstadualPf;
            Uf = cliente.UF;
            Pais = new PaisSpedViewModel(cliente.Pais);
            Cidades = new CidadesSpedViewModel(cliente.Cidades);
        }

        /// <summary>
        /// Checks run in order, and the first match wins. An individual with a non-empty
        /// InscricaoEstadualPf counts as an ICMS contributor whatever TipoIE says. For example,
        /// FISICA with InscricaoEstadualPf "123" and TipoIE ISENTO gives CONTRIBUINTE_ICMS. A
        /// TipoIE that matches no known value also falls back to contributor.
        /// </summary>
        public int getTipo_IE__NFe
        {
            get
            {
                if (FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()) && InscricaoEstadualPf.isNotEmpty())
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();
                if (TipoIE.Equals(Enumerators.DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription()))
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();
                if (TipoIE.Equals(Enumerators.DfeEnumerators.TipoIe.ISENTO.toStringDescription()))
                    return Movimento.INDICADOR_IE.CONTRIBUINTE_ISENTO.toInt();
                if (TipoIE.Equals(Enumerators.DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription()))
                    return Movimento.INDICADOR_IE.NAO_CONTRIBUINTE.toInt();

                return Movimento.INDICADOR_IE.CONTRIBUINTE_ICMS.toInt();
            }
        }

        public bool isPessoaFisica() => FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription());

        /// <summary>
        /// An unset country (empty Pais.Ide) or country code "1058" returns Uf in upper case. Any
        /// other country returns the EX description.
        /// </summary>
        public string getUfForSintegra => Pais.Ide.isEmpty() || Pais.Codigo__Pais.Equals("1058") ? Uf.ToUpper() : Util.Enumerators.UF.EX.toStringDescription();

        public string getInscricaoEstadualForSintegra
        {
            get
            {
                // Exempt or non-contributor parties, and every individual, get the literal
                // "ISENTO". Everyone else gets Inscricao passed through filterChar.
                var lista = new System.Collections.Generic.List<string> { Enumerators.DfeEnumerators.TipoIe.ISENTO.toStringDescription(), Enumerators.DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription() };
                return lista.Contains(TipoIE) || FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()) ? "ISENTO" : Inscricao.filterChar();
            }
        }
    }
}
