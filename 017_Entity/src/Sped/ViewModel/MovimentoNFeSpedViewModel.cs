/*
 * Holds the electronic fiscal document tied to a movement and classifies it by model and emission
 * type. NFe_Situacao derives the document's situation from its model, flags and status code.
 * getNFeSituacaoForSintegra translates that situation into Sintegra's vocabulary, so the two must
 * change together. The constructor sets dates to Tool.getDefaultDateTime, strings to empty and the
 * model to 0, which matches no model, so a new instance has no situation.
 */
using Entity;
using Newtonsoft.Json;
using System;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class MovimentoNFeSpedViewModel
    {
        public Guid Ide { get; set; }

        public string ChaveAcesso { get; set; }

        public Guid Movimento__Ide { get; set; }

        public int TipoDocumento { get; set; }

        public int TipoEmissao { get; set; }

        public int Serie { get; set; }

        public int TipoAmbiente { get; set; }

        public DateTime DataEmissao { get; set; }

        public int Modelo { get; set; }

        public int Finalidade { get; set; }

        public int NumeroNota { get; set; }

        public DateTime DataAutorizacao { get; set; }

        public string NfseId { get; set; }

        public string ProtocoloAutorizacao { get; set; }

        public bool Cancelado { get; set; }

        public int CodigoStatus { get; set; }

        public bool Inutilizada { get; set; }

        public bool Encerrado { get; set; }

        public int NumeroSerieSatEmissao { get; set; }

        public DateTime Data_Saida { get; set; }

        public string Descricao_Status { get; set; }

        public bool TotalizaSPED { get; set; }

        public MovimentoNFeSpedViewModel()
        {
            Ide = Guid.Empty;
            ChaveAcesso = string.Empty;
            Movimento__Ide = Guid.Empty;
            TipoDocumento = 1;
            TipoEmissao = Movimento_NFe.TIPO_EMISSAO.Normal.toInt();
            Serie = 0;
            TipoAmbiente = Enumerators.MovimentoEnumerators.TipoAmbienteDfe.None.toInt();
            DataEmissao = Tool.getDefaultDateTime();
            Modelo = 0;
            Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
            NumeroNota = 0;
            DataAutorizacao = Tool.getDefaultDateTime();
            NfseId = string.Empty;
            ProtocoloAutorizacao = string.Empty;
            Cancelado = false;
            CodigoStatus = 0;
            Inutilizada = false;
            Encerrado = false;
            NumeroSerieSatEmissao = 0;
            Data_Saida = Tool.getDefaultDateTime();
            Descricao_Status = string.Empty;
            TotalizaSPED = false;
        }

        public bool isNfce() => Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt());
        public bool isNfe() => Modelo.Equals(Movimento_NFe.MODELO.NFe.toInt());

        public bool isSVCAnOuSVCRs => isTipoEmissaoSVCAN || isTipoEmissaoSVCRS;
        public bool isTipoEmissaoSVCAN => Movimento_NFe.TIPO_EMISSAO.ContingenciaSVCAN.toInt().Equals(TipoEmissao);
        public bool isTipoEmissaoSVCRS => Movimento_NFe.TIPO_EMISSAO.ContingenciaSVCRS.toInt().Equals(TipoEmissao);
        public bool isTipoEmissaoFSDA => Movimento_NFe.TIPO_EMISSAO.ContingenciaFSDA.toInt().Equals(TipoEmissao);
        public bool isTipoContingenciaOffline => Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt().Equals(TipoEmissao);
        /// <summary>
        /// Builds the complementary-information text for contingency issuance, embedding the given
        /// time and the fixed justification constant.
        /// </summary>
        public static string getMotivoContingenciaInformacaoesComplementares(DateTime dateTime) => $"Data e Hora de Entrada em Contingência: {dateTime.toStringDateTimeOrEmpty()} - Justificativa de Entrada em Contingência: {getMotivoContingencia} -";

        public const string getMotivoContingencia = "Problemas tecnicos no contribuinte";

        /// <summary>
        /// There are three branches by model. An NFSe with an NfseId is cancelled, authorized on
        /// status 100, or pending otherwise. An NFSe without an NfseId falls into the second
        /// branch, which covers every non-CFe model. A CFe is cancelled, authorized on status 6000,
        /// or otherwise empty.
        /// </summary>
        public string NFe_Situacao
        {
            get
            {
                if (Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()) && !NfseId.isEmpty())
                {
                    if (Cancelado)
                        return Movimento_NFe.SITUACAO.CANCELADA.toStringDescription();

                    if (CodigoStatus.Equals(100))
                        return Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription();

                    return Movimento_NFe.SITUACAO.PENDENTE.toStringDescription();
                }

                // Precedence matters here. A cancelled, voided or closed flag overrides any status
                // code, and an authorized status overrides a contingency emission type.
                if (!Modelo.Equals(Movimento_NFe.MODELO.CFe.toInt()))
                {
                    if (Cancelado)
                        return Movimento_NFe.SITUACAO.CANCELADA.toStringDescription();

                    if (Inutilizada)
                        return Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription();

                    if (Encerrado)
                        return Movimento_NFe.SITUACAO.ENCERRADA.toStringDescription();

                    if (CodigoStatus == 100 || CodigoStatus == 150)
                        return Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription();

                    if (TipoEmissao == 9)
                        return Movimento_NFe.SITUACAO.CONTINGENCIA.toStringDescription();

                    // Denied requires both a status in listStatusDenegada and a description
                    // containing "Denegado". A listed status alone falls through to pending.
                    if (Movimento_NFe.listStatusDenegada.Contains(CodigoStatus) && Descricao_Status.Contains("Denegado"))
                        return Movimento_NFe.SITUACAO.Denegada.toStringDescription();

                    // Any remaining numbered document is pending. With NumeroNota 0 the result is
                    // an empty string.
                    if (CodigoStatus != 100 && CodigoStatus != 150 && NumeroNota > 0)
                        return Movimento_NFe.SITUACAO.PENDENTE.toStringDescription();

                    return string.Empty;
                }

                if (Cancelado)
                    return Movimento_NFe.SITUACAO.CANCELADA.toStringDescription();

                if (CodigoStatus.Equals(6000))
                    return Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription();

                return string.Empty;
            }
            private set
            {

            }
        }

        /// <summary>
        /// Only the cancelled, authorized, voided and denied situations have Sintegra equivalents.
        /// Closed, contingency, pending and empty all return an empty string. For example, a CFe
        /// with status 6000 is authorized and so maps to NORMAL.
        /// </summary>
        public string getNFeSituacaoForSintegra
        {
            get
            {
                if (NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.CANCELADA.toStringDescription();

                if (NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.NORMAL.toStringDescription();

                if (NFe_Situacao.Equals(Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.INUTILIZADA.toStringDescription();

                if (NFe_Situacao.Equals(Movimento_NFe.SITUACAO.Denegada.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.DENEGADA.toStringDescription();

                return string.Empty;
            }
        }
    }
}
