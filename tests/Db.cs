using System.Data;
using System.IO;
using System.Web;
using MySql.Data.MySqlClient;
using WS_SERVER_CLIENTE;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Calls Service1 as the host does, on the data of tests/dati.sql.</summary>
public static class Db
{
    static Db()
    {
        // MySql.Data's configuration must load before HttpContext is first set (Mono).
        new Connessione("3306").connessione().Dispose();
        // Lets System.Web find its configuration, as it does in the host, once HttpContext is set.
        System.AppDomain.CurrentDomain.SetData(".appVPath", "/");
        System.AppDomain.CurrentDomain.SetData(".appPath", System.AppDomain.CurrentDomain.BaseDirectory);
    }

    public static Service1 Servizio()
    {
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost:8080/Service1.asmx", ""), new HttpResponse(TextWriter.Null));
        return new Service1();
    }

    public static object Valore(string sql)
    {
        using (MySqlConnection c = new Connessione("3306").connessione())
        {
            MySqlCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }
    }

    public static DataTable Tabella(byte[] compresso, int n = 0)
    {
        return CompressData.CompressData.DecompressData(compresso).Tables[n];
    }

    public static byte[] Negozi(params int[] codici)
    {
        DataTable dt = new DataTable("negozi");
        dt.Columns.Add("carscarkey");
        foreach (int c in codici) dt.Rows.Add(c);
        DataSet ds = new DataSet();
        ds.Tables.Add(dt);
        return CompressData.CompressData.CompressDataset(ds);
    }
}
