using System;
using ApiWs;
using ApiWs.Responses;
using Xunit;

namespace Tests.ApiWs
{
    public class ModelBaseTests
    {
        [Fact]
        public void response_json_is_camel_case_and_reads_back()
        {
            var token = Guid.NewGuid();
            string json = new MesaResponseWS(token, "Mesa não encontrada").ToJson();

            Assert.Equal("{\"mesas\":[],\"mesa\":null,\"token\":\"" + token + "\",\"error\":\"Mesa não encontrada\"}", json);
            var back = ModelBase.FromJson<BaseResponseWS>(json);
            Assert.Equal(token, back.Token);
            Assert.Equal("Mesa não encontrada", back.Error);
        }
    }
}
