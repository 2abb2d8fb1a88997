/*
 * Response with a Clientes search list and a single Cliente; both are pre-created, so omitted
 * fields come back as an empty list or a default CliForDroid.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class ClienteResponseDroid : BaseResponseDroid {
        public List<CliForDroidPesquisa> Clientes { get; set; }
        public CliForDroid Cliente { get; set; }
        public ClienteResponseDroid() {
            Clientes = new List<CliForDroidPesquisa>();
            Cliente = new CliForDroid();
        }
    }
}
