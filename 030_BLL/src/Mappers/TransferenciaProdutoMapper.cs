/*
 * Configures AutoMapper conversions for Transferencia_Produto: the entity is read into
 * TransferenciaProdutoWebInputModel, and TransferenciaProdutoWebViewModel is written back into the
 * entity. Five members are spelled with underscores on the entity, namely Qtde_Conferencia,
 * Valor_Unit, Valor_Total, Tabela_Preco__Ide and Data_Alteracao, and with joined words on the web
 * models, so each pair is given explicitly. Remaining members are matched by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class TransferenciaProdutoMapper : Profile
    {
        public TransferenciaProdutoMapper()
        {
            // Whatever the lambda parameter names say, ForMember's lambda selects the destination
            // and MapFrom reads the source: here the destination is the input model and the source
            // the entity, so Valor_Unit feeds ValorUnit and Tabela_Preco__Ide feeds
            // TabelaPreco__Ide.
            CreateMap<Transferencia_Produto, TransferenciaProdutoWebInputModel>()
                .ForMember(transferenciaProduto => transferenciaProduto.QtdeConferencia, 
                    mapper => mapper.MapFrom(transferenciaProdutoInputModel => transferenciaProdutoInputModel.Qtde_Conferencia))
                .ForMember(transferenciaProduto => transferenciaProduto.ValorUnit,
                    mapper => mapper.MapFrom(transferenciaProdutoInputModel => transferenciaProdutoInputModel.Valor_Unit))
                .ForMember(transferenciaProduto => transferenciaProduto.ValorTotal,
                    mapper => mapper.MapFrom(transferenciaProdutoInputModel => transferenciaProdutoInputModel.Valor_Total))
                .ForMember(transferenciaProduto => transferenciaProduto.TabelaPreco__Ide,
                    mapper => mapper.MapFrom(transferenciaProdutoInputModel => transferenciaProdutoInputModel.Tabela_Preco__Ide))
                .ForMember(transferenciaProduto => transferenciaProduto.DataAlteracao,
                    mapper => mapper.MapFrom(transferenciaProdutoInputModel => transferenciaProdutoInputModel.Data_Alteracao));
            
            // Reverse direction: the destination is now the entity and the source the view model,
            // so ValorTotal feeds Valor_Total and DataAlteracao feeds Data_Alteracao.
            CreateMap<TransferenciaProdutoWebViewModel, Transferencia_Produto>()
                .ForMember(transferenciaProdutoViewModel => transferenciaProdutoViewModel.Qtde_Conferencia,
                    mapper => mapper.MapFrom(transferenciaProduto => transferenciaProduto.QtdeConferencia))
                .ForMember(transferenciaProdutoViewModel => transferenciaProdutoViewModel.Valor_Unit,
                    mapper => mapper.MapFrom(transferenciaProduto => transferenciaProduto.ValorUnit))
                .ForMember(transferenciaProdutoViewModel => transferenciaProdutoViewModel.Valor_Total,
                    mapper => mapper.MapFrom(transferenciaProduto => transferenciaProduto.ValorTotal))
                .ForMember(transferenciaProdutoViewModel => transferenciaProdutoViewModel.Tabela_Preco__Ide,
                    mapper => mapper.MapFrom(transferenciaProduto => transferenciaProduto.TabelaPreco__Ide))
                .ForMember(transferenciaProdutoViewModel => transferenciaProdutoViewModel.Data_Alteracao,
                    mapper => mapper.MapFrom(transferenciaProduto => transferenciaProduto.DataAlteracao));
        }
    }
}
