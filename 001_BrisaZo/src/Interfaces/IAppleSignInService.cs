/*
 * Contract for Apple sign-in: checks availability, queries a user's credential state, and signs
 * in.
 */
using System.Threading.Tasks;
using BrisaZo.Enums;
using BrisaZo.Models;

namespace BrisaZo.Interfaces
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }

        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

        Task<AppleAccount> SignInAsync();
    }
}
