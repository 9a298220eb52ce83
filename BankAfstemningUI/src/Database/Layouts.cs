/*
 * Saves, lists, loads and deletes DevExpress GridView layouts as rows of DsVinduesOpsaetning,
 * keyed by program, form name, grid name, Bruger and Navn, with the serialized layout in Settings.
 * Bruger carries the scope: empty for a common layout, "G:" plus a group id for a group layout,
 * otherwise a user name. Layout turns a stored Bruger into a LayoutLevel through its User setter
 * and back through GetUserSaveString. Every database method builds a fresh BririZaDatabase from
 * the stored connection string, opens it and closes it in a finally block. Saving runs two
 * statements on one connection: insert the key row if missing, then update its Settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using BankAfstemningUI.Properties;
using DevExpress.XtraGrid.Views.Grid;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.Database;

public class Layouts
{
    /// <summary>
    /// Only its Connectionstring is read; each operation opens its own connection from it.
    /// </summary>
    private readonly BririZaDatabase _unikdb;

    public Layouts(BririZaDatabase valdafenDb)
    {
        _unikdb = valdafenDb;
    }

    /// <summary>
    /// Serializes the view into memory and stores it; ispublic saves it as a common layout with an
    /// empty Bruger whatever bruger holds.
    /// </summary>
    public void SaveLayout(GridView view, string programNavn, string classname, string gridnavn, string name, string bruger, bool ispublic = false)
    {
        using (var stream = new MemoryStream())
        {
            view.SaveLayoutToStream(stream);
            SaveSetting(stream, programNavn, classname, gridnavn, name, bruger, ispublic);
        }
    }

    /// <summary>
    /// Stores the layout under the scope given by layout.Level; a null layout saves nothing.
    /// </summary>
    public void SaveLayout(GridView view, string programNavn, string classname, string gridnavn, string name, string bruger, int userGroup, Layout layout)
    {
        if (layout == null) return;

        using (var stream = new MemoryStream())
        {
            view.SaveLayoutToStream(stream);
            SaveSetting(stream, programNavn, classname, gridnavn, name, bruger, userGroup, layout);
        }
    }

    /// <summary>
    /// The insert-if-missing statement creates the key row without Settings, and the update then
    /// fills Settings, so the first statement alone would leave no layout data.
    /// </summary>
    public void SaveSetting(Stream stream, string programNavn, string classname, string gridnavn, string name, string bruger, int userGroup, Layout layout)
    {
        if (layout == null) return;

        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();
        try
        {

            using (SqlCommand command = new SqlCommand(GetSaveLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                // The same scope string is bound in both statements so the update reaches the row
                // the insert guarantees: empty for Common, "G:7" for group 7, otherwise bruger.
                command.Parameters.AddWithValue("@bruger", layout.GetUserSaveString(bruger, userGroup));
                command.Parameters.AddWithValue("@navn", name);

                command.ExecuteNonQuery();
            }
     
            // Rewinds the stream before binding it, because SaveLayoutToStream leaves its position
            // at the end and the parameter is read from the current position.
            stream.Position = 0;

            using (SqlCommand command = new SqlCommand(GetUpdateLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                command.Parameters.AddWithValue("@bruger", layout.GetUserSaveString(bruger, userGroup));
                command.Parameters.AddWithValue("@navn", name);
                command.Parameters.AddWithValue("@layoutsettings", stream);

                command.ExecuteNonQuery();
            }
        }
        finally
        {
            db.DbConnection.Close();
        }
    }

    /// <summary>
    /// A null bruger is stored as empty, which later reads back as a common layout, the same as
    /// ispublic.
    /// </summary>
    public void SaveSetting(Stream stream, string programNavn, string classname, string gridnavn, string name, string bruger, bool ispublic)
    {
        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();
        try
        {

            using (var command = new SqlCommand(GetSaveLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                command.Parameters.AddWithValue("@bruger", ispublic ? string.Empty : bruger ?? string.Empty);
                command.Parameters.AddWithValue("@navn", name);

                command.ExecuteNonQuery();
            }

            stream.Position = 0;

            using (var command = new SqlCommand(GetUpdateLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                command.Parameters.AddWithValue("@bruger", ispublic ? string.Empty : bruger ?? string.Empty);
                command.Parameters.AddWithValue("@navn", name);
                command.Parameters.AddWithValue("@layoutsettings", stream);

                command.ExecuteNonQuery();
            }
        }
        finally
        {
            db.DbConnection.Close();
        }
    }

    /// <summary>
    /// Returns true only when a non-empty stored layout was found; with a null view nothing is
    /// restored but true is still returned.
    /// </summary>
    public bool LoadLayout(GridView view, string programNavn, string classname, string gridnavn, string name, string bruger)
    {
        var stream = LoadSetting(programNavn, classname, gridnavn, name, bruger);
        if (stream != null && stream.Length > 0)
        {
            view?.RestoreLayoutFromStream(stream);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads by the layout's row id instead of by name and scope; a null layout gives false.
    /// </summary>
    public bool LoadLayout(GridView view, string programNavn, Layout layout )
    {
        if (layout == null) return false;

        var stream = LoadSetting(programNavn, layout.LayoutId);
        if (stream != null && stream.Length > 0)
        {
            view?.RestoreLayoutFromStream(stream);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads Settings from the first matching row, or returns null when none matches. Through
    /// GetLayout, rows whose Bruger is empty or null match alongside the user's own, so a common
    /// layout can come back for a user who has none.
    /// </summary>
    public Stream LoadSetting(string programNavn, string classname, string gridnavn, string name, string bruger)
    {
        Stream stream = null;
        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();
        try
        {

            using (var command = new SqlCommand(GetLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                command.Parameters.AddWithValue("@bruger", bruger ?? string.Empty);
                command.Parameters.AddWithValue("@navn", name);

                var r = command.ExecuteReader();
                if (r.Read())
                {
                    stream = r.GetStream(0);
                    // Position is set to 0 so the caller reads the layout from its first byte.
                    stream.Position = 0;
                }
            }
        }
        finally
        {
            db.DbConnection.Close();
        }

        return stream;
    }

    /// <summary>
    /// Selects by DsVinduesOpsaetningId, still restricted to programNavn, so an id from another
    /// program returns null.
    /// </summary>
    public Stream LoadSetting(string programNavn, int dsVinduesOpsaetningId)
    {
        Stream stream = null;
        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();
        try
        {

            using (var command = new SqlCommand(GetLayoutFromId(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@dsVinduesOpsaetningId", dsVinduesOpsaetningId);

                var r = command.ExecuteReader();
                if (r.Read())
                {
                    stream = r.GetStream(0);
                    stream.Position = 0;
                }
            }
        }
        finally
        {
            db.DbConnection.Close();
        }

        return stream;
    }

    private string GetUpdateLayout()
    {
            
        var sql = new StringBuilder();
        sql.AppendLine("Update DsVinduesOpsaetning");
        sql.AppendLine("Set Settings = @layoutsettings");
        sql.AppendLine(" where Program = @program");
        sql.AppendLine(" and FormNavn = @formnavn");
        sql.AppendLine(" and GridNavn = @gridnavn");
        sql.AppendLine(" and coalesce(Bruger, @bruger) =  @bruger");
        sql.AppendLine(" and Navn = @navn");
        return sql.ToString();
    }

    /// <summary>
    /// Inserts only when no row with the same program, name, form, grid and scope exists, using the
    /// same Bruger test as the update, so repeated saves reuse one row per key.
    /// </summary>
    private string GetSaveLayout()
    {
        var sql = new StringBuilder();
        sql.AppendLine("if not exists (select * from DsVinduesOpsaetning (NOLOCK) where Program = @program and Navn = @navn and  FormNavn = @formnavn and  GridNavn = @gridnavn and coalesce(Bruger, @bruger) = @bruger)");
        sql.AppendLine("begin");
        sql.AppendLine("insert into DsVinduesOpsaetning");
        sql.AppendLine("( Program, Navn, FormNavn, GridNavn, Bruger)");
        sql.AppendLine("values(@program, @navn, @formnavn,@gridnavn,@bruger)");
        sql.AppendLine(" end ");
        return sql.ToString();
    }

    /// <summary>
    /// Deletes one row by id, scoped to the program so an id belonging to another program deletes
    /// nothing.
    /// </summary>
    public static string GetSletLayout()
    {
        var sql = new StringBuilder();
        sql.AppendLine("delete from DsVinduesOpsaetning");
        sql.AppendLine(" where Program = @program");
        sql.AppendLine(" and DsVinduesOpsaetningId = @dsVinduesOpsaetningId");
        return sql.ToString();
    }

    private string GetSelectLayouts()
    {
        var sql = new StringBuilder();
        sql.AppendLine("select");
        sql.AppendLine("Navn, Bruger, DsVinduesOpsaetningId");
        sql.AppendLine("from DsVinduesOpsaetning (NOLOCK)");
        sql.AppendLine(" where Program = @program");
        sql.AppendLine(" and FormNavn = @formnavn");
        sql.AppendLine(" and GridNavn = @gridnavn");
        sql.AppendLine(" and coalesce(Bruger,'') in ('',@bruger, @group)");
        sql.AppendLine("Order by Navn");
        return sql.ToString();
    }

    private string GetLayoutFromId()
    {
        var sql = new StringBuilder();
        sql.AppendLine("select");
        sql.AppendLine("Settings");
        sql.AppendLine("from DsVinduesOpsaetning (NOLOCK)");
        sql.AppendLine(" where Program = @program");
        sql.AppendLine(" and DsVinduesOpsaetningId = @dsVinduesOpsaetningId");
        return sql.ToString();
    }
        
    /// <summary>
    /// Both coalesce tests accept an empty column, a null one or an exact match. For the name
    /// "Std", rows with Navn "" or null are returned as well as "Std".
    /// </summary>
    private string GetLayout()
    {
        var sql = new StringBuilder();
        sql.AppendLine("select");
        sql.AppendLine("Settings");
        sql.AppendLine("from DsVinduesOpsaetning (NOLOCK)");
        sql.AppendLine(" where Program = @program");
        sql.AppendLine(" and FormNavn = @formnavn");
        sql.AppendLine(" and GridNavn = @gridnavn");
        sql.AppendLine(" and coalesce(Bruger, @bruger) in ('',@bruger)");
        sql.AppendLine(" and coalesce(Navn, @navn) in ('',@navn)");
        return sql.ToString();
    }

    /// <summary>
    /// Builds one Layout per listed row, skipping rows with a null or blank Navn. The group
    /// parameter uses the same "G:{id}" form that GetUserSaveString writes.
    /// </summary>
    public List<Layout> GetLayoutList(string programNavn, string classname, string gridnavn, string bruger, int groupId)
    {
        var ret = new List<Layout>();

        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();

        try
        {
            using (var command = new SqlCommand(GetSelectLayouts(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@formnavn", classname);
                command.Parameters.AddWithValue("@gridnavn", gridnavn);
                command.Parameters.AddWithValue("@bruger", bruger ?? string.Empty);
                command.Parameters.AddWithValue("@group", string.Format("G:{0}", groupId));

                var r = command.ExecuteReader();
                while (r.Read())
                {
                    var name = Convert.IsDBNull(r[0]) ? null : r.GetFieldValue<string>(0);
                    string brugernavn = null;
                    if (!Convert.IsDBNull(r[1]))
                    {
                        brugernavn = r.GetFieldValue<string>(1);
                    }

                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // Setting User from the Bruger column derives Level; a null Bruger becomes
                        // Common.
                        var layout = new Layout() { Name = name, User = brugernavn, LayoutId = r.GetFieldValue<int>(2) };
                        ret.Add(layout);
                    }
                }
            }
        }
        finally
        {
            db.DbConnection.Close();
        }

        return ret;
    }

    /// <summary>
    /// Deletes the row with the given id when it belongs to programNavn; an id with no row affects
    /// nothing and raises no error.
    /// </summary>
    public void DeleteLayout(string programNavn, int dsVinduesOpsaetningId)
    {
        var db = new BririZaDatabase(false) { Connectionstring = _unikdb.Connectionstring };
        db.DbConnection.Open();
        try
        {

            using (SqlCommand command = new SqlCommand(GetSletLayout(), db.DbConnection))
            {
                command.Parameters.AddWithValue("@program", programNavn);
                command.Parameters.AddWithValue("@dsVinduesOpsaetningId", dsVinduesOpsaetningId);

                command.ExecuteNonQuery();
            }
        }
        finally
        {
            db.DbConnection.Close();
        }
    }
}

/// <summary>
/// Describes one stored layout: its row id, its name and its scope level, as listed by
/// GetLayoutList and used by the id-based load and the Layout-based save.
/// </summary>
public class Layout : IComparable
{
    public int LayoutId { get; set; }
    public string Name { get; set; }
    public LayoutLevel Level { get; set; }
    /// <summary>
    /// Common and Group layouts are shown through resource format strings with the name inserted;
    /// user layouts show the bare name.
    /// </summary>
    public override string ToString()
    {
        if (Level == LayoutLevel.Common)
        {
            return string.Format(Resources.Layout_ToString__0___falles_, Name);
        }
        if (Level == LayoutLevel.Group)
        {
            return string.Format(Resources.Layout_Group, Name);
        }

        return Name;
    }

    /// <summary>
    /// Orders by Name with ordinal, case-sensitive comparison; any object that is not a Layout,
    /// including null, compares as equal (0).
    /// </summary>
    public int CompareTo(Object obj)
    {
        var l = obj as Layout;
        if (l != null)
        {
            return string.Compare(Name, l.Name, StringComparison.Ordinal);
        }

        return 0;
    }

    /// <summary>
    /// Turns Level back into the stored Bruger value: empty for Common, "G:" plus userGroup for
    /// Group (userGroup 12 gives "G:12"), and the given user otherwise. It is the inverse of the
    /// User setter.
    /// </summary>
    public string GetUserSaveString(string user,int userGroup)
    {
        switch (Level)
        {
            case LayoutLevel.Common:
                return string.Empty;
            case LayoutLevel.Group:
                return $"G:{userGroup}";
            default:
                return user;
        }
    }

    /// <summary>
    /// Write-only: it keeps no user name and only sets Level. Blank or null means Common, a "G:"
    /// prefix in any letter case means Group, and anything else means User; for example "g:3" gives
    /// Group and "abc" gives User.
    /// </summary>
    public string User
    {
        set
        {
            
            if (string.IsNullOrWhiteSpace(value))
            {
                Level = LayoutLevel.Common;
            }
            else if (value.StartsWith("G:", StringComparison.CurrentCultureIgnoreCase))
            {
                Level = LayoutLevel.Group;
            }
            else
            {
                Level = LayoutLevel.User;
            }
        }
    }
}
