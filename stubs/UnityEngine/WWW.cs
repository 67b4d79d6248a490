// Stand-in for Unity's WWW and WWWForm: no network. A request is handed, in process,
// to the stand-in that serves its address (see WWW.servers); anything else ends with an error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        // Every field in the order posted; a name may repeat.
        public readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    public class WWW
    {
        // Each stand-in server registers here; it answers true when it served the request
        // (setting text, bytes or error).
        public static readonly List<Func<WWW, WWWForm, bool>> servers = new List<Func<WWW, WWWForm, bool>>();

        public readonly string url;
        public string text = "";
        public byte[] bytes;
        public string error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            foreach (var serve in servers)
                if (serve(this, form ?? new WWWForm())) return;
            error = "Could not resolve host: " + url;
        }

        public bool isDone { get { return true; } }

        public Texture2D texture
        {
            get { return new Texture2D(1, 1) { name = url }; }
        }

    }
}
