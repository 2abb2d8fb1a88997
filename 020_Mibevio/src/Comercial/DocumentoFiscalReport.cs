using System.Collections;
using DevExpress.XtraReports.UI;
using Entity;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Comercial
{
    /// <summary>
    /// The plain printout of a movement's fiscal document (MDF-e, CC-e, NFS-e): a title, the
    /// document's identification lines, then one line per item of the list it carries.
    /// </summary>
    public class DocumentoFiscalReport : EstoqueListaRelatorioSource
    {
        protected DocumentoFiscalReport(string titulo, Movimento movimento, IList itens = null, params (string campo, string cabecalho)[] colunas)
            : base(titulo, itens, colunas)
        {
            addLinha("Emitente", movimento.Filial.Nome + " - " + movimento.Filial.CNPJ);
            addLinha("Número / Série", movimento.Dados_NFe.Numero_Nota + " / " + movimento.Dados_NFe.Serie);
            addLinha("Emissão", movimento.Dados_NFe.Data_Emissao.ToString("dd/MM/yyyy HH:mm"));
            addLinha("Chave de acesso", movimento.Dados_NFe.Chave_Acesso);
            addLinha("Protocolo", movimento.Dados_NFe.Protocolo_Autorizacao);
        }

        protected void addLinha(string rotulo, string valor) =>
            addCabecalho(new XRLabel { Text = string.IsNullOrEmpty(valor) ? rotulo : rotulo + ": " + valor });
    }

    /// <summary>DAMDFE: the MDF-e with its vehicle and the notes it carries.</summary>
    public class MdfeReport : DocumentoFiscalReport
    {
        public MdfeReport(Movimento movimento)
            : base("DAMDFE - Documento Auxiliar do Manifesto de Documentos Fiscais", movimento, movimento.MDFeOnlyAtivosNotas, ("ChaveNFe", "Chave da NF-e"))
        {
            addLinha("Veículo", movimento.Veiculo?.Placa ?? string.Empty);
            addLinha("Peso total da carga", movimento.PesoTotalCargaMDFe.ToString("n3"));
        }
    }

    /// <summary>The correction letter of the given sequence of an NF-e.</summary>
    public class CCe_Report : DocumentoFiscalReport
    {
        public CCe_Report(Movimento movimento, int sequenciaCartaCorrecao) : base("Carta de Correção Eletrônica", movimento)
        {
            foreach (MovimentoNFeCartaCorrecao carta in movimento.Dados_NFe.CartasCorrecao)
                if (carta.SequenciaCartaCorrecao == sequenciaCartaCorrecao)
                {
                    addLinha("Sequência", carta.SequenciaCartaCorrecao.ToString());
                    addLinha("Data", carta.Data.ToString("dd/MM/yyyy HH:mm"));
                    addLinha("Correção", carta.Texto);
                }
        }
    }

    /// <summary>The municipal NFS-e: the service note with its services.</summary>
    public class NFSeReport : DocumentoFiscalReport
    {
        public NFSeReport(Movimento movimento) : base("NFS-e - Nota Fiscal de Serviços Eletrônica", movimento, movimento.ProdutosOnlyEntradaSaida,
            ("Produto.Nome", "Serviço"), ("Qtde", "Qtde"), ("Valor_Total", "Total"))
        {
            addLinha("Tomador", movimento.Cli_For.Nome);
            addLinha("Total", movimento.Total_Final.ToString("n2"));
        }
    }
}
