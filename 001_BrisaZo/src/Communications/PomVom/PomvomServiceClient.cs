/*
 * Wraps a Refit-generated IPomvomServiceClient behind simple calls. It builds one HttpClient on
 * AuthenticatedHttpClientHandler, with ServiceClient.BaseUrl, a no-cache header and camel-case
 * Newtonsoft JSON. Most calls read AccountId, which this class never sets itself. A caller must
 * assign it, for example from an account lookup or a creation result, before making account-scoped
 * calls. Single ids are wrapped in one-element lists to fit the request bodies.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BrisaZo.Communications.PomVom.Requests;
using BrisaZo.Communications.PomVom.Responses;
using BrisaZo.Extensions;
using BrisaZo.Models.PomVom;
using Refit;

namespace BrisaZo.Communications.PomVom
{
    public class PomvomServiceClient 
    {
        private readonly IPomvomServiceClient serviceClient;
        /// <summary>
        /// Read at the moment each call is made, so changing it affects only later calls.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// Shared instance. The public constructor still allows separate clients, each with its own
        /// HttpClient.
        /// </summary>
        public static PomvomServiceClient Shared { get; } = new PomvomServiceClient();

        public PomvomServiceClient()
        {
            var httpClient = new HttpClient(new AuthenticatedHttpClientHandler())
            {
                BaseAddress = new Uri(ServiceClient.BaseUrl)
            };
            
            // Disable cache
            httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
            {
                NoCache = true
            };
            
            // Property names not given by a JsonProperty attribute are written in camel case.
            this.serviceClient = RestService.For<IPomvomServiceClient>(
                httpClient,
                new RefitSettings(new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                })));
        }

        public Task<AccountResponse> FindAccountByUserId(long userId)
        {
            return this.serviceClient.FindAccountByUserId(userId);
        }
        
        public Task<AccountResponse> GetAccount()
        {
            return this.serviceClient.GetAccount(this.AccountId);
        }

        public Task<AddMediaResponse> AddMediaToAccount(string code)
        {
            // The code is sent as the request's UniqueId.
            return this.serviceClient.AddMediaToAccount(this.AccountId, new AddMediaRequest()
            {
                UniqueId = code
            });
        }

        public Task<AddMediaResponse> DeleteMediaFromAccount(string mediaId)
        {
            return this.serviceClient.DeleteMediaFromAccount(this.AccountId, new RemoveMediaRequest()
            {
                MediaIds = new List<string>() {mediaId}
            });
        }
        
        public Task<AddMediaResponse> AddMediaItemToAccount(MediaItem mediaItem)
        {
            return this.serviceClient.AddMediaItemToAccount(this.AccountId, new AddMediaItemRequest()
            {
                MediaIds = new List<string>() {mediaItem.MediaId}
            });
        }
        
        /// <summary>
        /// Callers that omit the page get page 1.
        /// </summary>
        public Task<MediaResponse> GetAccountMedia(int pageNumber = 1)
        {
            return this.serviceClient.GetAccountMedia(this.AccountId, pageNumber);
        }
    
        /// <summary>
        /// The numeric user id is sent as text in the request's UserIdentifier field.
        /// </summary>
        public Task<CreateAccountResponse> CreateAccount(long userId)
        {
            return this.serviceClient.CreateAccount(new CreateAccountRequest()
            {
                UserIdentifier = userId.ToString()
            });
        }
        
        public Task<FindMediaResponse> FindMediaByCode(
            string attractionCode, 
            string mediaPrefix, 
            string mediaNumber
        )
        {
            return this.serviceClient.FindMediaByCode(
                this.AccountId, 
                attractionCode, 
                mediaPrefix, 
                mediaNumber
            );
        }

        /// <summary>
        /// The StartOfDay and EndOfDay timestamps are each multiplied by 1000. The L suffix keeps
        /// the product in long, so 1700000000 becomes 1700000000000 without overflow.
        /// </summary>
        public Task<EntitlementsResponse> GetEntitlements(DateTime forDay)
        {
            return this.serviceClient.GetEntitlements(
                this.AccountId,
                forDay.StartOfDay().UnixTimestamp() * 1000L,
                forDay.EndOfDay().UnixTimestamp() * 1000L
            );
        }

        public Task<MediaResponse> GetMediaForQrCode(string qrCode)
        {
            return this.serviceClient.GetMediaForQrCode(qrCode);
        }
        
        public Task<AccountResponse> GetQrCodeAccount(string qrCode)
        {
            return this.serviceClient.GetQrCodeAccount(qrCode);
        }
        
        /// <summary>
        /// Sends the current AccountId together with one media id.
        /// </summary>
        public async Task<bool> UnlockMedia(MediaItem mediaItem)
        {
            var response = await this.serviceClient.UnlockMedia(new UnlockMediaRequest()
            {
                AccountIds = new List<string>() {this.AccountId},
                MediaIds = new List<string>() {mediaItem.MediaId}
            });

            // Only the success flag of the status code reaches the caller; no response body is
            // read.
            return response.IsSuccessStatusCode;
        }
    }
}
