// Stands in for the Facebook SDK's share dialog (Xamarin.Facebook.Share): it reports the link it
// would share.
using System;

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent
    {
    }

    public class ShareLinkContent : ShareContent
    {
        public Android.Net.Uri ContentUrl { get; private set; }

        public class Builder
        {
            private Android.Net.Uri _url;

            public Builder SetContentUrl(Android.Net.Uri url)
            {
                _url = url;
                return this;
            }

            public ShareLinkContent Build()
            {
                return new ShareLinkContent { ContentUrl = _url };
            }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog
    {
        public ShareDialog(Android.App.Activity activity)
        {
        }

        public void Show(Xamarin.Facebook.Share.Model.ShareContent content)
        {
            // This stub writes the link to the console instead of opening the Facebook share
            // screen.
            Console.WriteLine("Share: " + ((Xamarin.Facebook.Share.Model.ShareLinkContent)content).ContentUrl);
        }
    }
}
