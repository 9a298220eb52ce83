/*
 * Runs one SQL query on a background thread that fills a named table of a caller-supplied DataSet,
 * and reports the outcome through events. SqlConnectionString, SqlString and SqlTimeOut must be
 * set before DoWork starts the thread. OnDone carries 0 on success, 1 on failure with Message set,
 * and 2 when Stop aborts the thread; OnDSDone follows a success with the filled DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace KonvBririZaToolbox.Db
{
    // ReSharper disable once InconsistentNaming
    public class QueryThread : IQueryThread
    {
        public string SqlConnectionString { get; set; }
        public string SqlString { get; set; }
        public int SqlTimeOut { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Params { get; set; }

        private Thread _thread;
        private DataSet _dataSet;
        private string _tablename;

        public event OnDebugEvent QtDebug;

        /// <summary>
        /// Only exceptions from creating or starting the thread land here and go to QtDebug; query
        /// errors are handled inside ThreadMethod.
        /// </summary>
        public void DoWork(string atablename, DataSet adataSet)
        {
            try
            {
                _thread = new Thread(ThreadMethod);
                _dataSet = adataSet;
                _tablename = atablename;
                _thread.Start();
            }
            catch (Exception e)
            {
                QtDebug?.Invoke("DoWork Exception: " + e.Message);
            }
        }


        /// <summary>
        /// Needs a prior DoWork so that _thread is set; ThreadMethod swallows the abort, so code 2
        /// comes only from here.
        /// </summary>
        public void Stop()
        {
            _thread.Abort();
            OnDone(2);
        }

        public event OnDoneEvent OnDone;  // triggers when thread method is complete
        public event OnDoneDSEvent OnDSDone;

        public void ThreadMethod(object transaction)
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection
                {
                    ConnectionString = SqlConnectionString
                };
                sqlConnection.Open();
                try
                {
                    SqlCommand sqlCommand = new SqlCommand
                    {
                        Connection = sqlConnection,
                        CommandText = SqlString,
                        CommandTimeout = SqlTimeOut
                    };
                    SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                    // Fill creates the table named _tablename in _dataSet if it is absent and
                    // appends the result rows to it; the finally below closes the connection
                    // whether or not Fill throws.
                    sqlDataAdapter.Fill(_dataSet, _tablename);
                }
                finally
                {
                    sqlConnection.Close();
                }

                OnDone(0);
                OnDSDone?.Invoke(0, _dataSet);
            }
            catch (ThreadAbortException)
            {
                // Stop reports this case with code 2.
            }
            catch(Exception e)
            {
                // Message is set before the events fire, so a handler for OnDone(1) can read the
                // error text.
                Message = e.Message;
                QtDebug?.Invoke("ThreadMethod Exception: " + e.Message);
                OnDone(1);
            }
        
        }
    }
}
