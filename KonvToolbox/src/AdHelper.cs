// Stand-in for the maker's domain check. The check tells whether the PC belongs to the maker's own
// Active Directory domain, which unlocks internal paths past the licence checks. No machine here
// belongs to it and no setting may make it so: IsValdafenDomain is always false.
namespace KonvToolbox
{
    public static class AdHelper
    {
        public static bool IsValdafenDomain()
        {
            return false;
        }
    }
}
