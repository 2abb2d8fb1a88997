using Entity.Enumerators.CatracaEnumerators;
using Entity.Enumerators.CatracaEnumerators.TopData;
using Newtonsoft.Json;
using System;
using System.Text;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Catraca
{
    /// <summary>
    /// A turnstile of the TopData make as the turnstile settings keep it (a JSON list in the
    /// configuration), and, not kept, where its state machine stands while it is polled.
    /// </summary>
    [Serializable]
    public class CatracaTopData
    {
        public int Numero { get; set; }
        public int Status { get; set; }
        public int Marca { get; set; }
        /// <summary>
        /// TipoConexaoCatracaEnumerator; port and connection are the same for every turnstile.
        /// </summary>
        public int TipoConexao { get; set; }
        public int Porta { get; set; }
        /// <summary>
        /// TipoAcionamentoEnumerator: which directions the card releases.
        /// </summary>
        public int Acionamento { get; set; }
        /// <summary>
        /// TipoLeitorEnumerator.
        /// </summary>
        public int TipoLeitor { get; set; }
        /// <summary>
        /// PadraoCartaoTopDataEnumerator.
        /// </summary>
        public int PadraoCartao { get; set; }
        public int QtdDigitos { get; set; }
        /// <summary>
        /// Installed the other way round: entry and exit swap sides.
        /// </summary>
        public bool IsInvertida { get; set; }
        public bool Teclado { get; set; }
        public bool DoisLeitores { get; set; }
        /// <summary>
        /// The model with the red LED, lit while access is denied.
        /// </summary>
        public bool InnerNetAcesso { get; set; }

        #region State while polled
        [JsonIgnore] public EstadoCatracaTopDataEnumerator EstadoAtual { get; set; }
        /// <summary>
        /// The state a ping was asked from, which it goes back to once the ping answers.
        /// </summary>
        [JsonIgnore] public EstadoCatracaTopDataEnumerator EstadoSolicitacaoPingOnLine { get; set; }
        [JsonIgnore] public LadoLiberacaoGiroCatracaTopDataEnumerator DirecaoLiberacao { get; set; }
        [JsonIgnore] public BilheteCatracaTopData BilheteOnline { get; set; }
        [JsonIgnore] public DateTime TempoInicialPingOnLine { get; set; }
        [JsonIgnore] public DateTime TempoInicialMensagem { get; set; }
        [JsonIgnore] public DateTime TempoColeta { get; set; }
        [JsonIgnore] public int Tentativas { get; set; }
        [JsonIgnore] public int TentativasUrna { get; set; }
        [JsonIgnore] public int TentativasColeta { get; set; }
        [JsonIgnore] public int CountPingFail { get; set; }
        #endregion

        public CatracaTopData()
        {
            Status = Registro.Status.Ativo.toInt();
            Marca = MarcaCatracaEnumerator.TopData.toInt();
            EstadoAtual = EstadoSolicitacaoPingOnLine = EstadoCatracaTopDataEnumerator.Conectar;
            DirecaoLiberacao = LadoLiberacaoGiroCatracaTopDataEnumerator.None;
            BilheteOnline = new BilheteCatracaTopData();
            TempoInicialPingOnLine = TempoInicialMensagem = TempoColeta = DateTime.Now;
        }

        public bool isEntrada() => Acionamento.Equals(TipoAcionamentoEnumerator.CatracaEntrada.toInt());
        public bool isSaida() => Acionamento.Equals(TipoAcionamentoEnumerator.CatracaSaida.toInt());
        public bool isEntradaLiberada() => Acionamento.Equals(TipoAcionamentoEnumerator.CatracaEntradaLiberada.toInt());
        public bool isSaidaLiberada() => Acionamento.Equals(TipoAcionamentoEnumerator.CatracaSaidaLiberada.toInt());

        /// <summary>
        /// The keyboard flag as the driver takes it (1 on, 0 off).
        /// </summary>
        public byte permiteTeclado() => (byte)(Teclado ? 1 : 0);

        /// <summary>
        /// The side combo's value: 0 normal, 1 inverted.
        /// </summary>
        public int getLadoInstalado => IsInvertida ? 1 : 0;

        /// <summary>
        /// When no event came for 3 seconds the link is pinged, and the ping returns to the state
        /// that asked for it; at the urn each such lapse counts as one try.
        /// </summary>
        public void verificaTempoSemResposta(bool isUrna)
        {
            if ((DateTime.Now - TempoInicialPingOnLine).TotalSeconds < 3)
                return;
            TempoInicialPingOnLine = DateTime.Now;
            CountPingFail++;
            if (isUrna)
                TentativasUrna++;
            EstadoSolicitacaoPingOnLine = EstadoAtual;
            EstadoAtual = EstadoCatracaTopDataEnumerator.PingOnline;
        }

        public string newLineError(string erro) => $"{DateTime.Now:dd/MM/yyyy HH:mm:ss} - Catraca {Numero}: {erro}";

        public string newLineExpection(Exception ex) => newLineError(ex.Message);

        public string getStrNumeroAndStatus() => $"Catraca {Numero}: {EstadoAtual}{Environment.NewLine}";

        /// <summary>
        /// A line for the history when a card was just read (it is being validated), empty
        /// otherwise.
        /// </summary>
        public string getRegistroAcesso() => EstadoAtual.Equals(EstadoCatracaTopDataEnumerator.ValidarAcesso)
            ? $"{DateTime.Now:dd/MM/yyyy HH:mm:ss} - Catraca {Numero}: cartão {BilheteOnline.Cartao}{Environment.NewLine}"
            : string.Empty;
    }

    /// <summary>
    /// The last event a turnstile reported online: where it came from, its complement, the card
    /// read and the device's date and time.
    /// </summary>
    public class BilheteCatracaTopData
    {
        public byte Origem { get; set; }
        public byte Complemento { get; set; }
        public StringBuilder Cartao { get; set; } = new StringBuilder();
        public byte Dia { get; set; }
        public byte Mes { get; set; }
        public byte Ano { get; set; }
        public byte Hora { get; set; }
        public byte Minuto { get; set; }
        public byte Segundo { get; set; }
    }
}
