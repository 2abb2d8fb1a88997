using System;

namespace ConstantManager.Messages
{
    /// <summary>
    /// The Authorization values the program sends to the back office web services. They are
    /// this build's own values; the back office that answers here is the local replacement.
    /// </summary>
    public class BackOfficeMessageConstant
    {
        public static readonly Guid TokenComunicacaoBackOffice = new Guid("6f1c2b9e-3d54-4a8e-9b0a-2c7e5d1f4a30");
        public static readonly Guid TokenComunicacaoNovoBackOffice = new Guid("a4e8d2c1-7b3f-4e65-8d19-5f0b6c2a9e47");
    }
}
