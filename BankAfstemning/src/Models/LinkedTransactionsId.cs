/*
 * Wraps a list of linked transaction ids that behaves like a set and tracks a dirty flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BankAfstemning.Models
{
    public class LinkedTransactionsId : IEnumerable<int>
    {
        private readonly List<int> _linkedTransactionIds = new List<int>();

        public void AcceptChanges()
        {
            IsDirty = false;
        }

        public void Taint()
        {
            IsDirty = true;
        }

        /// <summary>
        /// A duplicate id is ignored and leaves the flag unchanged. Add and Clear only taint when
        /// the contents actually change.
        /// </summary>
        public void Add(int id)
        {
            if (_linkedTransactionIds.Contains(id))
            {
                return;
            }

            Taint();
            _linkedTransactionIds.Add(id);
        }

        public bool Any()
        {
            return _linkedTransactionIds.Count > 0;
        }

        public void Clear()
        {
            if (_linkedTransactionIds.Count <= 0)
            {
                return;
            }

            _linkedTransactionIds.Clear();
            Taint();
        }

        public bool IsDirty { get; set; }

        /// <summary>
        /// Returns 0 when no id matches, since 0 is the default value of int.
        /// </summary>
        public int Find(Func<int, bool> func)
        {
            return _linkedTransactionIds.FirstOrDefault(func);
        }

        public int? FirstOrDefault()
        {
            return _linkedTransactionIds.Count > 0 ? _linkedTransactionIds[0] : (int?)null;
        }

        public IEnumerator<int> GetEnumerator()
        {
            return _linkedTransactionIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Exists(Func<int, bool> func)
        {
            return _linkedTransactionIds.Any(func);
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it do not set IsDirty.
        /// </summary>
        public List<int> GetList()
        {
            return _linkedTransactionIds;
        }
    }
}
