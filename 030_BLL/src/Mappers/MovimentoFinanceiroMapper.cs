/*
 * Defines the AutoMapper configuration that converts financial movement records between the Entity
 * layer and the web models. It sets up two one-way maps: one from the Movimento_Financeiro entity
 * to MovimentoFinanceiroWebInputModel, and one from MovimentoFinanceiroWebViewModel back to the
 * entity. Each explicit rule pairs an underscore-separated entity property with its PascalCase
 * counterpart, such as Cheque_Numero with ChequeNumero. Properties that are not listed are left to
 * AutoMapper's default name matching. Neither map reads or writes shared state; each conversion
 * uses only its source object.
 */
using Entity;
using AutoMapper;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;

namespace BLL.Mappers
{
    /// <summary>
    /// Deriving from Profile lets AutoMapper gather these maps when the profile is added to a
    /// MapperConfiguration. After that, an IMapper built from the configuration performs the
    /// conversions. The class has no fields, so the profile holds only map definitions.
    /// </summary>
    public class MovimentoFinanceiroMapper : Profile
    {
        /// <summary>
        /// The constructor does not convert any data. Each CreateMap call records a rule that
        /// AutoMapper compiles when the configuration is built. A property renamed on either side
        /// has to be updated in these lambdas, because a rule that names a property that does not
        /// exist will not compile.
        /// </summary>
        public MovimentoFinanceiroMapper()
        {
            // Entity to input model. The ForMember lambdas are typed expressions, and MapFrom
            // copies the source value into the destination member. For example, an entity with
            // Cheque_Numero = 123 and Cartao_Qtde = 3 gives an input model with ChequeNumero = 123
            // and CartaoQtde = 3. Identifier members keep their double underscore
            // (Forma_Pagamento__Ide becomes FormaPagamento__Ide), so only the single underscores
            // are removed. The audit fields (Save_Machine_Name, Save_Machine_Mac, Save_Versao,
            // Data_Alteracao and the Machine_*_Alteracao pair) are copied the same way as the
            // payment fields.
            CreateMap<Movimento_Financeiro, MovimentoFinanceiroWebInputModel>()
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ChequeNumero, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cheque_Numero))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ChequeTerceiro, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cheque_Terceiro))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ChequeAgencia, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cheque_Agencia))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ChequeConta, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cheque_Conta))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.CartaoNumero, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cartao_Numero))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.CartaoQtde, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Cartao_Qtde))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.TipoParcelamento, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Tipo_Parcelamento))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.FormaPagamento__Ide, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Forma_Pagamento__Ide))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ParcelamentoNumero, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Parcelamento_Numero))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ContaCorrente__Ide, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Conta_Corrente__Ide))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.SaveMachineName, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Save_Machine_Name))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.SaveVersao, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Save_Versao))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.DataAlteracao, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Data_Alteracao))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.ContaCorrenteCarteira__Ide, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Conta_Corrente_Carteira__Ide))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.SaveMachineMac, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Save_Machine_Mac))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.LiberarMovimento, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Liberar_Movimento))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.MachineMacAlteracao, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Machine_Mac_Alteracao))
                .ForMember(movimentoFinanceiroInputModel => movimentoFinanceiroInputModel.MachineNameAlteracao, mapper => mapper.MapFrom(movimentoFinanceiro => movimentoFinanceiro.Machine_Name_Alteracao));

            // View model to entity. The source type here is the view model, not the input model
            // used above, so these two maps are not inverses of each other. The same eighteen
            // property pairs are listed in the opposite direction. For example, a view model with
            // LiberarMovimento set produces an entity whose Liberar_Movimento holds that value. If
            // a pair is added to one map, it has to be added to this one separately to stay in
            // step.
            CreateMap<MovimentoFinanceiroWebViewModel, Movimento_Financeiro>()
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cheque_Numero, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ChequeNumero))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cheque_Terceiro, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ChequeTerceiro))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cheque_Agencia, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ChequeAgencia))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cheque_Conta, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ChequeConta))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cartao_Numero, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.CartaoNumero))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Cartao_Qtde, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.CartaoQtde))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Tipo_Parcelamento, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.TipoParcelamento))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Forma_Pagamento__Ide, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.FormaPagamento__Ide))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Parcelamento_Numero, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ParcelamentoNumero))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Conta_Corrente__Ide, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ContaCorrente__Ide))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Save_Machine_Name, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.SaveMachineName))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Save_Versao, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.SaveVersao))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Data_Alteracao, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.DataAlteracao))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Conta_Corrente_Carteira__Ide, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.ContaCorrenteCarteira__Ide))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Save_Machine_Mac, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.SaveMachineMac))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Liberar_Movimento, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.LiberarMovimento))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Machine_Mac_Alteracao, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.MachineMacAlteracao))
                .ForMember(movimentoFinanceiro => movimentoFinanceiro.Machine_Name_Alteracao, mapper => mapper.MapFrom(movimentoFinanceiroViewModel => movimentoFinanceiroViewModel.MachineNameAlteracao));
        }
    }
}
