// Stand-in for the maker's Md.Net web API helpers: GET and form POST returning the response as a
// JsonObj, and a file download client. A failed request gives an empty JsonObj, as callers expect.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Md.Net
{
    public static class WebAPI
    {
        internal static readonly HttpClient Client = new HttpClient();

        public static JsonObj Get(string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public static JsonObj Post(string url, Dictionary<string, string> data)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new FormUrlEncodedContent(data);
            return Send(request);
        }

        private static JsonObj Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = Client.Send(request))
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    return JsonObj.Parse(reader.ReadToEnd());
                }
            }
            catch
            {
                return new JsonObj();
            }
        }
    }
}

namespace Md.Net.HttpProc
{
    public class WebClient
    {
        /// <summary>Saves the resource at url to path; throws when the request fails.</summary>
        public void DownloadFile(string url, string path)
        {
            using (HttpResponseMessage response = Md.Net.WebAPI.Client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
            {
                response.EnsureSuccessStatusCode();
                using (FileStream file = File.Create(path))
                {
                    response.Content.ReadAsStream().CopyTo(file);
                }
            }
        }
    }
}
