namespace ModuleCallerToolbox.Entities
{
    /// <summary>
    /// Payment information for a manager. The program names the type and uses none of its members.
    /// </summary>
    public class PaymentForManager
    {
    }
}
