// Stand-in for Best HTTP's HTTPRequest (the plug-in is not available here): sent with HttpClient; the callback runs on the frame loop's thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BestHTTP.Forms;
using UnityEngine;

namespace BestHTTP
{
    public sealed class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private readonly Uri uri;
        private readonly HTTPMethods method;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private HTTPFormBase form;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.method = methodType;
            this.callback = callback;
        }

        public byte[] RawData { get; set; }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            AddHeader(name, value);
        }

        public void SetForm(HTTPFormBase form)
        {
            this.form = form;
        }

        public HTTPRequest Send()
        {
            HttpRequestMessage message = BuildMessage();
            int generation = Host.Generation;
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (HttpResponseMessage answer = await Client.SendAsync(message))
                    {
                        response = new HTTPResponse((int)answer.StatusCode, await answer.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("HTTPRequest " + method + " " + uri + " failed: " + e.Message);
                }
                finally
                {
                    message.Dispose();
                }
                if (callback != null)
                {
                    // In this stub the callback waits for the next Host.Step and is dropped if
                    // Host.Reset ran after Send; Best HTTP has no such reset and calls back from
                    // its own per-frame update.
                    Host.Post(() => callback(this, response), generation);
                }
            });
            return this;
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            else if (form != null)
            {
                // Any form goes out URL-encoded in this stub, whatever its kind, whereas Best HTTP
                // encodes by the form's type.
                message.Content = new FormUrlEncodedContent(form.Fields);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    // A content header: it goes with a body (none on a plain GET).
                    if (message.Content != null)
                    {
                        message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                    }
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }
    }
}
