/*
 * Message type codes with fixed values: Unknown is 0 and InfoMessages is 1.
 */
namespace BankAfstemningUI.Utility
{
    public enum InternalMessageType
    {
        Unknown=0,
        InfoMessages=1
    }
}
