using System;
using System.IO.Ports;
using System.Linq;
using Entity;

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
        }
    }
}
