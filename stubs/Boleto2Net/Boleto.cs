// Stand-in for Boleto2Net (Banco, Boleto): the barcode and the digitable line of a bank slip per
// the FEBRABAN layout. The 44-digit barcode is bank (3), currency 9, general check digit
// (modulo 11), due-date factor (4), value in cents (10) and the bank's 25-digit free field; the
// digitable line splits it in five fields, the first three with a modulo 10 check digit each.
// The free field is the bank's own: Banco do Brasil (001, 6- and 7-digit agreements), Caixa
// (104, SIGCB), Bradesco (237), Itaú (341), Sicredi (748) and Sicoob (756) are laid out here;
// other banks are refused.
using System;
using System.Linq;

namespace Boleto2Net
{
    public class Banco
    {
        public int Codigo { get; }
        public int Digito { get; }
        public string Nome { get; }
        public Cedente Cedente { get; set; }

        private Banco(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
            Digito = Boleto.Modulo11(codigo.ToString("000"));
        }

        /// <summary>
        /// The bank of a FEBRABAN code; a bank whose free field this stand-in doesn't lay out is
        /// refused.
        /// </summary>
        public static Banco Instancia(int codigo)
        {
            switch (codigo)
            {
                case 1: return new Banco(1, "Banco do Brasil S.A.");
                case 104: return new Banco(104, "Caixa Econômica Federal");
                case 237: return new Banco(237, "Banco Bradesco S.A.");
                case 341: return new Banco(341, "Itaú Unibanco S.A.");
                case 748: return new Banco(748, "Banco Cooperativo Sicredi S.A.");
                case 756: return new Banco(756, "Banco Cooperativo do Brasil S.A. - Sicoob");
                default: throw new NotImplementedException("Banco " + codigo.ToString("000") + " não implementado.");
            }
        }

        /// <summary>
        /// Checks the beneficiary's account and writes its "agency/code" as the slip shows it.
        /// </summary>
        public void FormataCedente()
        {
            if (Cedente == null) throw new InvalidOperationException("Cedente não informado.");
            ContaBancaria conta = Cedente.ContaBancaria ?? throw new InvalidOperationException("Conta bancária do cedente não informada.");
            string agencia = Boleto.Digitos(conta.Agencia), numero = Boleto.Digitos(conta.Conta);
            if (agencia.Length == 0 || agencia.Length > 4) throw new InvalidOperationException("Agência inválida: " + conta.Agencia);
            if (numero.Length == 0) throw new InvalidOperationException("Conta inválida: " + conta.Conta);
            if (Codigo != 237 && Codigo != 341 && Boleto.Digitos(Cedente.Codigo).Length == 0) throw new InvalidOperationException("Convênio do cedente não informado.");
            Cedente.CodigoFormatado = agencia.PadLeft(4, '0') + Sufixo(conta.DigitoAgencia) + " / " + numero + Sufixo(conta.DigitoConta);
        }

        private static string Sufixo(string digito) => string.IsNullOrWhiteSpace(digito) ? string.Empty : "-" + digito.Trim();

        /// <summary>
        /// The bank's 25-digit free field of the slip.
        /// </summary>
        internal string CampoLivre(Boleto boleto)
        {
            ContaBancaria conta = Cedente.ContaBancaria;
            string agencia = Boleto.Digitos(conta.Agencia).PadLeft(4, '0');
            string numeroConta = Boleto.Digitos(conta.Conta);
            string carteira = Boleto.Digitos(boleto.Carteira);
            string nosso = Boleto.Digitos(boleto.NossoNumero);
            switch (Codigo)
            {
                case 1:
                {
                    string convenio = Boleto.Digitos(Cedente.Codigo);
                    if (convenio.Length == 7)
                        return "000000" + convenio + Boleto.Ajusta(nosso, 10, "nosso número") + Boleto.Ajusta(carteira, 2, "carteira");
                    if (convenio.Length == 6)
                        return convenio + Boleto.Ajusta(nosso, 5, "nosso número") + agencia + Boleto.Ajusta(numeroConta, 8, "conta") + Boleto.Ajusta(carteira, 2, "carteira");
                    throw new InvalidOperationException("Convênio do Banco do Brasil de " + convenio.Length + " dígitos não suportado.");
                }
                case 104:
                {
                    // SIGCB: beneficiary code and its check digit, the 15 digits of the slip
                    // number in three runs with the kind (1 registered, 2 not) and the issuer (4,
                    // the beneficiary) between them, and the field's check digit.
                    string codigo = Boleto.Ajusta(Boleto.Digitos(Cedente.Codigo), 6, "código do beneficiário"), n = Boleto.Ajusta(nosso, 15, "nosso número");
                    string livre = codigo + Boleto.Modulo11(codigo) + n.Substring(0, 3) + (conta.TipoFormaCadastramento == TipoFormaCadastramento.SemRegistro ? "2" : "1") +
                                   n.Substring(3, 3) + "4" + n.Substring(6, 9);
                    return livre + Boleto.Modulo11(livre);
                }
                case 237:
                    return agencia + Boleto.Ajusta(carteira, 2, "carteira") + Boleto.Ajusta(nosso, 11, "nosso número") + Boleto.Ajusta(numeroConta, 7, "conta") + "0";
                case 748:
                {
                    // Sicredi: kind (1 registered, 3 not), simple wallet (1), the slip number
                    // (year of issue, byte 2 of the beneficiary's numbering, five digits, check
                    // digit), cooperative, post (the account's operation), beneficiary code, 1 for
                    // a value in the barcode, 0, and the field's check digit.
                    string cooperativa = agencia, posto = Boleto.Ajusta(Boleto.Digitos(conta.OperacaoConta), 2, "posto");
                    string codigo = Boleto.Ajusta(Boleto.Digitos(Cedente.Codigo), 5, "código do beneficiário");
                    string n = nosso.Length == 8 ? nosso : boleto.DataEmissao.ToString("yy") + "2" + Boleto.Ajusta(nosso, 5, "nosso número");
                    string livre = (conta.TipoFormaCadastramento == TipoFormaCadastramento.SemRegistro ? "3" : "1") + "1" + n + Boleto.Modulo11(cooperativa + posto + codigo + n) +
                                   cooperativa + posto + codigo + "10";
                    return livre + Boleto.Modulo11(livre);
                }
                case 756:
                {
                    // Sicoob: wallet, cooperative, modality (the wallet's variation), the
                    // beneficiary code with its digit, the slip number with its check digit
                    // (weights 3, 1, 9, 7) and installment 001.
                    string cliente = Boleto.Digitos(Cedente.Codigo) + Boleto.Digitos(Cedente.CodigoDV);
                    string n = Boleto.Ajusta(nosso, 7, "nosso número");
                    string pesos = "3197", campo = agencia + cliente.PadLeft(10, '0') + n;
                    int soma = 0;
                    for (int i = 0; i < campo.Length; i++) soma += (campo[i] - '0') * (pesos[i % 4] - '0');
                    int resto = soma % 11;
                    return Boleto.Ajusta(carteira, 1, "carteira") + agencia + Boleto.Ajusta(Boleto.Digitos(boleto.VariacaoCarteira), 2, "modalidade") +
                           Boleto.Ajusta(cliente, 7, "código do beneficiário") + n + (resto < 2 ? 0 : 11 - resto) + "001";
                }
                default: // 341
                {
                    string c = Boleto.Ajusta(carteira, 3, "carteira"), n = Boleto.Ajusta(nosso, 8, "nosso número"), ct = Boleto.Ajusta(numeroConta, 5, "conta");
                    return c + n + Boleto.Modulo10(agencia + ct + c + n) + agencia + ct + Boleto.Modulo10(agencia + ct) + "000";
                }
            }
        }
    }

    public class Boleto
    {
        private static readonly DateTime DataBaseFator = new DateTime(1997, 10, 7);

        public Banco Banco { get; set; }
        public string Carteira { get; set; } = string.Empty;
        public string VariacaoCarteira { get; set; } = string.Empty;
        public TipoCarteira TipoCarteira { get; set; }
        public decimal ValorTitulo { get; set; }
        public string NumeroDocumento { get; set; } = string.Empty;
        public string NossoNumero { get; set; } = string.Empty;
        public DateTime DataProcessamento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataVencimento { get; set; }
        public Sacado Sacado { get; set; }
        public TipoEspecieDocumento EspecieDocumento { get; set; }
        public string MensagemInstrucoesCaixa { get; set; } = string.Empty;

        /// <summary>
        /// The 44 digits of the barcode, set by ValidarDados.
        /// </summary>
        public string CodigoBarras { get; private set; }

        /// <summary>
        /// The digitable line, formatted, set by ValidarDados.
        /// </summary>
        public string LinhaDigitavel { get; private set; }

        public Boleto(Banco banco)
        {
            Banco = banco;
        }

        /// <summary>
        /// Checks what the slip needs and works out its barcode and digitable line.
        /// </summary>
        public void ValidarDados()
        {
            if (Banco == null) throw new InvalidOperationException("Banco não informado.");
            if (Banco.Cedente == null) throw new InvalidOperationException("Cedente não informado.");
            if (Sacado == null || string.IsNullOrWhiteSpace(Sacado.Nome)) throw new InvalidOperationException("Sacado não informado.");
            if (ValorTitulo <= 0) throw new InvalidOperationException("Valor do título deve ser maior que zero.");
            if (ValorTitulo > 99999999.99m) throw new InvalidOperationException("Valor do título acima do que o código de barras comporta.");
            if (Digitos(NossoNumero).Length == 0) throw new InvalidOperationException("Nosso número não informado.");
            if (DataVencimento < DataBaseFator) throw new InvalidOperationException("Data de vencimento inválida.");
            string campoLivre = Banco.CampoLivre(this);
            string sem = Banco.Codigo.ToString("000") + "9" + FatorVencimento(DataVencimento) + ((long)Math.Round(ValorTitulo * 100, MidpointRounding.AwayFromZero)).ToString("0000000000") + campoLivre;
            CodigoBarras = sem.Substring(0, 4) + Modulo11CodigoBarras(sem) + sem.Substring(4);
            LinhaDigitavel = MontaLinhaDigitavel(CodigoBarras);
        }

        /// <summary>
        /// Days from 1997-10-07 to the due date; past 9999 (2025-02-21) the factor starts again
        /// at 1000.
        /// </summary>
        public static string FatorVencimento(DateTime vencimento)
        {
            int dias = (vencimento.Date - DataBaseFator).Days;
            if (dias > 9999) dias = (dias - 10000) % 9000 + 1000;
            return dias.ToString("0000");
        }

        public static string MontaLinhaDigitavel(string codigoBarras)
        {
            string livre = codigoBarras.Substring(19, 25);
            string c1 = codigoBarras.Substring(0, 4) + livre.Substring(0, 5);
            string c2 = livre.Substring(5, 10);
            string c3 = livre.Substring(15, 10);
            c1 += Modulo10(c1);
            c2 += Modulo10(c2);
            c3 += Modulo10(c3);
            return c1.Substring(0, 5) + "." + c1.Substring(5) + " " + c2.Substring(0, 5) + "." + c2.Substring(5) + " " +
                   c3.Substring(0, 5) + "." + c3.Substring(5) + " " + codigoBarras[4] + " " + codigoBarras.Substring(5, 14);
        }

        /// <summary>
        /// Modulo 10 check digit: weights 2 and 1 from the right, the digits of each product
        /// summed.
        /// </summary>
        public static int Modulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                int p = (numero[i] - '0') * peso;
                soma += p / 10 + p % 10;
                peso = peso == 2 ? 1 : 2;
            }
            return (10 - soma % 10) % 10;
        }

        /// <summary>
        /// Check digit of the barcode: weights 2 to 9 from the right over the 43 other digits; a
        /// result of 0, 10 or 11 gives 1.
        /// </summary>
        public static int Modulo11CodigoBarras(string numero)
        {
            int resto = SomaModulo11(numero) % 11;
            int dv = 11 - resto;
            return dv == 0 || dv == 10 || dv == 11 ? 1 : dv;
        }

        /// <summary>
        /// Modulo 11 check digit with weights 2 to 9 from the right; a result of 10 or 11 gives 0.
        /// </summary>
        internal static int Modulo11(string numero)
        {
            int dv = 11 - SomaModulo11(numero) % 11;
            return dv >= 10 ? 0 : dv;
        }

        private static int SomaModulo11(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                soma += (numero[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            return soma;
        }

        internal static string Digitos(string valor) => new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());

        internal static string Ajusta(string digitos, int tamanho, string campo)
        {
            if (digitos.Length > tamanho) throw new InvalidOperationException("O campo " + campo + " passa de " + tamanho + " dígitos.");
            return digitos.PadLeft(tamanho, '0');
        }
    }
}
