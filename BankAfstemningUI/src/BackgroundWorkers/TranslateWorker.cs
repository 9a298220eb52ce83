/*
 * Fills the MappingTypeString of bank or external transactions with the resource text for their
 * MappingType, in the background. Each TranslateValues overload asks its previous worker to cancel
 * and starts a new BackgroundWorker on the list. The work method builds a MappedType-to-text table
 * from the resources, then looks up each transaction in it. Bank and external lists use separate
 * worker fields, so a new bank run only cancels the previous bank run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BankAfstemning;
using BankAfstemning.Models;


namespace BankAfstemningUI.BackgroundWorkers
{
    public class TranslateWorker
    {
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = delegate { };

        private BackgroundWorker _bankWorker;

        private BackgroundWorker _externalWorker;

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted.Invoke(sender, e);
        }

        public void TranslateValues(BankTransactionList datalist)
        {
            if (datalist == null)
            {
                return;
            }

            // Reached only after the null check, so a null list leaves the running bank worker
            // alone; the external overload cancels first.
            _bankWorker?.CancelAsync();
            _bankWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _bankWorker.RunWorkerCompleted += WorkerCompleted;
            _bankWorker.DoWork += DoTranslateWork;
            System.Threading.Tasks.Task.Run(() => _bankWorker.RunWorkerAsync(datalist));
        }

        public void TranslateValues(ExternalTransactionList datalist)
        {
            _externalWorker?.CancelAsync();
            if (datalist == null)
            {
                return;
            }

            _externalWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _externalWorker.RunWorkerCompleted += WorkerCompleted;
            _externalWorker.DoWork += DoTranslateWorkExternal;
            System.Threading.Tasks.Task.Run(() => _externalWorker.RunWorkerAsync(datalist));
        }

        private void DoTranslateWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var datalist = ((BankTransactionList)e.Argument).ToList();
                if (e.Cancel)
                {
                    return;
                }

                // Built once per run and shared by every transaction in the loop.
                var list = GetEnumList();
                if (!list.Any())
                {
                    return;
                }
                foreach (var bt in datalist)
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    // A MappingType with no entry in the table throws KeyNotFoundException, which
                    // the empty catch swallows, leaving that and later transactions untranslated.
                    bt.MappingTypeString = list[bt.MappingType];
                }
            }
            catch
            {
                // ignored
            }
        }

        private void DoTranslateWorkExternal(object sender, DoWorkEventArgs e)
        {
            try
            {
                var datalist = ((ExternalTransactionList)e.Argument).ToList();
                if (e.Cancel)
                {
                    return;
                }

                var list = GetEnumList();
                if (!list.Any())
                {
                    return;
                }
                foreach (var bt in datalist)
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    bt.MappingTypeString = list[bt.MappingType];
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Keys every MappedType value to the resource named "EnumMappedType_" plus the member
        /// name. A missing resource yields null text for that value.
        /// </summary>
        private Dictionary<MappedType, string> GetEnumList ()
        {
            Dictionary<MappedType, string> list =
                Enum.GetValues(typeof(MappedType)).Cast<MappedType>()
                .ToDictionary(i => i, i => Properties.Resources.ResourceManager.GetString("EnumMappedType_" + i.ToString()));

            return list;
        }
    }
}
