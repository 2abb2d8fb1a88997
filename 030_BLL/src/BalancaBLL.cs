using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using ConstantManager.Exceptions;
using Entity;
using Util.Exceptions;

namespace BLL
{
    /// <summary>
    /// The checkout scale on the serial port of this machine's printer settings (Impressoras:
    /// brand, port, baud rate, data bits, parity). Read asks for the weight (ENQ) and reads the
    /// reply up to ETX; the weight is the number in it, in kg (a plain 5-digit reply is grams).
    /// While continuaLeitura is set, a zero or unstable weight is asked for again until one is
    /// good or the caller clears it.
    /// </summary>
    public class BalancaBLL
    {
        private const byte ENQ = 0x05, ETX = 0x03;

        public bool continuaLeitura = true;

        private readonly StopBits stopBits;
        private readonly Handshake handshake;
        private readonly int readTimeout, writeTimeout;
        private readonly bool validaPesoZerado, validaEstabilizado;

        /// <summary>
        /// StopBits.None (what the callers pass) stands for the scale's usual one stop bit, as the
        /// serial port takes no other "none".
        /// </summary>
        public BalancaBLL(StopBits stopBits = StopBits.None, Handshake handshake = Handshake.None, int readTimeout = 1500, int writeTimeout = 1500, bool validaPesoZerado = false, bool validaEstabilizado = false)
        {
            this.stopBits = stopBits == StopBits.None ? StopBits.One : stopBits;
            this.handshake = handshake;
            this.readTimeout = readTimeout;
            this.writeTimeout = writeTimeout;
            this.validaPesoZerado = validaPesoZerado;
            this.validaEstabilizado = validaEstabilizado;
        }

        public decimal Read()
        {
            if (Impressoras.balancaMarca < 0)
                throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_CONFIGURADA);

            using (SerialPort porta = new SerialPort("COM" + Impressoras.balancaPorta, Impressoras.balancaBaundRate > 0 ? Impressoras.balancaBaundRate : 9600,
                (Parity)Impressoras.balancaParidade, Impressoras.balancaDataBits > 0 ? Impressoras.balancaDataBits : 8, stopBits))
            {
                porta.Handshake = handshake;
                porta.ReadTimeout = readTimeout;
                porta.WriteTimeout = writeTimeout;
                porta.Open();

                while (true)
                {
                    string resposta = lerResposta(porta);
                    Match numero = Regex.Match(resposta, @"\d+([.,]\d+)?");
                    bool estavel = numero.Success && !resposta.Contains("I");

                    if (validaEstabilizado && !estavel)
                    {
                        if (continuaLeitura) continue;
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_ESTABILIZADO);
                    }
                    if (!numero.Success)
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_RESPONDE);

                    decimal peso = numero.Groups[1].Success
                        ? decimal.Parse(numero.Value.Replace(',', '.'), CultureInfo.InvariantCulture)
                        : decimal.Parse(numero.Value, CultureInfo.InvariantCulture) / 1000;

                    if (validaPesoZerado && peso == 0)
                    {
                        if (continuaLeitura) continue;
                        throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_PESO_ZERADO);
                    }
                    return peso;
                }
            }
        }

        private static string lerResposta(SerialPort porta)
        {
            StringBuilder resposta = new StringBuilder();
            try
            {
                porta.DiscardInBuffer();
                porta.Write(new[] { ENQ }, 0, 1);
                int b;
                while ((b = porta.ReadByte()) != ETX && b >= 0)
                    resposta.Append((char)b);
            }
            catch (TimeoutException)
            {
                throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_RESPONDE);
            }
            return resposta.ToString();
        }
    }
}
