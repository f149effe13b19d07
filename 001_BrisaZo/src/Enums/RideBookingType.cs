/*
 * The same hyphenated serialized names as PurchaseType, plus a fourth member, SpeedyPass.
 */
using System.Runtime.Serialization;

namespace BrisaZo.Enums
{
    public enum RideBookingType
    {
        [EnumMember(Value = "speedy-one")]
        SpeedyOne = 0,
        [EnumMember(Value = "enso")]
        Enso = 1,
        [EnumMember(Value = "enso-vip")]
        EnsoVip = 2,
        [EnumMember(Value = "speedy-pass")]
        SpeedyPass = 3
    }
}
