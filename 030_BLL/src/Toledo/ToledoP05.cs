using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using ConstantManager.Exceptions;
using Util.Exceptions;

namespace BLL.Toledo
{
    /// <summary>
    /// A Toledo scale on a serial port, protocol P05 (a device: the plainest reader the sale
    /// screens need). ENQ asks for the weight; the scale answers STX, the weight in grams (five
    /// digits) and ETX. Returns the weight in kg.
    /// </summary>
    public static class ToledoP05
    {
        private const byte ENQ = 0x05, STX = 0x02, ETX = 0x03;

        public static decimal getPeso(int porta, int baudRate, int dataBits, int paridade)
        {
            using (SerialPort serial = new SerialPort("COM" + porta, baudRate > 0 ? baudRate : 9600, (Parity)paridade, dataBits > 0 ? dataBits : 8, StopBits.One) { ReadTimeout = 1500, WriteTimeout = 1500 })
            {
                serial.Open();
                serial.DiscardInBuffer();
                serial.Write(new[] { ENQ }, 0, 1);
                StringBuilder resposta = new StringBuilder();
                try
                {
                    int b;
                    while ((b = serial.ReadByte()) != ETX && b >= 0)
                        if (b != STX) resposta.Append((char)b);
                }
                catch (TimeoutException)
                {
                    throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_RESPONDE);
                }
                if (!decimal.TryParse(resposta.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out decimal gramas))
                    throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_NAO_ESTABILIZADO);
                return gramas / 1000;
            }
        }
    }
}
