/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Valdafen.OpenBanking
{
    public class RegistrationHandle
    {
    }
}
