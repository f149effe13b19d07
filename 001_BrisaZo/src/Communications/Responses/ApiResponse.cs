/*
 * Empty base type for several API responses.
 */
using Newtonsoft.Json;

namespace BrisaZo.Communications.Responses
{
    /// <summary>
    /// ServiceClient also returns it from calls that expose no fields.
    /// </summary>
    public class ApiResponse
    {
        public ApiResponse()
        {
        }
    }
}
