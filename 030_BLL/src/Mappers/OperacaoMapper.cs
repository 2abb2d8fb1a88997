/*
 * Sets up one-way AutoMapper maps for Operacao. The entity maps out to the input model, and the
 * view model maps back in to the entity. Neither call is reversed, so each direction needs its own
 * CreateMap. Entity members with underscored names are paired explicitly with their PascalCase
 * model members, and AutoMapper matches all other members by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class OperacaoMapper : Profile
    {
        public OperacaoMapper()
        {
            // Seven underscored entity members are mapped explicitly on the way out, so the input
            // model gets a value for each of them.
            CreateMap<Operacao, OperacaoWebInputModel>()
                .ForMember(operacaoInputModel => operacaoInputModel.DataAlteracao, mapper => mapper.MapFrom(operacao => operacao.Data_Alteracao))
                .ForMember(operacaoInputModel => operacaoInputModel.EntradaSaida, mapper => mapper.MapFrom(operacao => operacao.Entrada_Saida))
                .ForMember(operacaoInputModel => operacaoInputModel.ImprimeAgrupado, mapper => mapper.MapFrom(operacao => operacao.Imprime_Agrupado))
                .ForMember(operacaoInputModel => operacaoInputModel.TipoBaixaEstoque, mapper => mapper.MapFrom(operacao => operacao.Tipo_Baixa_Estoque))
                .ForMember(operacaoInputModel => operacaoInputModel.PermiteBaixaParcialEstoque, mapper => mapper.MapFrom(operacao => operacao.Permite_Baixa_Parcial_Estoque))
                .ForMember(operacaoInputModel => operacaoInputModel.EmitirNfSemReceb, mapper => mapper.MapFrom(operacao => operacao.Emitir_NF_Sem_Receb))
                .ForMember(operacaoInputModel => operacaoInputModel.PermiteAberturaOs, mapper => mapper.MapFrom(operacao => operacao.Permite_Abertura_OS));
                

            // Only four of the seven are mapped explicitly on the way in. Imprime_Agrupado,
            // Tipo_Baixa_Estoque and Permite_Baixa_Parcial_Estoque have no rule here, so they are
            // filled only if AutoMapper's conventions pair them with a view model member.
            CreateMap<OperacaoWebViewModel, Operacao>()
                .ForMember(operacao => operacao.Data_Alteracao, mapper => mapper.MapFrom(operacaoViewModel => operacaoViewModel.DataAlteracao))
                .ForMember(operacao => operacao.Entrada_Saida, mapper => mapper.MapFrom(operacaoViewModel => operacaoViewModel.EntradaSaida))
                .ForMember(operacao => operacao.Emitir_NF_Sem_Receb, mapper => mapper.MapFrom(operacaoViewModel => operacaoViewModel.EmitirNfSemReceb))
                .ForMember(operacao => operacao.Permite_Abertura_OS, mapper => mapper.MapFrom(operacaoViewModel => operacaoViewModel.PermiteAberturaOs));
        }
    }
}
