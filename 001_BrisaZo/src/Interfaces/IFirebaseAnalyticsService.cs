/*
 * Analytics logging contract that takes no parameters, one named parameter, or a dictionary of
 * parameters.
 */
using System.Collections.Generic;

namespace BrisaZo.Interfaces
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);

        void LogEvent(string eventId, string paramName, string value);

        void LogEvent(string eventId, IDictionary<string, string> parameters);
    }
}
