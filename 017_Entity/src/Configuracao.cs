/*
 * Holds one setting value for a branch and screen under a config name. The parameterless
 * constructor fills blank defaults, and the three-argument constructor reuses them before taking
 * the branch from the current login.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Configuracao
    {

        public int Filial { get; set; }

        public string Tela { get; set; }

        public string Config { get; set; }

        public string Valor { get; set; }

        public DateTime Data_Alteracao { get; set; }

        /// <summary>
        /// Deprecado campo que identificava se o regsitro está ativo, ativar/desativar ou apagado
        /// </summary>
        public int Status { get; set; }

        public bool SaveWeb { get; set; }

        #region CONSTRUTORES
        public Configuracao() : base()
        {
            Filial = 0;
            Tela = String.Empty;
            Config = String.Empty;
            Valor = String.Empty;
            Data_Alteracao = Tool.getDefaultDateTime();
            Status = Util.Enumerators.Registro.Status.Active.toInt();

            SaveWeb = false;
        }

        /// <summary>
        /// Does not chain to this(), so Tela, Valor and Data_Alteracao keep the type defaults and
        /// Status is 0. It also registers itself in the shared dictionary, where Add throws for a
        /// config name already present.
        /// </summary>
        public Configuracao(String config)
        {
            Filial = Login.get.Filial.Codigo;
            Config = config;
            values.Add(config, this);
        }

        public Configuracao(String config, String valor, String tela) : this()
        {
            Filial = Login.get.Filial.Codigo;
            Tela = tela;
            Config = config;
            Valor = valor;
        }
        #endregion

        /// <summary>
        /// Static, so it is shared by every instance; only the one-argument constructor adds to it.
        /// </summary>
        protected static readonly IDictionary<String, Configuracao> values = new Dictionary<String, Configuracao>();

    }
}
