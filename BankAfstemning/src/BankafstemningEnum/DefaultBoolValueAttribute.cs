namespace BankAfstemning.BankafstemningEnum
{
    using System;

    /// <summary>
    /// Represents a default bool value
    /// that is associated with an enum.
    /// </summary>
    public class DefaultBoolValueAttribute : Attribute
    {
        /// <summary>
        /// Put on enum members. DefaultBoolEnum.GetBoolValue treats a member without it as false.
        /// </summary>
        public DefaultBoolValueAttribute(bool value)
        {
            this.Value = value;
        }

        /// <summary>
        /// The default bool value.
        /// </summary>
        public bool Value { get; }
    }
}
