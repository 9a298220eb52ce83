/*
 * Holds seven completion callbacks supplied by the owner and hands out workers already wired to
 * one of them. DuplicateWork and DiffWork keep their last instance and call Stop on it before
 * creating a replacement, so starting new work through them stops the previous run. Every other
 * property builds a new worker on each read. Several workers share one callback, so its handler
 * must tell their results apart.
 */
using System;
using System.ComponentModel;

namespace BankAfstemningUI.BackgroundWorkers
{
    /// <summary>
    /// Indkapsler alle de background jobs som er oprettet
    /// jobs bliver lavet i den respektive baggrundsklasse
    /// </summary>
    public class BackgroundWorkerHandlers
    {
        /// <summary>
        /// The callbacks are passed on unchanged: _duplicateWorkerCompleted also serves
        /// TranslateWorker, _tagWorkerCompleted serves GruppeWorker, and _reportDateWorkerCompleted
        /// serves DiffWorker, ReportDateWorker and AttunedWorker.
        /// </summary>
        private readonly EventHandler<RunWorkerCompletedEventArgs> _duplicateWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _addressWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _addressDisplayWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _tagWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _reportDateWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _accountAlarmWorkerCompleted;
        private readonly EventHandler<RunWorkerCompletedEventArgs> _countWorkerCompleted;

        private DuplicateWorker? _duplicateWork = null;
        private DiffWorker? _diffWork = null;

        public BackgroundWorkerHandlers(EventHandler<RunWorkerCompletedEventArgs> duplicateWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> addressWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> addressDisplayWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> tagWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> reportDateWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> accountAlarmWorkerCompleted,
            EventHandler<RunWorkerCompletedEventArgs> countWorkerCompleted)
        {
            _duplicateWorkerCompleted = duplicateWorkerCompleted;
            _addressWorkerCompleted = addressWorkerCompleted;
            _addressDisplayWorkerCompleted = addressDisplayWorkerCompleted;
            _tagWorkerCompleted = tagWorkerCompleted;
            _reportDateWorkerCompleted = reportDateWorkerCompleted;
            _accountAlarmWorkerCompleted = accountAlarmWorkerCompleted;
            _countWorkerCompleted = countWorkerCompleted;
        }

        /// <summary>
        /// Private, so duplicate checks start only through RunDuplicateWork, which goes through
        /// this stop-and-replace getter.
        /// </summary>
        private DuplicateWorker DuplicateWork
        {
            get
            {
                _duplicateWork?.Stop();
                _duplicateWork = new DuplicateWorker { RunWorkerCompleted = _duplicateWorkerCompleted };
                return _duplicateWork;
            }
        }

        public void RunDuplicateWork(DuplicateWorkerData duplicateWorkerData)
        {
            DuplicateWork.ValidateDuplicates(duplicateWorkerData);
        }

        public TranslateWorker TranslateWork => new TranslateWorker { RunWorkerCompleted = _duplicateWorkerCompleted };

        public AddressDisplayWorker AdrDisplayWorker => new AddressDisplayWorker
        { RunWorkerCompleted = _addressDisplayWorkerCompleted };

        public AddressFinderWorker AddressFinderWork => new AddressFinderWorker
        { RunWorkerCompleted = _addressWorkerCompleted };

        public TagWorker TagWork => new TagWorker { RunWorkerCompleted = _tagWorkerCompleted };

        /// <summary>
        /// Public, so every read stops the previous DiffWorker; keep the returned reference rather
        /// than reading the property twice for one job.
        /// </summary>
        public DiffWorker DiffWork
        {
            get
            {
                _diffWork?.Stop();
                _diffWork = new DiffWorker { RunWorkerCompleted = _reportDateWorkerCompleted };
                return _diffWork;
            }
        }

        public GruppeWorker GruppeWork => new GruppeWorker { RunWorkerCompleted = _tagWorkerCompleted };

        /// <summary>
        /// A new AccountWorker on each read; since its worker fields live on the instance, call its
        /// Find methods on one captured instance.
        /// </summary>
        public AccountWorker AccountAlarmWork => new AccountWorker()
        { RunWorkerCompleted = _accountAlarmWorkerCompleted };

        public ReportDateWorker ReportDateWork => new ReportDateWorker
        { RunWorkerCompleted = _reportDateWorkerCompleted };

        /// <summary>
        /// AttunedWorker reports through the report-date callback, not one of its own.
        /// </summary>
        public AttunedWorker AttunedWork
            => new AttunedWorker()
            { RunWorkerCompleted = _reportDateWorkerCompleted };

        public CountWorker CountWork => new CountWorker() { RunWorkerCompleted = _countWorkerCompleted };
    }
}
