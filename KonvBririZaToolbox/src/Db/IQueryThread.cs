using System.Collections.Generic;
using System.Data;

namespace KonvBririZaToolbox.Db
{
    public delegate void OnDebugEvent(string message);

    /// <summary>
    /// Code 0 is success, 1 an exception and 2 stopped.
    /// </summary>
    public delegate void OnDoneEvent(int code);

    public delegate void OnDoneDSEvent(int code, DataSet dataSet);

    /// <summary>
    /// A query that fills a DataSet table on its own thread and reports through its events.
    /// </summary>
    public interface IQueryThread
    {
        string SqlConnectionString { get; set; }
        string SqlString { get; set; }
        int SqlTimeOut { get; set; }
        string Message { get; set; }
        Dictionary<string, string> Params { get; set; }

        event OnDebugEvent QtDebug;
        event OnDoneEvent OnDone;
        event OnDoneDSEvent OnDSDone;

        void DoWork(string atablename, DataSet adataSet);
        void Stop();
    }
}
