/*
 * Holds one activated workstation record: machine name and MAC, login and deactivation dates,
 * fiscal document series and numbers, and a sync mode mask in Modo_Cydaro. The isXxx methods test
 * single bits of that mask, while getDescricaoModoCydaro reads it as one plain value. Other
 * members format dates, name the Tipo code through Keys and count remaining activations.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json;
using Util;
using Util.Extensions;
using BridgeEnumerators = Entity.Enumerators.BridgeEnumerators;

namespace Entity
{
    [Serializable]
    public class Usuarios_Ativos_Log
    {
        public Guid Ide { get; set; }
        public string Micro { get; set; }
        public string MAC { get; set; }
        public DateTime Data_Login { get; set; }
        public DateTime Inativado { get; set; }
        public int Tipo { get; set; }
        public string Status { get; set; }
        public int Filial__Codigo { get; set; }
        public int Ativacao { get; set; }
        public int NFe_Numero { get; set; }
        public int NFe_Serie { get; set; }
        public int NFCe_Numero { get; set; }
        public int NFCe_Serie { get; set; }
        public int CFeNumero { get; set; }
        public int CFeSerie { get; set; }
        public int Modo_Cydaro { get; set; }
        public int Id { get; set; }
        public Guid Token { get; set; }
        public string NomePersonalizado { get; set; }

        public int NfseSerie { get; set; }
        public int NfseNumero { get; set; }
        public int NfseDps { get; set; }

        public Usuarios_Ativos_Log()
        {
            this.Ide = Guid.Empty;
            this.Micro = string.Empty;
            this.MAC = string.Empty;
            // Both dates start at 1 January 1900, which the wrapper's dataInativado treats as no
            // date.
            this.Data_Login = new DateTime(1900, 1, 1);
            this.Inativado = new DateTime(1900, 1, 1);
            this.Tipo = 9;
            this.Status = string.Empty;
            this.Filial__Codigo = 0;
            this.Ativacao = 0;
            this.NFe_Numero = 0;
            this.NFe_Serie = 0;
            this.NFCe_Numero = 0;
            this.NFCe_Serie = 0;
            this.CFeNumero = 0;
            this.CFeSerie = 0;
            this.Modo_Cydaro = 0;
            this.Token = Guid.Empty;
            NomePersonalizado = string.Empty;

            this.NfseNumero = this.NfseSerie = this.NfseDps = 0;
        }


        #region ModoSync
        /// <summary>
        /// Modo_Cydaro is a bit set, so several modes can be active; either the Pdv or the
        /// MultiLoja bit counts as bridge.
        /// </summary>
        public bool isBridge() => this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.Pdv.toInt()) || this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.MultiLoja.toInt());
        /// <summary>
        /// Each check tests one ModoSync bit, so several can be true for the same record;
        /// isMultiLoja overlaps with isBridge.
        /// </summary>
        public bool isMultiNf() => this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.MultiNf.toInt());
        public bool isIfood() => this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.Ifood.toInt());
        public bool isMultiLoja() => this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.MultiLoja.toInt());
        public bool isMercos() => this.Modo_Cydaro.containsBitwise(BridgeEnumerators.ModoSync.Mercos.toInt());
        #endregion /ModoSync

        #region DataTime

        public string getInativado => this.Inativado.toStringDateOrEmpty();
        #endregion /DataTime

        public int TotalAtivacoes { get; set; }

        /// <summary>
        /// Counts down from 3 and goes negative past it: TotalAtivacoes 5 gives -2.
        /// </summary>
        public int AtivacoesRestante => 3 - this.TotalAtivacoes;

        /// <summary>
        /// Casts Tipo to short before the lookup, so values outside the short range do not reach
        /// Keys unchanged.
        /// </summary>
        public string Tipo__nome
        {
            get
            {
                return Keys.getTipo__Nome((short)Tipo);
            }
        }


        /// <summary>
        /// Unlike the isXxx methods, this reads Modo_Cydaro as a plain value, so any combined
        /// bit set falls to "OFF".
        /// </summary>
        public string getDescricaoModoCydaro => Modo_Cydaro == 0
                    ? "PDV"
                    : Modo_Cydaro == 1
                        ? "Filial"
                        : Modo_Cydaro == 2 ? "VE" : "OFF";


        /// <summary>
        /// Gives the full date and time text of the current culture, unlike getInativado, and empty
        /// when isDefaultDate holds.
        /// </summary>
        public string getDataInativado {
            get {
                if (Inativado.isDefaultDate()) return string.Empty;
                else return Inativado.ToString();
            }
        }

        /// <summary>
        /// DESATIVADO is an alias of INATIVO with the same value and description, so the two
        /// compare equal.
        /// </summary>
        public enum STATUS
        {
            [Description("A")]
            ATIVO = 65,
            [Description("P")]
            PENDENTE = 80,
            [Description("I")]
            INATIVO = 73,
            [System.ComponentModel.Description("I")] DESATIVADO = INATIVO
        }

    }
}
