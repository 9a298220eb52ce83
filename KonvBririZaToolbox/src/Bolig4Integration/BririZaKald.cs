namespace KonvBririZaToolbox.Bolig4Integration
{
    /// <summary>
    /// Calls into the housing program (BririZa) that runs with the same DbId.
    /// </summary>
    public class BririZaKald
    {
        private readonly string _dbId;
        private readonly MessageHelper _messageHelper = new MessageHelper();

        public BririZaKald(string dbId)
        {
            _dbId = dbId;
        }

        public bool BririZaRunning()
        {
            return _messageHelper.CurrentlyRunningHandle(_dbId).HasValue;
        }

        /// <summary>
        /// Shows the housing program: its window is restored and brought to the front. Nothing
        /// happens when it does not run.
        /// </summary>
        public void VisBolig()
        {
            var handle = _messageHelper.CurrentlyRunningHandle(_dbId);
            if (handle.HasValue)
            {
                _messageHelper.BringAppToFront(handle.Value);
            }
        }
    }
}
