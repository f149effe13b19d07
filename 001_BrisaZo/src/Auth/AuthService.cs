/*
 * Keeps the signed-in user's token, email, user id and a device id in one shared instance. Each
 * value is cached in a field and backed by Xamarin SecureStorage. A getter returns the cached
 * field when it is set; otherwise it blocks on a storage read. A setter updates the field at once
 * and starts a storage write that nobody awaits. Logout clears the cached token, device id and
 * user id, and wipes every stored key.
 */
using System;
using Xamarin.Essentials;

namespace BrisaZo.Auth
{
    public class AuthService
    {
        private string _authToken;
        private string _deviceIdentifier;

        private string _emailAddress;
        /// <summary>
        /// -1 means "not loaded", so a cached value of -1 makes every read go back to storage.
        /// </summary>
        private long _userId = -1;
        
        /// <summary>
        /// The constructor is private, so every caller shares this one instance and its cache.
        /// </summary>
        public static AuthService Shared { get; } = new AuthService();
        
        private AuthService () {}

        /// <summary>
        /// Reads through AuthToken, so on a cold cache the stored token is loaded first.
        /// </summary>
        public bool IsLoggedIn => !string.IsNullOrWhiteSpace(AuthToken);

        #region secure props
        
        public string AuthToken 
        {
            get => GetAuthToken();
            set => SetAuthToken(value);
        }
        
        private string GetAuthToken()
        {
            // An empty string counts as uncached, so an empty token is read from storage again on
            // each access.
            if (!string.IsNullOrEmpty(_authToken))
            {
                return _authToken;
            }
            
            // The load waits for storage, so this first read returns the stored token.
            LoadAuthToken();
            
            return _authToken;
        }

        private void LoadAuthToken()
        {
            try
            {
                _authToken = SecureStorage.GetAsync("auth_token").GetAwaiter().GetResult();
            }
            catch
            {
                _authToken = null;
            }
        }
        
        /// <summary>
        /// The field changes before the await, so reads right after the setter already see the new
        /// value while the write is still running. Callers have no way to await the write.
        /// </summary>
        private async void SetAuthToken(string authToken)
        {
            _authToken = authToken;
            await SecureStorage.SetAsync("auth_token", authToken);
        }
        
        public string EmailAddress 
        {
            get => GetEmailAddress();
            set => SetEmailAddress(value);
        }
        
        private string GetEmailAddress()
        {
            if (!string.IsNullOrEmpty(_emailAddress))
            {
                return _emailAddress;
            }
            
            // Waits for storage, like the token load.
            LoadEmailAddress();
            
            return _emailAddress;
        }

        private void LoadEmailAddress()
        {
            try
            {
                _emailAddress = SecureStorage.GetAsync("email_address").GetAwaiter().GetResult();
            }
            catch
            {
                _emailAddress = null;
            }
        }
        
        private async void SetEmailAddress(string emailAddress)
        {
            _emailAddress = emailAddress;
            await SecureStorage.SetAsync("email_address", emailAddress);
        }
        
        public long UserId 
        {
            get => GetUserId();
            set 
            {
                // This compares against the cached field only. With a cold cache (-1), setting -1
                // returns here without touching storage.
                if (_userId == value)
                {
                    return;
                }

                SetUserId(value);
            }
        }
        
        private long GetUserId()
        {
            if (_userId != -1)
            {
                return _userId;
            }
            
            LoadUserId();
            
            return _userId;
        }

        private void LoadUserId()
        {
            try
            {
                // A missing key or non-numeric text makes long.Parse throw, and the catch sets -1.
                // A stored "42" loads as 42.
                _userId = long.Parse(SecureStorage.GetAsync("user_id").GetAwaiter().GetResult());
            }
            catch
            {
                _userId = -1;
            }
        }
        
        private async void SetUserId(long userId)
        {
            _userId = userId;
            await SecureStorage.SetAsync("user_id", _userId.ToString());
        }
        
        public string DeviceIdentifier => GetDeviceIdentifier();

        private string GetDeviceIdentifier() 
        {
            if (!string.IsNullOrEmpty(_deviceIdentifier))
            {
                return _deviceIdentifier;
            }
            
            // Waits for storage, so a stored id is kept and only a missing one is replaced.
            LoadDeviceIdentifier();
            
            if (string.IsNullOrEmpty(_deviceIdentifier))
            {
                // The "N" format gives 32 hex digits with no hyphens. The new id is cached and
                // stored, so later reads reuse it.
                SetDeviceIdentifier(Guid.NewGuid().ToString("N"));
            }
            
            return _deviceIdentifier;
        }
        
        private void LoadDeviceIdentifier()
        {
            try
            {
                _deviceIdentifier = SecureStorage.GetAsync("device_identifier").GetAwaiter().GetResult();
            }
            catch
            {
                _deviceIdentifier = null;
            }
        }
        
        private async void SetDeviceIdentifier(string deviceIdentifier)
        {
            _deviceIdentifier = deviceIdentifier;
            await SecureStorage.SetAsync("device_identifier", deviceIdentifier);
        }

        #endregion

        public void Logout()
        {
            _authToken = null;
            _deviceIdentifier = null;
            _userId = -1;

            // Once storage is emptied, the next DeviceIdentifier read finds no stored id and
            // creates a fresh one.
            SecureStorage.RemoveAll();
        }
    }
}
