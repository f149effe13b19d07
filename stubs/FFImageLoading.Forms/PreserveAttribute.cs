// Stand-in for the FFImageLoading PreserveAttribute (package not served here): a linker hint with no effect.
using System;

namespace FFImageLoading
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }
}
