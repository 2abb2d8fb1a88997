/*
 * Writes ArqID.txt beside Entity.dll in each form the program reads, makes Connection reload it
 * with changeToLocal, and checks the parsed connection string or login fields. Formas feeds one
 * theory with three forms: a JSON list in which the entry marked Selected is used, a single JSON
 * object, and the old form of plain lines. Because every test rewrites that shared file, the class
 * belongs to the ArqID.txt collection.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using Entity;
using Xunit;

namespace Tests.Entity
{
    /// <summary>
    /// The program's connection string comes from the ArqID.txt beside Entity.dll, in any of the
    /// three forms the file has had.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ConnectionTests
    {
        /// <summary>
        /// Encrypted once when the class loads, and the same cipher text goes into every form, so
        /// all three must decrypt to the same password.
        /// </summary>
        private static readonly string senhaCriptografada = Crypto.Criptografar("s3nh@");

        /// <summary>
        /// Password is "Crypto" in each form, yet the expected password is the decrypted
        /// PasswordEncrypted. The old form puts server, user, password, timeout and cipher on
        /// successive lines.
        /// </summary>
        public static IEnumerable<object[]> Formas => new[]
        {
            new object[] { new[] { "[{\"Nome\":\"Default\",\"DataSource\":\"outro\",\"User\":\"x\",\"Password\":\"y\",\"Timeout\":5},",
                                   "{\"Nome\":\"Loja\",\"DataSource\":\"srv\\\\sql\",\"User\":\"sa\",\"Password\":\"Crypto\",\"PasswordEncrypted\":\"" + senhaCriptografada + "\",\"Timeout\":15,\"Selected\":true}]" } },
            new object[] { new[] { "{\"DataSource\":\"srv\\\\sql\",\"User\":\"sa\",\"Password\":\"Crypto\",\"PasswordEncrypted\":\"" + senhaCriptografada + "\",\"Timeout\":15}" } },
            new object[] { new[] { "srv\\sql", "sa", "Crypto", "15", senhaCriptografada } },
        };

        [Theory]
        [MemberData(nameof(Formas))]
        public void getCon_reads_each_form_of_the_ArqID_file(string[] linhas)
        {
            var arquivo = Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt");
            File.WriteAllLines(arquivo, linhas);
            // Called after each write so that the next getCon reads the new file.
            Connection.Instance.changeToLocal();

            var con = new SqlConnectionStringBuilder(Connection.getCon());

            Assert.Equal("srv\\sql", con.DataSource);
            // No form holds a catalog, so MibeVio comes from getCon itself.
            Assert.Equal("MibeVio", con.InitialCatalog);
            Assert.Equal("sa", con.UserID);
            Assert.Equal("s3nh@", con.Password);
            Assert.Equal(15, con.ConnectTimeout);
        }

        /// <summary>
        /// The old form with the automatic login's lines is rewritten as JSON on the first read; the
        /// next read gives the same employee password (kept encrypted, as the login decrypts it).
        /// </summary>
        [Fact]
        public void the_old_form_with_an_automatic_login_reads_the_same_password_after_its_rewrite()
        {
            var arquivo = Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt");
            // Three lines follow the five connection lines, the last of them a password encrypted
            // twice.
            File.WriteAllLines(arquivo, new[] { "srv\\sql", "sa", "Crypto", "15", senhaCriptografada, "1", System.Guid.NewGuid().ToString(), Crypto.Criptografar(Crypto.Criptografar("1234")) });
            Connection.Instance.changeToLocal();

            var antes = ArqID.readArqID("ArqID.txt");
            var depois = ArqID.readArqID("ArqID.txt");

            // Decrypting once gives 1234, so the kept field holds one layer of encryption; the
            // second read, of the rewritten file, must give the same text.
            Assert.Equal("1234", Crypto.Descriptografar(antes.Funcionario__Password));
            Assert.Equal(antes.Funcionario__Password, depois.Funcionario__Password);
        }

        [Fact]
        public void Crypto_round_trips_a_password()
        {
            // Checks that the cipher differs from the plain text and that decryption restores it
            // exactly.
            var cifrada = Crypto.Criptografar("minha senha");

            Assert.NotEqual("minha senha", cifrada);
            Assert.Equal("minha senha", Crypto.Descriptografar(cifrada));
        }
    }
}
