/*
 * Declares the Refit client for the PomVom account, media and ticket-entitlement endpoints, and
 * sends the Accept header with each request. An account can be looked up by phone, by id or by a
 * QR code's unique id. The returned account id then keys media paging, adding and removing media,
 * and entitlement queries.
 */
using System.Net.Http;
using System.Threading.Tasks;
using BrisaZo.Communications.PomVom.Responses;
using BrisaZo.Communications.PomVom.Requests;
using Refit;

namespace BrisaZo.Communications.PomVom
{
    [Headers("Accept: application/json")]
    public interface IPomvomServiceClient
    {
        /// <summary>
        /// The userId argument is sent as the phone query parameter.
        /// </summary>
        [Get("/pomvom/accounts?phone={userId}")]
        Task<AccountResponse> FindAccountByUserId([AliasAs("userId")]long userId);

        [Get("/pomvom/accounts/{accountId}")]
        Task<AccountResponse> GetAccount([AliasAs("accountId")]string accountId);

        [Get("/pomvom/media/accounts/{accountId}?pageNumber={pageNumber}")]
        Task<MediaResponse> GetAccountMedia([AliasAs("accountId")]string accountId, [AliasAs("pageNumber")]int pageNumber);

        [Put("/pomvom/accounts/{accountId}")]
        Task<AddMediaResponse> AddMediaToAccount([AliasAs("accountId")]string accountId, [Body]AddMediaRequest request);

        [Delete("/pomvom/media/accounts/{accountId}")]
        Task<AddMediaResponse> DeleteMediaFromAccount([AliasAs("accountId")]string accountId, [Body]RemoveMediaRequest request);

        [Post("/pomvom/accounts")]
        Task<CreateAccountResponse> CreateAccount(CreateAccountRequest request);

        [Get("/pomvom/media/code?accountId={accountId}&attractionCode={attractionCode}&mediaPrefix={mediaPrefix}&mediaNumber={mediaNumber}")]
        Task<FindMediaResponse> FindMediaByCode(
            [AliasAs("accountId")]string accountId,
            [AliasAs("attractionCode")]string attractionCode,
            [AliasAs("mediaPrefix")]string mediaPrefix,
            [AliasAs("mediaNumber")]string mediaNumber);

        /// <summary>
        /// The from and to values are passed through as plain numbers, with no conversion here.
        /// </summary>
        [Get("/pomvom/tickets/entitlements?accountId={accountId}&from={from}&to={to}")]
        Task<EntitlementsResponse> GetEntitlements(
            [AliasAs("accountId")]string accountId,
            [AliasAs("from")]long fromTimestamp,
            [AliasAs("to")]long toTimestamp);

        /// <summary>
        /// The one qrCode argument fills both the path segment and the accountId query value.
        /// </summary>
        [Get("/pomvom/media/accounts/{uniqueId}?accountId={uniqueId}")]
        Task<MediaResponse> GetMediaForQrCode([AliasAs("uniqueId")] string qrCode);

        [Get("/pomvom/accounts?uniqueId={uniqueId}")]
        Task<AccountResponse> GetQrCodeAccount([AliasAs("uniqueId")] string qrCode);

        /// <summary>
        /// Returns the raw HttpResponseMessage, so Refit does not throw on an error status and the
        /// caller must check the status itself.
        /// </summary>
        [Put("/pomvom/media/unlock")]
        Task<HttpResponseMessage> UnlockMedia([Body] UnlockMediaRequest request);

        [Post("/pomvom/media/accounts/{accountId}")]
        Task<AddMediaResponse> AddMediaItemToAccount([AliasAs("accountId")]string accountId, AddMediaItemRequest request);
    }
}
