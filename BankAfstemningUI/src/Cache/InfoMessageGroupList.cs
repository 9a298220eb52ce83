/*
 * Keeps titled message groups newest first, capped at ten, and flattens them into one UserMessages
 * collection in which each group's header is followed by its own messages.
 */
using BankAfstemning.Models;
using System.Collections.Generic;
using System.Linq;

namespace BankAfstemningUI.Cache
{
    public class InfoMessageGroupList
    {
        const int MaxLimit = 10;

        public List<InfoMessageGroup> Items { get; set; } = new List<InfoMessageGroup>();

        public void Clear()
        {
            Items.Clear();
        }

        public void Insert(string title, string message, UserMessage infoMessage)
        {
            // With ten items, the one at index 9 is removed before the new group goes to the
            // front. A list filled only through Insert therefore never passes ten.
            if (Items.Count >= MaxLimit)
            {
                Items.Remove(Items[MaxLimit - 1]);
            }

            Items.Insert(0, new InfoMessageGroup
            {
                Title = title,
                Message = message,
                InfoMessageList = new UserMessages
                {
                    infoMessage
                }
            });
        }

        public void Insert(string title, string message, UserMessages messages)
        {
            // Same cap as the single-message overload, but the given collection is stored as it
            // is, not wrapped in a new one.
            if (Items.Count >= MaxLimit)
            {
                Items.Remove(Items[MaxLimit - 1]);
            }

            Items.Insert(0, new InfoMessageGroup
            {
                Title = title,
                Message = message,
                InfoMessageList = messages
            });
        }

        public UserMessages GetInfoMessages()
        {
            UserMessages result = new UserMessages();
            foreach (var item in Items)
            {
                // Each group becomes an information entry made from its title and message,
                // followed by that group's messages, so the result stays newest first.
                result.AddInformation(item.Title, item.Message, -1);
                result.AddRange(item.InfoMessageList);
            }
            return result;
        }

        public bool Any()
        {
            return Items.Any();
        }
    }
}
