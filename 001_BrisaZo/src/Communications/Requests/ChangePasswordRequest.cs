/*
 * Password change body; NewPassword is sent under "password", next to "old_password" and
 * "confirm_password".
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Requests
{
    public class ChangePasswordRequest
    {
        [JsonProperty("old_password")]
        public string OldPassword { get; set; }
        
        [JsonProperty("password")]
        public string NewPassword { get; set; }
        
        [JsonProperty("confirm_password")]
        public string ConfirmPassword { get; set; }
    }
}
