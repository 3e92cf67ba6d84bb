// Stand-in for Unity's UnityEngine.WWW (written from the game's callers, not Unity's code).
// No network here: a file:// URL or a local path is read at once; anything else finishes with an error.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] data;
        private Texture2D tex;

        public WWW(string url)
        {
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

        public bool isDone { get { return true; } }

        // null on success.
        public string error { get; private set; }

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
