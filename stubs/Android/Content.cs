// Stands in for Xamarin.Android's Android.Content.Intent, Android.Content.Res.AssetManager and
// Android.Net.Uri: a view intent, the app's asset files (shipped in the folder Assets beside the
// program) and a parsed URI.
using System;
using System.IO;

namespace Android.Net
{
    public class Uri
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string path)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", path));
        }
    }
}
