// Stand-in for Unity's WWW and WWWForm (not the real engine): nothing connects; each request fails on the next frame
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        private List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : IDisposable
    {
        public const string NoNetwork = "no network in this stand-in";
        private string m_Url;
        private int m_Frame;

        public WWW(string url)
        {
            m_Url = url;
            m_Frame = Time.frameCount;
            Debug.Log("[WWW] " + url + " (not sent)");
        }

        public WWW(string url, WWWForm form) : this(url)
        {
        }

        /// <summary>
        /// Done one frame after creation, then error is a fixed text and text stays empty, while
        /// Unity's WWW waits for a real response.
        /// </summary>
        public bool isDone
        {
            get { return Time.frameCount > m_Frame; }
        }

        public string error
        {
            get { return isDone ? NoNetwork : null; }
        }

        public string text
        {
            get { return ""; }
        }

        public void Dispose()
        {
        }
    }
}
