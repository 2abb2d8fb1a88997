/*
 * Describes a published post (manual, news, page or video) with its text, category and version,
 * and turns it into display values. StatusRelease compares the post's Versao with the running
 * release string and returns 0 or 1. getTitulo, getTituloAvisoVersao and getImageAvisoVersao each
 * choose their output from that result, so changing the comparison changes all three. getConteudo
 * picks between Resumo and Conteudo and turns HTML line breaks into the environment's newline.
 */
using System;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Post
    {
        #region ENUMERADORES

        public static String LAST_SYNC__STR = "LAST_SYNC_POST";

        public enum CATEGORIA
        {
            ESTOQUE = 1,
            COMERCIAL = 2,
            FINANCEIRO = 3,
            CRM = 4,
            CONFIGURACOES = 5,
            OUTROS = 6,
            RELEASE = 7,
            NOTICIA = 8,
            SubRelease = 10,
        }

        public enum TIPO
        {
            MANUAL = 1,
            NEWS = 2,
            PAGINA = 3,
            VIDEO = 4,
        }

        #endregion

        public int Codigo { get; set; }
        public Guid Ide { get; set; }
        public String Titulo { get; set; }
        public String Conteudo { get; set; }
        public Int32 Tipo { get; set; }
        public Int32 Categoria { get; set; }
        public DateTime Data { get; set; }
        public int Criado_Por__UserId { get; set; }
        public String Resumo { get; set; }
        public String Versao { get; set; }
        public string LinkAlternativo { get; set; }
        public bool News { get; set; }

        /// <summary>
        /// Strings start empty so getConteudo and StatusRelease can call string methods on them. An
        /// empty Versao splits into one part, so StatusRelease returns 1 for a new post.
        /// </summary>
        public Post()
        {
            this.Codigo = 0;
            this.Ide = Guid.Empty;
            this.Titulo = String.Empty;
            this.Conteudo = String.Empty;
            this.Tipo = 0;
            this.Categoria = 0;
            this.Data = new DateTime(1900, 1, 1);
            this.Resumo = String.Empty;
            this.Versao = String.Empty;
            this.Criado_Por__UserId = 0;
            this.LinkAlternativo = String.Empty;
            this.News = false;
        }

        #region PROPRIEDADES
        public String getLink
        {
            get
            {
                // Appends Ide to a fixed base address.
                return String.Concat("https://portal.example/publico/post/", this.Ide);
            }
        }

        public String getTitulo(string releaseAtual, string tituloAtual)
        {
            // Version needs at least major and minor parts in releaseAtual and throws otherwise;
            // ToString(2) keeps just those two parts.
            Version app_newVersion = new Version(releaseAtual);

            // Takes tituloAtual from its first '-' onward, dash included. For example, release
            // 5.34.1 with title "Notas - Ajustes" and status 0 gives "Versão 5.34 - Ajustes".
            String versaoTitle = tituloAtual.IndexOf('-').isGreaterThanEqualToZero() ? tituloAtual.Substring(tituloAtual.IndexOf('-')) : String.Empty;
            return String.Concat("Versão ", StatusRelease(releaseAtual) == 0 ? app_newVersion.ToString(2) : this.Versao, " ", versaoTitle);
        }

        public String getTituloAvisoVersao(string releaseAtual)
        {
            int versaoStatus = StatusRelease(releaseAtual);

            if (versaoStatus == 0)
                return this.getTituloAvisoVersaoAtualizado();
            else
                return this.getTituloAvisoVersaoDesatualizado();
        }

        private String getTituloAvisoVersaoAtualizado()
        {
            return "Parabéns, seu MibeVio está atualizado.";
        }

        private String getTituloAvisoVersaoDesatualizado()
        {
            return "Atenção, seu MibeVio está desatualizado.";
        }

        public String getImageAvisoVersao(string releaseAtual)
        {
            int versaoStatus = StatusRelease(releaseAtual);

            if (versaoStatus == 0)
                return @"Office2013/Miscellaneous/Comment_16x16.png";
            else
                return @"Office2013/Programming/BugReport_16x16.png";
        }

        /// <summary>
        /// Returns 1 when Versao is ahead of releaseAtual, or when either string has fewer than two
        /// dot-separated parts, and 0 otherwise. Majors are compared first. Minors are compared
        /// only when both are below 33 or both are at or above it; a pair split across 33 returns
        /// 0. For example, Versao 5.35 against 5.34 gives 1, but against 5.20 gives 0.
        /// </summary>
        public Int32 StatusRelease(string releaseAtual)
        {
            String[] appVersionSplit = this.Versao.Split('.');
            String[] actualVersionSplit = releaseAtual.Split('.');

            if (appVersionSplit.Length >= 2 && actualVersionSplit.Length >= 2)
            {
                //VERSAO MAJOR DIFERENTE
                if (appVersionSplit[0].toInt() > actualVersionSplit[0].toInt())
                    return 1;
                else if (appVersionSplit[0].toInt() < actualVersionSplit[0].toInt())
                    return 0;
                //VERSAO MINOR SEGUE AO PADRÃO
                else if ((appVersionSplit[1].toInt() < 33 && actualVersionSplit[1].toInt() < 33) || (appVersionSplit[1].toInt() >= 33 && actualVersionSplit[1].toInt() >= 33))
                {
                    if (appVersionSplit[1].toInt() > actualVersionSplit[1].toInt())
                        return 1;
                    else
                        return 0;
                }

                return 0;
            }

            return 1;
        }

        #endregion


        public String getConteudo
        {
            get
            {
                string ss = Environment.NewLine;

                // Resumo is used unless it is empty or starts with '.'. A Conteudo starting with
                // '.' yields an empty string. Each of the three <br> spellings is replaced in
                // turn.
                if (!this.Resumo.StartsWith(".") && !this.Resumo.isEmpty())
                    return this.Resumo.Replace("<br>", ss).Replace("<br/>", ss).Replace("<br />", ss);
                else
                {
                    return this.Conteudo.StartsWith(".") ? String.Empty : this.Conteudo.Replace("<br>", ss).Replace("<br/>", ss).Replace("<br />", ss);
                }
            }
        }
    }
}
