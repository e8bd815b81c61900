using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using WS_SERVER_CLIENTE;

namespace VodaPclib
{
    /// <summary>
    /// The shop list (daticentri) and the statements that go to every shop's database.
    /// </summary>
    public class DB_Utility
    {
        string ip = "";
        DataTable elenco_negozi = null;

        public DB_Utility(string ip)
        {
            this.ip = ip;
        }

        public DB_Utility(string ip, DataTable elenco_negozi)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// Without a list, reads daticentri (all shops when ragsoc is ""); with one, copies its
        /// rows of that company.
        /// </summary>
        public DataTable dammi_elenco_negozi_ByRagsoc(string ragsoc, DataTable elenco)
        {
            if (elenco == null)
                return leggi("daticentri", "npuntocassa", ip, "select * from daticentri where @ragsoc='' or ragionesociale=@ragsoc order by numcodice", "@ragsoc", ragsoc);
            DataTable dt = elenco.Clone();
            foreach (DataRow r in elenco.Rows)
                if (ragsoc.Equals("") || ragsoc.Equals(r["ragionesociale"] + ""))
                    dt.ImportRow(r);
            return dt;
        }

        /// <summary>
        /// Runs the statement in the database of every shop of the list; a shop that can't be
        /// reached doesn't stop the others.
        /// </summary>
        public void scriviSqlInLocale(string sql)
        {
            if (elenco_negozi == null) return;
            foreach (DataRow r in elenco_negozi.Rows)
            {
                try
                {
                    esegui(r["nomedb"] + "", r["iplocal"] + "", sql);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Leaves the statement in sql_remoti for the shop server at ip to pick up.
        /// </summary>
        public void scriviInSql(string sql, MySqlConnection connection, string ip)
        {
            MySqlCommand cmd = connection.CreateCommand();
            cmd.CommandText = "insert into sql_remoti(ip,istruzione,data) values(@ip,@istruzione,now())";
            cmd.Parameters.AddWithValue("@ip", ip);
            cmd.Parameters.AddWithValue("@istruzione", sql);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Shop databases are read with Allow Zero Datetime, so their dates come as MySqlDateTime,
        /// which no client can read back: they become DateTime.
        /// </summary>
        public static DataTable date_in_datetime(DataTable dt)
        {
            foreach (DataColumn c in dt.Columns.Cast<DataColumn>().ToList())
                if (c.DataType == typeof(MySqlDateTime))
                    new SuiteMobile("").ConvertColumnType(dt, c.ColumnName, typeof(DateTime));
            return dt;
        }

        static MySqlCommand comando(MySqlConnection connessione, string sql, object[] parametri)
        {
            MySqlCommand cmd = connessione.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < parametri.Length; i += 2)
                cmd.Parameters.AddWithValue(parametri[i].ToString(), parametri[i + 1]);
            return cmd;
        }

        /// <summary>
        /// Reads sql from database db at ip into a table named nome; the parameters come as
        /// name, value pairs.
        /// </summary>
        public static DataTable leggi(string nome, string db, string ip, string sql, params object[] parametri)
        {
            DataTable dt = new DataTable(nome);
            MySqlConnection connessione = new Connessione("").connessione(db, ip);
            new MySqlDataAdapter(comando(connessione, sql, parametri)).Fill(dt);
            connessione.Dispose();
            return date_in_datetime(dt);
        }

        public static object valore(string db, string ip, string sql, params object[] parametri)
        {
            MySqlConnection connessione = new Connessione("").connessione(db, ip);
            object ret = comando(connessione, sql, parametri).ExecuteScalar();
            connessione.Dispose();
            return ret;
        }

        /// <summary>
        /// Runs sql in database db at ip and returns the rows it changed.
        /// </summary>
        public static int esegui(string db, string ip, string sql, params object[] parametri)
        {
            MySqlConnection connessione = new Connessione("").connessione(db, ip);
            int righe = comando(connessione, sql, parametri).ExecuteNonQuery();
            connessione.Dispose();
            return righe;
        }
    }
}
