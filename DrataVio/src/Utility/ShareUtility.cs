/*
 * Wraps the Xamarin.Essentials share sheet. ShareText sends a title with free text, and ShareUri
 * sends a title with a link in the request's Uri field. Both finish when the request returns.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DrataVio.Utility
{
    public class ShareUtility
    {
        public async Task ShareText(string Title, string text)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = Title
            });
        }

        public async Task ShareUri(string Title, string uri)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = Title
            });
        }
    }
}
