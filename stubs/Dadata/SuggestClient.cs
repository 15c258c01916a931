// Stand-in for the Dadata client package (not served by NuGet): POSTs {"query": ...} to
// <url>/findById/bank or /findById/party with the token, and reads DaData's JSON answer.
using System;
using System.Net;
using System.Text;
using Dadata.Model;
using Newtonsoft.Json;

namespace Dadata
{
    public class SuggestClient
    {
        private readonly string token;
        private readonly string url;

        public SuggestClient(string token, string url)
        {
            this.token = token;
            this.url = url;
        }

        public SuggestResponse<Bank> FindBank(string query)
        {
            return FindById<Bank>("bank", query);
        }

        public SuggestResponse<Party> FindParty(string query)
        {
            return FindById<Party>("party", query);
        }

        private SuggestResponse<T> FindById<T>(string kind, string query)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Accept] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = "Token " + token;
                var json = client.UploadString(url + "/findById/" + kind, JsonConvert.SerializeObject(new { query }));
                return JsonConvert.DeserializeObject<SuggestResponse<T>>(json, new UnixMillisecondsConverter());
            }
        }

        // DaData sends dates as Unix time in milliseconds.
        private class UnixMillisecondsConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type type)
            {
                return type == typeof(DateTime?);
            }

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
            {
                if (reader.Value == null) return null;
                return DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(reader.Value)).UtcDateTime;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
