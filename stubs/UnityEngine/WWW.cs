// Stand-in for Unity's UnityEngine.WWW (written from the game's callers, not Unity's code).
// No network here: a file:// URL or a local path is read at once; anything else finishes with an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] data;
        private Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                string path = null;
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    path = Uri.UnescapeDataString(new Uri(url).LocalPath);
                else if (url != null && Path.IsPathRooted(url) && File.Exists(url))
                    path = url;
                if (path != null && File.Exists(path)) data = File.ReadAllBytes(path);
                else if (path != null) error = "Couldn't open file " + path;
                else error = "Cannot connect to destination host (no network in the stand-in)";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; private set; }

        public bool isDone { get { return true; } }

        public float progress { get { return 1f; } }

        // null on success.
        public string error { get; private set; }

        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    if (data != null) tex.LoadImage(data);
                }
                return tex;
            }
        }

        public void Dispose() { }
    }
}
