using System.Collections;
using DevExpress.XtraReports.UI;
using Entity;

namespace MibeVio.Comercial
{
    /// <summary>
    /// The plain printout of a movement's fiscal document (MDF-e, CC-e, NFS-e): a title, the
    /// document's identification lines, then one line per item of the list it carries.
    /// </summary>
    public class DocumentoFiscalReport : XtraReport
    {
        private readonly ReportHeaderBand cabecalho = new ReportHeaderBand();
        private readonly DetailBand detalhe = new DetailBand();

        protected DocumentoFiscalReport(string titulo, Movimento movimento)
        {
            DisplayName = titulo;
            Bands.Add(cabecalho);
            Bands.Add(detalhe);
            addLinha(titulo, string.Empty);
            addLinha("Emitente", movimento.Filial.Nome + " - " + movimento.Filial.CNPJ);
            addLinha("Número / Série", movimento.Dados_NFe.Numero_Nota + " / " + movimento.Dados_NFe.Serie);
            addLinha("Emissão", movimento.Dados_NFe.Data_Emissao.ToString("dd/MM/yyyy HH:mm"));
            addLinha("Chave de acesso", movimento.Dados_NFe.Chave_Acesso);
            addLinha("Protocolo", movimento.Dados_NFe.Protocolo_Autorizacao);
        }

        protected void addLinha(string rotulo, string valor) =>
            cabecalho.Controls.Add(new XRLabel { Text = string.IsNullOrEmpty(valor) ? rotulo : rotulo + ": " + valor });

        /// <summary>One line per item, each showing the given property of the item.</summary>
        protected void setItens(IList itens, params string[] campos)
        {
            foreach (string campo in campos)
            {
                XRLabel label = new XRLabel();
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + campo + "]"));
                detalhe.Controls.Add(label);
            }
            DataSource = itens;
        }
    }

    /// <summary>DAMDFE: the MDF-e with its vehicle and the notes it carries.</summary>
    public class MdfeReport : DocumentoFiscalReport
    {
        public MdfeReport(Movimento movimento) : base("DAMDFE - Documento Auxiliar do Manifesto de Documentos Fiscais", movimento)
        {
            addLinha("Veículo", movimento.Veiculo?.Placa ?? string.Empty);
            addLinha("Peso total da carga", movimento.PesoTotalCargaMDFe.ToString("n3"));
            setItens(movimento.MDFeOnlyAtivosNotas, "ChaveNFe");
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
        public NFSeReport(Movimento movimento) : base("NFS-e - Nota Fiscal de Serviços Eletrônica", movimento)
        {
            addLinha("Tomador", movimento.Cli_For.Nome);
            addLinha("Total", movimento.Total_Final.ToString("n2"));
            setItens(movimento.ProdutosOnlyEntradaSaida, "Produto.Nome", "Qtde", "Valor_Total");
        }
    }
}
