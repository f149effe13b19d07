namespace BrisaZo.Models
{
    /// <summary>
    /// The account the Apple sign-in hands back; Token goes to ServiceClient.SignInWithApple.
    /// </summary>
    public class AppleAccount
    {
        public string Token { get; set; }
    }
}
