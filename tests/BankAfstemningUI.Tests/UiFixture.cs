using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemning.Update;
using BankAfstemningUI.Security;
using DevExpress.XtraBars;
using KonvBririZaToolbox.Db;
using KonvToolbox;
using ModuleCallerToolbox.Entities.Models;
using ModuleService;
using OpenBankingApi;
using SqlServer;
using TalroZa.Db;
using Xunit;

// SystemData and the WinForms state are shared by the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BankAfstemningUI.Tests
{
    [CollectionDefinition("UI")]
    public class UiCollection : ICollectionFixture<UiFixture>
    {
    }

    /// <summary>
    /// What the UI tests share: the SQL Server, module-service and open-banking stand-ins, one STA UI
    /// thread with a message loop, and the program set up as LicenseCheck and ShowMainProgram leave it
    /// (the licence check itself stays closed). Each test class calls <see cref="NewDatabase"/> in its
    /// constructor; every form and dialog runs through <see cref="Ui{T}"/> on the UI thread.
    /// </summary>
    public sealed class UiFixture : IDisposable
    {
        public const string UserInit = "AB";
        public const string Debitor = "12345", ServiceNr = "4321";
        public static readonly Type Program = typeof(MainForm).Assembly.GetType("BankAfstemningUI.Program");

        /// <summary>The test assembly's folder (the test host's own folder is the domain's base).</summary>
        public static readonly string Folder = Path.GetDirectoryName(typeof(UiFixture).Assembly.Location);

        public readonly SqlServerStandIn Server = SqlServerStandIn.Start();
        public readonly ModuleServiceHost ModuleService =
            new ModuleServiceHost(0, Path.Combine(Folder, "ModuleServiceData"));
        /// <summary>The open-banking stand-in's JSON file, a copy that a test may rewrite.</summary>
        public readonly string OpenBankingFile = Path.GetTempFileName();
        public readonly OpenBankingApiHost OpenBanking;
        /// <summary>Every modal dialog seen, in order (type name, caption, message-box text, answered).</summary>
        public readonly List<ShownDialog> Dialogs = new List<ShownDialog>();
        public int BankAccountId { get; private set; }

        private readonly Thread _uiThread;
        private Control _invoker;
        private readonly List<Exception> _uiErrors = new List<Exception>();
        private readonly List<Tuple<Func<Form, bool>, Action<Form>>> _answers = new List<Tuple<Func<Form, bool>, Action<Form>>>();
        private readonly HashSet<Form> _seen = new HashSet<Form>();

        public UiFixture()
        {
            File.Copy(Path.Combine(Folder, "OpenBankingApiData.json"), OpenBankingFile, true);
            OpenBanking = new OpenBankingApiHost(0, OpenBankingFile);
            // The program's .config points 005's services at the module service (appSetting ModuleServiceUrl);
            // the test host's .config cannot, so the setting is added to the loaded configuration.
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var config = (System.Configuration.Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            config.AppSettings.Settings.Remove("ModuleServiceUrl");
            config.AppSettings.Settings.Add("ModuleServiceUrl", ModuleService.BaseAddress.TrimEnd('/'));

            var ready = new ManualResetEventSlim();
            _uiThread = new Thread(() =>
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += (s, e) => { lock (_uiErrors) _uiErrors.Add(e.Exception); };
                _invoker = new Control();
                _invoker.CreateControl();
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                ready.Set();
                Application.Run();
            }) { IsBackground = true, Name = "UI" };
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            ready.Wait();
        }

        public void Dispose()
        {
            try { Ui(CloseForms, 30); } catch { }
            _invoker.BeginInvoke((MethodInvoker)Application.ExitThread);
            _uiThread.Join(5000);
            OpenBanking.Dispose();
            ModuleService.Dispose();
            Server.Dispose();
            File.Delete(OpenBankingFile);
        }

        /// <summary>The stand-in's connection string, as the program gets it from -connectionstring.</summary>
        public string ConnectionString => Server.ConnectionString;

        // ---------------------------------------------------------------- database and SystemData

        /// <summary>
        /// Closes every form, starts a new database (host schema, DatabaseOpdatering, the data below) and
        /// sets SystemData up again. Data: sysparam row 5 (debitor 12345, service number 4321); company 10
        /// with cash account 1 "Drift" (art 5810); journal 1 "Bank"; note type 140; user AB (the first
        /// user, administrator) with journal 1 in the user settings; bank account "Driftskonto"
        /// (konto-drift, 1234-0001234567, the open-banking stand-in's first account) linked to cash
        /// account 1; system settings with note type 140.
        /// </summary>
        public void NewDatabase(params string[] args)
        {
            Ui(CloseForms, 60);
            // The program's caches of its one main window (pages, start page, lists) start empty, as in a new process.
            var cache = typeof(Cache.PersistentData);
            foreach (var field in cache.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            cache.TypeInitializer?.Invoke(null, null);
            // So do SystemData's layout events, to which every main window and start page subscribes.
            SystemData.Instance.OnSaveLayout = (a, b) => { };
            SystemData.Instance.OnLoadLayout = (a, b) => { };
            lock (_answers) _answers.Clear();
            lock (_uiErrors) _uiErrors.Clear();
            Dialogs.Clear();
            Server.Reset();
            var db = new BririZaDatabase(false) { Connectionstring = ConnectionString };
            DatabaseOpdatering.UpdateDatabase(db);
            Execute(@"insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (101, 'LikvidStatus', 1, 'Åben'), (140, 'NoteType', 14, 'Kommentar'), (210, 'DIMENSION', 21, 'Note')
                      insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (1, 10, 'Boligselskabet')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (1, 10, '5810', 'Bank')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (1, 10, 'Drift', '5810', 101)
                      insert into Kladdehoved (KladdeHovedId, KladdeNavn, EjetAf) values (1, 'Bank', 'AB')");
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                var insert = new SqlCommand("insert into sysparam (ParamNr, Paramdata) values (5, @Paramdata)", connection);
                insert.Parameters.AddWithValue("@Paramdata", Paramdata($"X{Debitor}\r\nCaption=Servicenr.\r\nSystem\r\n={ServiceNr}\r\n"));
                insert.ExecuteNonQuery();
            }
            SetUpSystemData(args);
            Execute($@"insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber, LinkedAccountId, Currency)
                       values ({SystemData.Instance.ActiveUser.UserId}, 'konto-drift', 'Driftskonto', 'Current', '1234', '0001234567', 1, 'DKK')");
            BankAccountId = Scalar<int>("select DSBankAccountId from DSBankAccount");
            SystemData.Instance.SystemSetting.NoteType = 140;
            SystemData.Instance.SystemSetting.LikvidNoteType = 140;
            SystemData.Instance.SaveSettings(SystemData.Instance.SystemSetting);
            SystemData.Instance.UserSettings.KladdehovedId = 1;
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
            SystemData.Instance.GetGlobalSettings();
        }

        /// <summary>
        /// SystemData as Program.Main leaves it past the licence check (parameters, database, codes,
        /// settings, user handler, licence details with the stand-ins' addresses as the licence's properties
        /// would give them) and as ShowMainProgram leaves it after user AB's login (active user, language
        /// and user settings, settings again). Main's own steps run through the program's code.
        /// </summary>
        public void SetUpSystemData(params string[] args)
        {
            var data = SystemData.Instance;
            data.LogHandler = new BankAfstemning.Utility.Logger.Logger();
            data.ActiveUser = null;
            data.Pars = new Params(new[] { "-connectionstring=" + ConnectionString }.Concat(args).ToArray());
            DoSqlOperator.Register();
            data.HandleStartupParams();
            data.BoligKodeList = new KonvBririZaToolbox.Kode.Koder(data.ValdafenDb.Connectionstring);
            BoligKoder.Reset();
            data.TagList = null;
            data.GetGlobalSettings();
            data.UserHandler = new UserHandler(data.ValdafenDb);
            // LicenseCheck.CheckLicense with a valid licence of the normal program code.
            data.ServiceDetaljer = new ValdafenLicenseDatabase(data.ValdafenDb.Connectionstring).FindServiceDetaljer();
            data.ProgramLicens = BankAfstemning.BankafstemningEnum.LicensType.BankafstemUdvidet;
            data.SetSystemVariables(new[]
            {
                new PropertyModelDb { TypeName = nameof(SystemData.ModuleServiceUrl), Value = ModuleService.BaseAddress },
                new PropertyModelDb { TypeName = nameof(SystemData.ProductionApiUrl), Value = OpenBanking.BaseAddress },
                new PropertyModelDb { TypeName = nameof(SystemData.SandBoxApiUrl), Value = OpenBanking.BaseAddress },
                new PropertyModelDb { TypeName = nameof(SystemData.RedirectPort), Value = FreePort().ToString() }
            });
            var licensData = "bririza_sandbox-YOUR_CLIENT_ID|YOUR_CLIENT_SECRET";
            data.UseTestApi = licensData.StartsWith("bririza_sandbox");
            data.ViiaClientId = licensData.Split('|')[0];
            data.ViiaClientSecret = licensData.Split('|')[1];
            CallProgram("HandleListenPort");
            // ShowMainProgram: user server, login, language, settings and notifications.
            data.StartState = BankAfstemning.BankafstemningEnum.StartStates.MainForm;
            data.UsdServerHandler = new KonvBririZaToolbox.Login.UsdServer(data.DbId);
            Assert.Equal(0, LicenseCheck.ValidateLogin(UserInit, "kode"));
            CallProgram("SetLanguage");
            data.GetGlobalSettings();
            Program.GetProperty("WindowsNotificationClass").SetValue(null, new UiHelper.NotificationClass("bankafstemning", data.ProgramIconBase64));
            Program.GetProperty("SplashForm").SetValue(null, null);
            Program.GetProperty("InformationForm").SetValue(null, null);
        }

        private static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Connects user AB's bank on the open-banking stand-in as the add-account dialog does: the consent
        /// url, the code of its redirect, GetTokenFromCodeViia (AB's tokens are stored in DSUser).
        /// </summary>
        public void ConnectBank()
        {
            var data = SystemData.Instance;
            var api = new ApiGateway.ViiaApi(data.ValdafenDb, data.ActiveUser, new BankAccountList(data.ValdafenDb), data.ViiaClientId,
                data.ViiaClientSecret, data.ServiceDetaljer, data.UseTestApi, data.ProductionApiUrl, data.SandBoxApiUrl, data.RedirectUrl, data.RedirectPort);
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(api.RequestAuthenticationUrl("ab@example.dk", data.ActiveUser.ConsentId));
            request.AllowAutoRedirect = false;
            using (var response = request.GetResponse())
            {
                var location = response.Headers[System.Net.HttpResponseHeader.Location];
                api.GetTokenFromCodeViia(location.Substring(location.IndexOf("code=", StringComparison.Ordinal) + 5));
            }
            Assert.False(string.IsNullOrEmpty(Scalar<string>($"select LoginToken from DSUser where DSUserId = {data.ActiveUser.UserId}")));
        }

        /// <summary>sysparam's Paramdata: two integers, two skipped texts and the settings text (length and UTF-8 bytes).</summary>
        public static byte[] Paramdata(string settings)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(1);
            writer.Write(2);
            foreach (var bytes in new[] { "a", "b", settings }.Select(Encoding.UTF8.GetBytes))
            {
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            return stream.ToArray();
        }

        public void Execute(string sql) => BririZaDatabase.DoExecute(new SqlConnection(ConnectionString), sql, true);

        public T Scalar<T>(string sql) => BririZaDatabase.DoSql<T>(new SqlConnection(ConnectionString), sql, true);

        /// <summary>The first column of each row of a query.</summary>
        public List<T> Column<T>(string sql) =>
            BririZaDatabase.GetData(new SqlConnection(ConnectionString), sql, r => (T)r.GetValue(0), true);

        // ---------------------------------------------------------------- the UI thread

        /// <summary>
        /// Runs the function on the UI thread and waits for it. Exceptions of the function, of event
        /// handlers run meanwhile (Application.ThreadException) and modal dialogs that no answer was
        /// queued for (closed with Cancel) fail the call. After the timeout the open modal dialogs are
        /// closed and the call fails.
        /// </summary>
        public T Ui<T>(Func<T> function, int timeoutSeconds = 120)
        {
            if (Thread.CurrentThread == _uiThread)
                return function();
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            var unexpected = Dialogs.Count;
            _invoker.BeginInvoke((MethodInvoker)(() =>
            {
                try { result = function(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }));
            if (!done.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
            {
                _invoker.BeginInvoke((MethodInvoker)(() =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.DialogResult = DialogResult.Cancel;
                }));
                done.Wait(TimeSpan.FromSeconds(10));
                throw new TimeoutException("The UI call did not end; dialogs: " + string.Join("; ", Dialogs));
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            List<Exception> errors;
            lock (_uiErrors)
            {
                errors = _uiErrors.ToList();
                _uiErrors.Clear();
            }
            if (errors.Count > 0)
                throw new AggregateException("Exceptions on the UI thread", errors);
            var unanswered = Dialogs.Skip(unexpected).Where(d => !d.Answered).ToList();
            if (unanswered.Count > 0)
                throw new InvalidOperationException("Dialogs shown that no answer was queued for: " + string.Join("; ", unanswered));
            return result;
        }

        public void Ui(Action action, int timeoutSeconds = 120) => Ui<object>(() => { action(); return null; }, timeoutSeconds);

        /// <summary>Lets the UI thread run its message loop until the condition (checked on it) holds.</summary>
        public void WaitUntil(Func<bool> condition, int timeoutSeconds = 60)
        {
            var end = DateTime.Now.AddSeconds(timeoutSeconds);
            while (!Ui(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The condition did not come true");
                Thread.Sleep(100);
            }
        }

        private void CloseForms()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Modal)
                    form.DialogResult = DialogResult.Cancel;
                else
                    form.Dispose();
            }
            _seen.Clear();
        }

        // ---------------------------------------------------------------- dialogs

        /// <summary>
        /// Queues the answer to the next modal dialog of type TForm: the action sets its values and its
        /// DialogResult (which closes it), or clicks its buttons. Answers are taken in order, each once.
        /// </summary>
        public void Answer<TForm>(Action<TForm> answer) where TForm : Form =>
            Answer(f => f is TForm, f => answer((TForm)f));

        public void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            lock (_answers) _answers.Add(Tuple.Create(match, answer));
        }

        /// <summary>Answers the next message box (KonvUiToolbox.Dialogs, MessageBox.Show) with the result.</summary>
        public void AnswerMessage(DialogResult result) => Answer(IsMessageBox, f => f.DialogResult = result);

        public static bool IsMessageBox(Form form) => form.GetType().Name == "MessageBoxForm";

        private void AnswerDialogs()
        {
            // A dialog component shows the same form again (a file dialog, for one): it is a new dialog then.
            _seen.RemoveWhere(f => !f.Visible);
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || !_seen.Add(form))
                    continue;
                Tuple<Func<Form, bool>, Action<Form>> answer;
                lock (_answers)
                {
                    answer = _answers.FirstOrDefault(a => a.Item1(form));
                    _answers.Remove(answer);
                }
                var shown = new ShownDialog
                {
                    Type = form.GetType().Name,
                    Caption = form.Text,
                    Message = IsMessageBox(form) ? (string)Field<object>(form, "msgbox_text") : null,
                    Answered = answer != null
                };
                Dialogs.Add(shown);
                if (answer != null)
                    answer.Item2(form);
                else
                {
                    // Where the program opened it: the program's frames under the modal loop.
                    shown.Where = string.Join(" < ", new System.Diagnostics.StackTrace().GetFrames()
                        .Select(f => f.GetMethod()).Where(m => m.DeclaringType?.Namespace?.StartsWith("BankAfstemning") == true && m.DeclaringType.Namespace != "BankAfstemningUI.Tests")
                        .Select(m => m.DeclaringType.Name + "." + m.Name));
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        // ---------------------------------------------------------------- the program's forms

        /// <summary>
        /// MainForm as ShowMainProgram starts it (splash screen, then the form, hidden, under the
        /// message loop), shown, with its start timer run. Call it outside Ui.
        /// </summary>
        public MainForm ShowMainForm() => Ui(() =>
        {
            CallProgram("SetInfo", Properties.Resources.Program_Main_Starter_hovedprogram___);
            var form = new MainForm { Visible = false };
            form.Show();
            var timer = Field<System.Windows.Forms.Timer>(form, "startupTimer");
            if (timer.Enabled)
                Call(form, "startupTimer_Tick", timer, EventArgs.Empty);
            return form;
        });

        /// <summary>Raises ItemClick of the bar or ribbon item in the field of that name, as a click on it does.</summary>
        public void Click(object owner, string itemField) => Ui(() => Field<BarItem>(owner, itemField).PerformClick());

        /// <summary>A private static method of Program (HandleAuto, SetInfo, ...).</summary>
        public static object CallProgram(string method, params object[] args)
        {
            try
            {
                return Program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Program.Main with the arguments, on the UI thread as the program's own thread.</summary>
        public void RunMain(params string[] args) => Ui(() => CallProgram("Main", new object[] { args }));

        /// <summary>A field (a control, a ribbon item, ...) of the object or its base classes, by name.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Calls a method (an event handler, ...) of the object by name; exceptions come out unwrapped.</summary>
        public static object Call(object owner, string method, params object[] args)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                if (found == null)
                    continue;
                try
                {
                    return found.Invoke(owner, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new MissingMethodException(owner.GetType().Name, method);
        }
    }

    public class ShownDialog
    {
        public string Type, Caption, Message, Where;
        public bool Answered;

        public override string ToString() => $"{Type} '{Caption}' {Message}" + (Where == null ? "" : " (from " + Where + ")");
    }
}
