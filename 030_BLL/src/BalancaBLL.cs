using System;
using System.IO.Ports;
using System.Linq;
using Entity;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ConstantManager.Exceptions;
using Util.Exceptions;

namespace BLL
{
    /// <summary>
    /// The serial scale of the printer settings file (Impressoras: port COMn, baud rate, data bits,
    /// parity). Read asks for the weight (ENQ) and reads the answer up to ETX; its digits are the
    /// weight in grams, returned in kilograms.
    /// </summary>
    public class BalancaBLL
    {
        private const char ENQ = (char)5, ETX = (char)3;
        private readonly SerialPort porta;

        /// <summary>
        /// While true, Read asks again until two answers in a row agree (a settled weight).
        /// </summary>
        public bool continuaLeitura;

        public BalancaBLL() : this(StopBits.One, Handshake.None, 1500, 1500) { }

        public BalancaBLL(StopBits stopBits, Handshake handshake, int readTimeout, int writeTimeout, bool dtrEnable = true, bool continuaLeitura = true)
        {
            // SerialPort refuses StopBits.None; the callers' None stands for the port's default.
            porta = new SerialPort("COM" + Impressoras.balancaPorta, Impressoras.balancaBaundRate, (Parity)Impressoras.balancaParidade, Impressoras.balancaDataBits,
                                   stopBits.Equals(StopBits.None) ? StopBits.One : stopBits)
            {
                Handshake = handshake,
                ReadTimeout = readTimeout,
                WriteTimeout = writeTimeout,
                DtrEnable = dtrEnable
            };
            this.continuaLeitura = continuaLeitura;
    /// The checkout scale on the serial port of this machine's printer settings (Impressoras:
    /// brand, port, baud rate, data bits, parity). Read asks for the weight (ENQ) and reads the
    /// reply up to ETX; the weight is the number in it, in kg (a plain 5-digit reply is grams).
    /// While continuaLeitura is set, a zero or unstable weight is asked for again until one is
    /// good or the caller clears it.
        private const byte ENQ = 0x05, ETX = 0x03;

        public bool continuaLeitura = true;

        private readonly StopBits stopBits;
        private readonly Handshake handshake;
        private readonly int readTimeout, writeTimeout;
        private readonly bool validaPesoZerado, validaEstabilizado;

        /// StopBits.None (what the callers pass) stands for the scale's usual one stop bit, as the
        /// serial port takes no other "none".
        public BalancaBLL(StopBits stopBits = StopBits.None, Handshake handshake = Handshake.None, int readTimeout = 1500, int writeTimeout = 1500, bool validaPesoZerado = false, bool validaEstabilizado = false)
            this.stopBits = stopBits == StopBits.None ? StopBits.One : stopBits;
            this.handshake = handshake;
            this.readTimeout = readTimeout;
            this.writeTimeout = writeTimeout;
            this.validaPesoZerado = validaPesoZerado;
            this.validaEstabilizado = validaEstabilizado;
        }

        public decimal Read()
        {
            if (!porta.IsOpen) porta.Open();
            decimal peso = readPeso(), anterior;
            do
            {
                anterior = peso;
                if (continuaLeitura) peso = readPeso();
            } while (continuaLeitura && peso != anterior);
            return peso;
        }

        private decimal readPeso()
        {
            porta.DiscardInBuffer();
            porta.Write(ENQ.ToString());
            string resposta = porta.ReadTo(ETX.ToString());
            string digitos = new string(resposta.Where(char.IsDigit).ToArray());
            if (digitos.Length == 0) throw new Util.Exceptions.ExceptionFP("Peso inválido recebido da balança");
            return decimal.Parse(digitos) / 1000;
            if (Impressoras.balancaMarca < 0)
                throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_CONFIGURADA);

            using (SerialPort porta = new SerialPort("COM" + Impressoras.balancaPorta, Impressoras.balancaBaundRate > 0 ? Impressoras.balancaBaundRate : 9600,
                (Parity)Impressoras.balancaParidade, Impressoras.balancaDataBits > 0 ? Impressoras.balancaDataBits : 8, stopBits))
                porta.Handshake = handshake;
                porta.ReadTimeout = readTimeout;
                porta.WriteTimeout = writeTimeout;
                porta.Open();

                while (true)
                    string resposta = lerResposta(porta);
                    Match numero = Regex.Match(resposta, @"\d+([.,]\d+)?");
                    bool estavel = numero.Success && !resposta.Contains("I");

                    if (validaEstabilizado && !estavel)
                        if (continuaLeitura) continue;
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_ESTABILIZADO);
                    if (!numero.Success)
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_RESPONDE);

                    decimal peso = numero.Groups[1].Success
                        ? decimal.Parse(numero.Value.Replace(',', '.'), CultureInfo.InvariantCulture)
                        : decimal.Parse(numero.Value, CultureInfo.InvariantCulture) / 1000;

                    if (validaPesoZerado && peso == 0)
                        if (continuaLeitura) continue;
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_PESO_ZERADO);

        private static string lerResposta(SerialPort porta)
            StringBuilder resposta = new StringBuilder();
            try
                porta.Write(new[] { ENQ }, 0, 1);
                int b;
                while ((b = porta.ReadByte()) != ETX && b >= 0)
                    resposta.Append((char)b);
            catch (TimeoutException)
                throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_RESPONDE);
            return resposta.ToString();
        }
    }
}
