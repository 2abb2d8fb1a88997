/*
 * Employee request with two uses. Permission and open-register checks set only the employee Ide.
 * Waiter listings send the device's MacAddress and HostName instead.
 */
using System;

namespace ApiDroid.Requests
{
    public class FuncionarioRequest : BaseEntity
    {
        public Guid Ide { get; set; }

        public static FuncionarioRequest fillForCheckPermissaoToCancelFinanceiro(Guid funcionarioIde) => new FuncionarioRequest
        {
            Ide = funcionarioIde
        };

        /// <summary>
        /// Ide stays Guid.Empty, so only the device's MAC address and host name are sent.
        /// </summary>
        public static FuncionarioRequest fillForListGarcom(string macAddress, string hostName) => new FuncionarioRequest
        {
            MacAddress = macAddress,
            HostName = hostName
        };

        public static FuncionarioRequest fillForVerificaCaixaIsAberto(Guid funcionarioIde) => new FuncionarioRequest
        {
            Ide = funcionarioIde
        };
        
        public static FuncionarioRequest fillForPermiteAcessarMenuAdministrativo(Guid funcionarioIde) => new FuncionarioRequest
        {
            Ide = funcionarioIde
        };

        /// <summary>
        /// Same as fillForListGarcom, plus the token and client version that BaseEntity carries.
        /// </summary>
        public static FuncionarioRequest fillForListGarcomForWeb(string macAddress, string hostName, Guid token, string versionDroid) => new FuncionarioRequest
        {
            MacAddress = macAddress,
            HostName = hostName,
            Token = token,
            DroidVersion = versionDroid
        };

        public static FuncionarioRequest fillForPermiteReceberVendas(Guid funcionarioIde) => new FuncionarioRequest
        {
            Ide = funcionarioIde
        };
    }
}
