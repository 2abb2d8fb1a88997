using Util.Collections;
using Util.Extensions;
using System.Windows;


namespace Entity.Tef.SoftwareExpress
{
    /// <summary>
    /// Shared static state for a single operator prompt at a time; concurrent prompts would
    /// overwrite each other.
    /// </summary>
    public static class TefInput
    {
        public static Enumerators.TefEnumerators.SoftwareExpressEnumerators.SiTefInputTipoEnumerator TipoInput;

        public static string Titulo = string.Empty;

        public static string Opcoes = string.Empty;

        public static string Retorno = string.Empty;

        public static string OpcaoSelecionada = string.Empty;

        public static bool IsSimNao = false;

        public static bool Voltar = false;

        public static bool IsOnlyOk = false;

        /// <summary>
        /// Responsável por grarantir que as janelas abertas no midleware por motivo dos retornos sejam
        /// grenciadas pela classe.
        /// </summary>
        public static bool IsWindowOpened = false;

        /// <summary>
        /// Verifica se é para criar um input com as caracteristicas de senha
        /// </summary>
        public static bool IsConfidencial = false;

        public static IntRangeVr TamanhoInputRange;

        public static string RegexValidacao = string.Empty;

        /// <summary>
        /// Destinado a controlar quando alguém clicar no botão "cancelar" (x) do formulário, nesse caso fechamos os window pois quem vai controlar será o main.
        /// </summary>
        public static bool IsClosedByUser = true;

        public static void setDefaultValues()
        {

            // Resets the prompt fields before each new prompt; IsWindowOpened is deliberately left
            // as is, so window tracking survives the reset.
            Titulo = OpcaoSelecionada = Retorno = Opcoes = RegexValidacao = string.Empty;
            IsOnlyOk = IsSimNao = IsConfidencial = Voltar = false;
            // Starts true so that closing the window counts as a user cancel unless the flow
            // clears it.
            IsClosedByUser = true;

            TamanhoInputRange = new IntRangeVr();
            TipoInput = Enumerators.TefEnumerators.SoftwareExpressEnumerators.SiTefInputTipoEnumerator.None;
        }

        public static bool isAguardarInputUsuario()
        {
            // Waits only while a window is open, a TEF run is in progress and the operator has not
            // asked to go back.
            return IsWindowOpened && Login.get.Executando_TEF && !Voltar;
        }
    }
}
