/*
 * Response with one Funcionario, pre-created so an omitted field yields a default
 * FuncionarioDroid.
 */
using EntityDroid;

namespace ApiDroid.Responses {
    public class LoginResponseDroid : BaseResponseDroid {
        public FuncionarioDroid Funcionario { get; set; }
        public LoginResponseDroid() => Funcionario = new FuncionarioDroid();
    }
}
