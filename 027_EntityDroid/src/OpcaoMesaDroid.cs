/*
 * Describes one entry of the OPCOES_MESA options menu. The enum-taking constructor turns a member
 * into a Codigo and Descricao pair. The parameterless constructor yields zero and an empty string,
 * and zero matches no member. The class is marked Serializable, so instances can pass through the
 * runtime's serialization.
 */
using EntityDroid.Util;
using System;
using System.ComponentModel;

namespace EntityDroid
{
    [Serializable]
    public class OpcaoMesaDroid
    {
        /// <summary>
        /// Codigo stores these numbers, so renumbering a member changes the code that is stored and
        /// compared. The values run from 1 to 15 with no gaps.
        /// </summary>
        public enum OPCOES_MESA
        {
            [Description("- Receber")]
            ReceberFinanceiro = 1,

            [Description("- Colocar em conferência")]
            MesaConferencia = 2,

            [Description("- Cancelar conferência")]
            CancelarConferencia = 3,

            [Description("- Associar à mesa")]
            AssociarMesa = 4,

            [Description("- Desassociar comanda")]
            DesassociarComanda = 5,

            [Description("- Verificar totais")]
            VerificarTotais = 6,

            [Description("- Enviar mensagem")]
            EnviarMensagem = 7,

            [Description("- Informar cliente")]
            InformarCliente = 8,

            [Description("- Informar número de pessoas")]
            InformarNumeroPessoasNaMesa = 9,

            [Description("- Imprimir conferência")]
            ImprimirConferencia = 10,

            [Description("- Confirmar chamada")]
            ConfirmaChamadaGarcom = 11,

            [Description("- Juntar mesa")]
            JuntarMesa = 12,

            [Description("- Desefetivar")]
            DesefetivaMovimento = 13,

            [Description("- Enviar NFC-e")]
            EnviarNfce = 14,

            [Description("- Apelido comanda")]
            ApelidoComanda = 15
        }
        
        public int Codigo { get; set; }

        public string Descricao { get; set; }

        public OpcaoMesaDroid()
        {
            Codigo = 0;
            Descricao = string.Empty;
        }

        public OpcaoMesaDroid(OPCOES_MESA opcaoMesa)
        {
            // The cast gives the declared number, so JuntarMesa becomes Codigo 12 with Descricao
            // "- Juntar mesa".
            Codigo = (int)opcaoMesa;
            Descricao = opcaoMesa.toStringDescription();
        }
    }
}
