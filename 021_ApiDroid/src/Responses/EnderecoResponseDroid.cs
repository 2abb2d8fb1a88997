/*
 * Response with one Endereco, pre-created so an omitted field leaves a default EnderecoDroid.
 */
using EntityDroid;

namespace ApiDroid.Responses {
    public class EnderecoResponseDroid : BaseResponseDroid {
        public EnderecoDroid Endereco { get; set; }
        public EnderecoResponseDroid() => Endereco = new EnderecoDroid();
    }
}
