/*
 * Possible states of a stored Apple sign-in credential.
 */
namespace BrisaZo.Enums
{
    public enum AppleSignInCredentialState
    {
        Authorized = 0,
        Revoked = 1,
        NotFound = 2,
        Unknown = 3
    }
}
