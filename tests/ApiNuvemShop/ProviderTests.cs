/*
 * Each test sets the NuvemShop connection singleton to a local HTTP server, then posts or deletes
 * a category through CategoryProvider. It checks the path, which is UrlBase followed by the user
 * id and "categories". It checks that the token is sent unchanged in an "Authentication" header.
 * For a post it checks that the reply's id and localized name are read back, and for a delete that
 * a 404 reply is thrown with its status.
 */
using ApiNuvemShop;
using ApiNuvemShop.Exceptions;
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using Newtonsoft.Json.Linq;
using Tests.Helpers;
using Xunit;

namespace Tests.ApiNuvemShop
{
    public class ProviderTests
    {
        static void connect(LocalHttpServer server)
        {
            // The "/v1" suffix becomes part of every request path, as the path asserts show.
            ConnectionNuvemShopCore.singleton.UrlBase = server.Url + "/v1";
            ConnectionNuvemShopCore.singleton.UserId = "5501";
            ConnectionNuvemShopCore.singleton.AccessToken = "bearer abc";
        }

        [Fact]
        public void a_new_category_is_posted_to_the_store_and_its_id_read_back()
        {
            using (var server = new LocalHttpServer((201, "{\"id\":881,\"name\":{\"pt\":\"Bebidas\"},\"parent\":12,\"subcategories\":[]}")))
            {
                connect(server);

                var response = new CategoryProvider().postCategory(new CategoryRequest { name = "Bebidas", handle = "Bebidas", parent = 12 });

                var sent = server.Single();
                Assert.Equal("POST", sent.Method);
                // The path is "/v1" from UrlBase, then UserId 5501, then "categories".
                Assert.Equal("/v1/5501/categories", sent.PathAndQuery);
                // The header is named "Authentication", not "Authorization", and it carries the
                // configured value exactly, including its "bearer " prefix.
                Assert.Equal("bearer abc", sent.Headers["Authentication"]);
                var body = JObject.Parse(sent.Body);
                Assert.Equal("Bebidas", (string)body["name"]);
                Assert.Equal(12, (long)body["parent"]);
                Assert.Equal(881, response.Id);
                // The reply's name is an object keyed by language, and Pt reads its "pt" entry.
                Assert.Equal("Bebidas", response.name.Pt);
            }
        }

        [Fact]
        public void a_category_the_store_no_longer_has_is_a_404_the_cleanup_accepts()
        {
            using (var server = new LocalHttpServer((404, "{\"code\":404,\"message\":\"Not Found\"}")))
            {
                connect(server);

                var e = Assert.Throws<ApiRequestException>(() => new CategoryProvider().deleteCategory(new CategoryRequest { Id = 881 }));

                Assert.Equal("DELETE", server.Single().Method);
                // The category's Id 881 is appended to the collection path to address the one
                // category.
                Assert.Equal("/v1/5501/categories/881", server.Single().PathAndQuery);
                Assert.Equal(404, e.HTTPStatusCode);
            }
        }
    }
}
