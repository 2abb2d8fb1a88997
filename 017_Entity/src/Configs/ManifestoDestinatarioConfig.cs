using System;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    public class ManifestoDestinatarioConfig
    {
        public const string TELA = "MANIFESTO_DESTINATARIO_CONFIG";

        /// <summary>
        /// Ultima consulta realizada na base da SEFAZ
        /// </summary>
        public DateTime UltimaConsulta { get; set; }

        /// <summary>
        /// Filial selecionada pelo usuário
        /// </summary>
        public int Filial { get; set; }

        /// <summary>
        /// Gerar entrada efetiva? False = Gera entrada confirmado, True = Gera entrada registrado
        /// </summary>
        public bool GerarEntradaEfetiva { get; set; }

        public ManifestoDestinatarioConfig()
        {
            // Zero means no branch has been selected, so isFilialAtual is false until one is
            // chosen.
            Filial = 0;
            UltimaConsulta = Tool.getDefaultDateTime();
            GerarEntradaEfetiva = false;
        }
        
        /// <summary>
        /// Compares against the logged-in branch, so a login must be active.
        /// </summary>
        public bool isFilialAtual() => Filial.Equals(Login.get.Filial.Codigo);
    }
}
