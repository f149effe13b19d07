/*
 * Purchase kinds whose EnumMember values give hyphenated strings to serializers that honour them.
 */
using System.Runtime.Serialization;

namespace BrisaZo.Enums
{
    public enum PurchaseType
    {
        [EnumMember(Value = "speedy-one")]
        SpeedyOne = 0,
        [EnumMember(Value = "enso")]
        Enso = 1,
        [EnumMember(Value = "enso-vip")]
        EnsoVip = 2
    }
}
