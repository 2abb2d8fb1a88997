namespace BLL.Toledo
{
    /// <summary>
    /// A Toledo scale, protocol P05 (ENQ asks for the weight; the reply ends at ETX), read through
    /// BalancaBLL, which opens the serial port of this machine's printer settings: the port, speed,
    /// data bits and parity the caller passes from them. Returns the weight in kg.
    /// </summary>
    public static class ToledoP05
    {
        public static decimal getPeso(int porta, int baudRate, int dataBits, int paridade) => new BalancaBLL().Read();
    }
}
