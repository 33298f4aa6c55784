// Stand-in for Unity's WWW, WWWForm and JsonUtility (Unity is the host and is not rebuilt): real HTTP requests through System.Net.Http in the background, JSON through System.Text.Json with public fields.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Fields sent as application/x-www-form-urlencoded.
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // GET without a form, POST with one. A coroutine that yields it waits until it is done.
    public class WWW : IWaitable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = Fetch(() => client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            request = Fetch(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        private static Task<byte[]> Fetch(Func<Task<HttpResponseMessage>> send) => Task.Run(async () =>
        {
            using HttpResponseMessage response = await send();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            }
            return await response.Content.ReadAsByteArrayAsync();
        });

        public bool isDone => request.IsCompleted;

        // Null while running or after success, as in Unity.
        public string error => request.IsCompleted && !request.IsCompletedSuccessfully
            ? request.Exception?.GetBaseException().Message ?? "The request timed out."
            : null;

        // Empty until the request has succeeded.
        private byte[] Body => request.IsCompletedSuccessfully ? request.Result : new byte[0];

        public string text => System.Text.Encoding.UTF8.GetString(Body);

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(Body);
                return texture;
            }
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // Inspector hint; nothing reads it here.
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
