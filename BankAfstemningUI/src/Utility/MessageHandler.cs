using System;

namespace BankAfstemningUI.Utility
{
    /// <summary>
    /// A message between parts of the program, e.g. whether there are info messages to show.
    /// </summary>
    public class InternalMessage
    {
        public InternalMessageType MessageType { get; set; }
        public bool BoolMessage { get; set; }
    }

    /// <summary>
    /// Hands each added message to the listeners of MessageReceived, on the thread that adds it.
    /// </summary>
    public class MessageHandler
    {
        public event EventHandler<InternalMessage> MessageReceived;

        public void AddMessage(InternalMessage message)
        {
            MessageReceived?.Invoke(this, message);
        }
    }
}
