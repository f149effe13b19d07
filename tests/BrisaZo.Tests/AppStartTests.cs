using System.Threading.Tasks;
using BrisaZo.Host;
using Xamarin.Essentials;
using Xunit;

namespace BrisaZo.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task WithNoStoredLoginTheAppShowsTheLoginPage()
        {
            await Harness.StartApp();
            await Harness.Seen("[nav] //LoginPage");
        }
    }
}
