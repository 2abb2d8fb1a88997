/*
 * Registers AutoMapper conversions for Filial data in two directions: from the Filial entity to
 * the web input model, and from the web view model back to the entity. Each map lists only the
 * members whose names differ between the two sides, such as underscored entity names against
 * PascalCase model names, or shortened names like Num and Comp. AutoMapper pairs every other
 * member by matching name. The profile does nothing on its own and takes effect only once
 * AutoMapper loads it into a mapper configuration.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Deriving from AutoMapper's Profile lets a mapper configuration pick up these maps, whether
    /// the profile is added directly or found by scanning.
    /// </summary>
    public class FilialMapper : Profile
    {
        /// <summary>
        /// Every mapping rule is declared in the constructor, because AutoMapper collects a
        /// profile's maps when it creates the profile instance.
        /// </summary>
        public FilialMapper()
        {
            // Entity to input model: each ForMember reads the entity member named in MapFrom and
            // writes the model member with the other name. Without these rules, pairs such as Num
            // and Numero would not match by name, and the model member would stay at its default.
            this.CreateMap<Filial, FilialWebInputModel>()
                .ForMember(filialInputModel => filialInputModel.SimplesPercAprov, mapper => mapper.MapFrom(filial => filial.Simples_Perc_Aprov))
                .ForMember(filialInputModel => filialInputModel.TipoIe, mapper => mapper.MapFrom(filial => filial.Tipo_IE))
                .ForMember(filialInputModel => filialInputModel.InscricaoEstadual, mapper => mapper.MapFrom(filial => filial.Inscricao_Estadual))
                .ForMember(filialInputModel => filialInputModel.Numero, mapper => mapper.MapFrom(filial => filial.Num))
                .ForMember(filialInputModel => filialInputModel.Complemento, mapper => mapper.MapFrom(filial => filial.Comp))
                .ForMember(filialInputModel => filialInputModel.FusoHorario, mapper => mapper.MapFrom(filial => filial.Fuso_Horario))
                .ForMember(filialInputModel => filialInputModel.NomeContador, mapper => mapper.MapFrom(filial => filial.Nome_Contador))
                .ForMember(filialInputModel => filialInputModel.CpfContador, mapper => mapper.MapFrom(filial => filial.CPF_Contador))
                .ForMember(filialInputModel => filialInputModel.CnpjContador, mapper => mapper.MapFrom(filial => filial.CNPJ_Contador))
                .ForMember(filialInputModel => filialInputModel.CrcContador, mapper => mapper.MapFrom(filial => filial.CRC_Contador))
                .ForMember(filialInputModel => filialInputModel.CepContador, mapper => mapper.MapFrom(filial => filial.CEP_Contador))
                .ForMember(filialInputModel => filialInputModel.EnderecoContador, mapper => mapper.MapFrom(filial => filial.Endereco_Contador))
                .ForMember(filialInputModel => filialInputModel.NumeroContador, mapper => mapper.MapFrom(filial => filial.Numero_Contador))
                .ForMember(filialInputModel => filialInputModel.ComplementoContador, mapper => mapper.MapFrom(filial => filial.Complemento_Contador))
                .ForMember(filialInputModel => filialInputModel.BairroContador, mapper => mapper.MapFrom(filial => filial.Bairro_Contador))
                .ForMember(filialInputModel => filialInputModel.TelefoneContador, mapper => mapper.MapFrom(filial => filial.Telefone_Contador))
                .ForMember(filialInputModel => filialInputModel.EmailContador, mapper => mapper.MapFrom(filial => filial.Email_Contador))
                .ForMember(filialInputModel => filialInputModel.CidadeContador, mapper => mapper.MapFrom(filial => filial.Cidade_Contador))
                .ForMember(filialInputModel => filialInputModel.UfContador, mapper => mapper.MapFrom(filial => filial.UF_Contador));

            // View model to entity: this runs the reverse direction but starts from a different
            // model type, so neither map is the inverse of the other. It repeats the address and
            // Contador rules, but unlike the first map it names no rule for Fuso_Horario. That
            // member is filled only if AutoMapper's name matching pairs it with a view-model
            // member.
            this.CreateMap<FilialWebViewModel, Filial>()
                .ForMember(filial => filial.Simples_Perc_Aprov, mapper => mapper.MapFrom(filialViewModel => filialViewModel.SimplesPercAprov))
                .ForMember(filial => filial.Tipo_IE, mapper => mapper.MapFrom(filialViewModel => filialViewModel.TipoIe))
                .ForMember(filial => filial.Inscricao_Estadual, mapper => mapper.MapFrom(filialViewModel => filialViewModel.InscricaoEstadual))
                .ForMember(filial => filial.Num, mapper => mapper.MapFrom(filialViewModel => filialViewModel.Numero))
                .ForMember(filial => filial.Comp, mapper => mapper.MapFrom(filialViewModel => filialViewModel.Complemento))
                .ForMember(filial => filial.Nome_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.NomeContador))
                .ForMember(filial => filial.CPF_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.CpfContador))
                .ForMember(filial => filial.CNPJ_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.CnpjContador))
                .ForMember(filial => filial.CRC_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.CrcContador))
                .ForMember(filial => filial.CEP_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.CepContador))
                .ForMember(filial => filial.Endereco_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.EnderecoContador))
                .ForMember(filial => filial.Numero_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.NumeroContador))
                .ForMember(filial => filial.Complemento_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.ComplementoContador))
                .ForMember(filial => filial.Bairro_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.BairroContador))
                .ForMember(filial => filial.Telefone_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.TelefoneContador))
                .ForMember(filial => filial.Email_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.EmailContador))
                .ForMember(filial => filial.Cidade_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.CidadeContador))
                .ForMember(filial => filial.UF_Contador, mapper => mapper.MapFrom(filialViewModel => filialViewModel.UfContador));
        }
    }
}
