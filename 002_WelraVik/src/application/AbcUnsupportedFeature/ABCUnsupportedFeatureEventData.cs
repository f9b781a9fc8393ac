/*
 * Holds a domain name and a user id as a value object. Two instances are equal when the ids match
 * and the names match ignoring case, and a null argument is never equal.
 */
using System;

namespace WelraVik.application.AbcUnsupportedFeature
{
    public class ABCUnsupportedFeatureEventData : IEquatable<ABCUnsupportedFeatureEventData>
    {
        public string DomainName { get; set; }
        public long UserId { get; set; }

        public bool Equals(ABCUnsupportedFeatureEventData other)
        {
            if (other is null)
                return false;
            return string.Equals(DomainName, other.DomainName, StringComparison.OrdinalIgnoreCase)
                && UserId == other.UserId;
        }

        public override bool Equals(object obj) => Equals(obj as ABCUnsupportedFeatureEventData);

        public override int GetHashCode()
        {
            unchecked
            {
                // The name is lowercased before hashing, so names that differ only in ASCII case
                // get the same hash. A null name adds 0, which leaves the seed term 17*31 = 527.
                return (17 * 31 + (DomainName?.ToLowerInvariant().GetHashCode() ?? 0)) * 31
                       + UserId.GetHashCode();
            }
        }
    }
}
