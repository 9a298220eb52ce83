/*
 * Explicit values 0 to 6. Fail is 0, so default(VersionOklevel) is Fail.
 */
namespace BankAfstemning.Utility
{
    public enum VersionOklevel
    {
        Fail = 0,
        Ok = 1,
        Valdafen = 2,
        ClientShouldUpgrade = 3,
        DbShouldUpgrade = 4,
        Toohigh = 5,
        Toolow = 6
    }
}
