using Newtonsoft.Json;
using System;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    public class BridgeConfigCalvaTro : BaseConfig<BridgeConfigCalvaTro>
    {
        public override string Tela => "BRIDGE_CONFIG_CALVATRO";

        public bool Ativo { get; set; }

        public DateTime LastSync { get; set; }

        public int IntervaloAtualizacao { get; set; }

        /// <summary>
        /// Host do banco de dados da aplicação já convertida VR Club Integrator
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Nome do banco de dados da aplicação já convertida VR Club Integrator.
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// Usuário do banco de dados da aplicação já convertida VR Club Integrator.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Senha do banco de dados da aplicação já convertida VR Club Integrator.
        /// </summary>
        public string Password { get; set; }



        /// <summary>
        /// Funcionario que será usado para o Caixa, no momento de gerar Cupom Venda ou Devolução
        /// </summary>
        [JsonIgnore]
        public Funcionario Funcionario { get; set; }

        /// <summary>
        /// Caixa que será usado para o Caixa, no momento de gerar Cupom Venda ou Devolução
        /// </summary>
        [JsonIgnore]
        public Caixa CaixaPadrao { get; set; }

        /// <summary>
        /// The __Ide properties are serialized in place of the JsonIgnore'd objects next to them,
        /// which have to be loaded again from these ids.
        /// </summary>
        public Guid CaixaPadrao__Ide {  get; set; }

        public Guid Funcionario__Ide { get; set; }



        /// <summary>
        /// Cliente que será usado para o Caixa, no momento de gerar Cupom Venda ou Devolução
        /// </summary>
        [JsonIgnore]
        public Cli_For ClientePadrao { get; set; }

        public Guid ClientePadrao__Ide { get; set; }



        /// <summary>
        /// Plano de Conta Contas a Pagar que será usado para gerar o Contas a Pagar no momento da Baixa do TEF
        /// </summary>
        [JsonIgnore]
        public PlanoConta1 PlanoContaPagarPadrao { get; set; }

        public Guid PlanoContaReceberPadrao__Ide { get; set; }

        /// <summary>
        /// Plano de Conta Contas a Receber que será usado para gerar o Contas a Receber no momento da Baixa do TEF
        /// </summary>
        [JsonIgnore]
        public PlanoConta1 PlanoContaReceberPadrao { get; set; }

        public Guid PlanoContaPagarPadrao__Ide { get; set; }


        public BridgeConfigCalvaTro()
        {
            Ativo = false;
            LastSync = Tool.getDefaultDateTime();
            IntervaloAtualizacao = 0;
            Database = Host = User = Password = string.Empty;
        }

        /// <summary>
        /// All four connection fields are required. A blank password counts as invalid.
        /// </summary>
        public bool isValid() => Host.isNotEmpty() && User.isNotEmpty() && Database.isNotEmpty() && Password.isNotEmpty();
    }
}
