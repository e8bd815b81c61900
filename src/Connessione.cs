/*
 * Opens MySQL connections and returns them already open, after running SET NAMES utf8 on each. One
 * overload targets a fixed database on localhost at the port given to the constructor. The other
 * targets any database and host, and accepts a port appended to the host. The caller owns every
 * returned connection and must dispose it.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;

namespace WS_SERVER_CLIENTE
{
    public class Connessione
    {
        /// <summary>
        /// Port given to the constructor; both overloads use it unless the host string carries its
        /// own port.
        /// </summary>
        string config_port = "";

        public Connessione(string port)
        {
            try
            {
                config_port = port;
            }
            catch (Exception ex) { }
        }

        public MySqlConnection connessione()
        {
            string porta = config_port;
            string indirizzo = "localhost";


            string connectionString = "SERVER=" + indirizzo + ";port=" + config_port + ";" + "DATABASE=" + "npuntocassa" + ";UID=db_user;PASSWORD=CHANGE_ME;Charset=utf8;";
            MySqlConnection connection = new MySqlConnection(connectionString);
            // A failure in Open propagates unchanged; only a failure of the charset command below
            // is caught, disposed and rethrown.
            connection.Open();
            try
            {
                MySqlCommand myCommand = connection.CreateCommand();
                myCommand.CommandText = "SET NAMES utf8;";
                myCommand.ExecuteNonQuery();
            }
            catch (Exception)
            {
                connection.Dispose();
                throw;
            }

            return connection;
        }

        public MySqlConnection connessione(string db,string ip)
        {
            string porta = config_port;
            // A host such as "srv:3307" becomes ip "srv" and porta "3307"; without a colon the
            // configured port is kept.
            if (ip.Contains(":"))
            {
                string[] parti = ip.Split(':');
                if (parti.Length > 0)
                {
                    ip = parti[0];
                    porta = parti[1];
                }
            }
            MySqlConnection connection = null;
            try
            {
                // pooling=false makes each Dispose close the physical link, and Allow Zero
                // Datetime lets zero dates be read instead of failing.
                string connectionString = "SERVER=" + ip + ";port=" + porta + ";" + "DATABASE=" + db + ";UID=db_user;PASSWORD=CHANGE_ME;Charset=utf8;pooling=false;Allow Zero Datetime=true";

                connection = new MySqlConnection(connectionString);
                connection.Open();
                MySqlCommand myCommand = connection.CreateCommand();
                myCommand.CommandText = "SET NAMES utf8;";
                myCommand.ExecuteNonQuery();
                return connection;
            }
            catch (Exception ex) {
                connection?.Dispose();
                // Any failure, whether in opening or in the charset command, reaches the caller as
                // this message naming the host and database.
                throw new Exception("IMPOSSIBILE COLLEGARMI ALL'INDIRIZZO " + ip + ", DB=" + db);
            }
        }
    }
}
