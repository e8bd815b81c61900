/*
 * Exposes database-backed web methods for contacts, invoices, giftcards, stock availability,
 * IMEIs, targets and sales. Each call opens its own MySQL connection through Connessione built
 * from config_port, or hands an address string derived from ip_server and config_port to a helper
 * class. Per-store methods first read the store's row from daticentri, then open a second
 * connection with that row's nomedb and iplocal values. Results go back as a DataTable, a plain
 * DataSet, or a byte array from CompressData.CompressDataset. dammi_dispo_articolo calls
 * controlla_prenotabile once per online store to decide whether that store's IMEIs are reservable.
 */
using System;
using System.Web;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using MySql.Data.MySqlClient;
using CompressData;
using VodaPclib;

namespace WS_SERVER_CLIENTE
{
    /// <summary>
    /// One instance carries the port chosen at construction, and every method reads it again on
    /// each call rather than caching connections.
    /// </summary>
    public class SuiteMobile
    {
        /// <summary>
        /// Port passed to the constructor; every Connessione is built from it, and the
        /// password-gated methods append it to ip_server whenever it is non-empty.
        /// </summary>
        string config_port = "";

        /// <summary>
        /// Stays "localhost" for the default port 3306; for any other port the constructor sets it
        /// to "localhost:" plus that port.
        /// </summary>
        string ip_server = "localhost";
        /// <summary>
        /// Static, so one lock object is shared by every instance and request in the process,
        /// serializing the log-file append in salva_nuovo_articolo_usato.
        /// </summary>
        internal static readonly object log_lock = new object();
        /// <summary>
        /// A port of "3306" leaves ip_server at "localhost"; "3307" makes it "localhost:3307"; a
        /// null port throws inside the try and is swallowed, leaving ip_server unchanged.
        /// </summary>
        public SuiteMobile(string port)
        {
            try
            {
                config_port = port;
                if (!config_port.Equals("3306"))
                    ip_server = "localhost:" + config_port;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Looks up the stored file path for the invoice row matching id and idcentro, then returns
        /// the whole file's bytes.
        /// </summary>
        [WebMethod]
        public byte[] dammi_pdf_fattura_jit(string id, string idcentro)
        {
            string urlpdf = "";
            var myConnection = new Connessione(config_port).connessione();
            var sql_pdf = "select pdf from fatture_jit where id=@id and idcentro=@idcentro";
            MySqlCommand mycommand = myConnection.CreateCommand();
            mycommand.CommandText = sql_pdf;
            mycommand.Parameters.AddWithValue("@id", id);
            mycommand.Parameters.AddWithValue("@idcentro", idcentro);
            MySqlDataReader Reader = mycommand.ExecuteReader();
            while (Reader.Read())
            {
                // When several rows match, the last one read wins; a NULL column becomes "", and
                // File.Open then throws on that empty path instead of returning an empty array.
                urlpdf = Convert.IsDBNull(Reader["pdf"]) ? "" : Convert.ToString(Reader["pdf"]);
            }
            Reader.Close();
            myConnection.Dispose();
            // The reader is opened read-only and closed after one read; no using block, so an
            // exception between open and Close leaves the handle to the garbage collector.
            BinaryReader br = new BinaryReader(File.Open(urlpdf, FileMode.Open, FileAccess.Read));
            br.BaseStream.Position = 0;
            // Convert.ToInt32 throws OverflowException for files longer than int.MaxValue bytes,
            // so files must stay under about 2 GB.
            byte[] pdf = br.ReadBytes(Convert.ToInt32(br.BaseStream.Length));
            br.Close();
            return pdf;

        }
        /// <summary>
        /// Searches contacts by exactly one key, in priority order: loyalty card, then mobile
        /// number, then tax or VAT code. With no key it returns an empty table that still has the
        /// columns.
        /// </summary>
        [WebMethod]
        public byte[] dammi_contatti_centralizzati(string numtelefono, string codicefiscale, int idcentro)
        {
            string tessera_fedelta = "";
            // A phone argument carrying the "$TF$" marker is really a loyalty card number; e.g.
            // "$TF$123" becomes card "123" with the phone cleared, so the card branch is taken.
            if (numtelefono.Contains("$TF$"))
            {
                // Replace strips every occurrence of the marker, not only a leading one.
                tessera_fedelta = numtelefono.Replace("$TF$", "");
                numtelefono = "";
            }
            DataTable dt = new DataTable();
            var myconnection = new Connessione(config_port).connessione();
            // The WHERE clause gets exactly one condition; the final " false" branch makes the
            // query match nothing when all three keys are empty.
            var sqlSelect = "select * from contatti where ";
            if (!tessera_fedelta.Equals(""))
                sqlSelect += " fidelity_card=@tessera";
            else if (!numtelefono.Equals(""))
                sqlSelect += "cellulare=@cellulare";
            else if (!codicefiscale.Equals(""))
                sqlSelect += " (pi=@codicefiscale or cf=@codicefiscale) ";
            else
                sqlSelect += " false";
            // All three parameters are bound whatever branch was chosen, so the one the SQL
            // references is always present.
            MySqlDataAdapter mysqlDA = new MySqlDataAdapter(sqlSelect, myconnection);
            mysqlDA.SelectCommand.Parameters.AddWithValue("@tessera", tessera_fedelta);
            mysqlDA.SelectCommand.Parameters.AddWithValue("@cellulare", numtelefono);
            mysqlDA.SelectCommand.Parameters.AddWithValue("@codicefiscale", codicefiscale);
            mysqlDA.Fill(dt);
            myconnection.Dispose();
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            // The table is wrapped in a DataSet because CompressDataset takes a DataSet; the
            // caller gets one table back.
            return CompressData.CompressData.CompressDataset(ds);
        }


        /// <summary>
        /// Returns the single contact matching id and idcentro, compressed the same way as
        /// dammi_contatti_centralizzati.
        /// </summary>
        [WebMethod]
        public byte[] dammi_contatto(string id, string idcentro)
        {
            DataTable dt = new DataTable();
            var myconnection = new Connessione(config_port).connessione();
            var sqlSelect = "select * from contatti where id=@id and idcentro=@idcentro";
            MySqlDataAdapter mysqlDA = new MySqlDataAdapter(sqlSelect, myconnection);
            mysqlDA.SelectCommand.Parameters.AddWithValue("@id", id);
            mysqlDA.SelectCommand.Parameters.AddWithValue("@idcentro", idcentro);
            mysqlDA.Fill(dt);
            myconnection.Dispose();
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return CompressData.CompressData.CompressDataset(ds);
        }

        /// <summary>
        /// Returns 1 when the store counts as reservable and -1 when it does not. Fresh syncs on
        /// both sides give 1 at once; a stale server sync gives -1 at once; only a fresh server
        /// sync with a stale store sync reaches the opening-hours queries.
        /// </summary>
        [WebMethod]
        public int controlla_prenotabile(string idcentro, DateTime ultima_sincro_server, DateTime ultimasincro_pdv)
        {
            int prenotabile = -1;
            // Both timestamps must be newer than five minutes ago on this machine's clock; e.g. at
            // 10:00, server 9:58 and store 9:58 give 1, while store 9:50 falls through to the
            // checks below.
            if (DateTime.Now.AddMinutes(-5) < ultima_sincro_server && DateTime.Now.AddMinutes(-5) < ultimasincro_pdv)
                prenotabile = 1;
            else
            {
                //se l'ultima sincro server è più vecchia di 5 minuti il pdv non è prenotabile
                if (DateTime.Now.AddMinutes(-5) >= ultima_sincro_server)
                    return -1;

                // The connection is opened only on this path, where the server sync is fresh and
                // the store sync is stale.
                var myConnection = new Connessione(config_port).connessione();
                MySqlCommand mycommand = myConnection.CreateCommand();
                // Bound once on the shared command, this parameter serves all three queries below,
                // since only CommandText changes between them.
                mycommand.Parameters.AddWithValue("@idcentro", idcentro);
                // Finds today's row (MySQL DAYOFWEEK of the database clock) whose first or second
                // opening slot contains the current time; a match means the store is open now with
                // a stale sync, which gives -1.
                var sql_orari = "SELECT * FROM tabella_orari_negozi where codice_pdv=@idcentro and day=DAYOFWEEK(now()) and ((start1<=CURTIME() and close1>=CURTIME()) or (start2<=CURTIME() and close2>=CURTIME())) ";
                bool found = false;
                mycommand.CommandText = sql_orari;
                MySqlDataReader Reader = mycommand.ExecuteReader();
                while (Reader.Read())
                { found = true; }
                Reader.Close();
                //se l'orario è chiuso cerco se c'è un orario di chiusura straordinario
                if (!found)
                {
                    // From here found means not reservable, and it becomes false only when a query
                    // returns rows.
                    found = true;//do per scontato che esista l'orario  di chiusura
                    sql_orari = "SELECT * FROM tabella_orari_negozi where codice_pdv = @idcentro and day = DAYOFWEEK(now())";
                    mycommand.CommandText = sql_orari;
                    Reader = mycommand.ExecuteReader();
                    while (Reader.Read())
                    {
                        // Rows exist for today, so the store has hours today but is closed right
                        // now.
                        found = false;
                    }
                    Reader.Close();
                    if (!found)
                    {
                        // Reset to not reservable; only the closing-time query below can clear it
                        // again.
                        found = true; // ci sono orari oggi
                                      //è chiuso
                                      sql_orari = "select * from tabella_orari_negozi  as t join " +
                                      "(SELECT numcodice,ADDTIME(ultima_sincro,'0:5:0.0') as us from daticentri where " +
                                      "numcodice=@idcentro) as d" +
                                      " on t.codice_pdv=d.numcodice where t.day=DAYOFWEEK(now())";
                        // The store's last local sync plus five minutes, taken as a time of day,
                        // must reach either closing time; e.g. close1 19:30 and last sync 19:27
                        // give 19:32 ≥ 19:30, so the result is 1.
                        sql_orari += " and((time(us) >= t.close1) or(time(us) >= t.close2))";
                        mycommand.CommandText = sql_orari;
                        Reader = mycommand.ExecuteReader();
                        while (Reader.Read())
                        {
                            found = false;
                        }
                        Reader.Close();
                    }
                }
                // With found still true the store is open with a stale sync, has no hours today,
                // or last synced too long before closing.
                myConnection.Close();
                if (found)
                    prenotabile = -1;
                else
                    prenotabile = 1;
            }
            return prenotabile;
        }

        /// <summary>
        /// Replaces a column with one of the same name and position but of newType. Blank or DBNull
        /// cells stay DBNull in the new column. Convert.ChangeType throws on any value it cannot
        /// convert, which aborts the replacement midway.
        /// </summary>
        public void ConvertColumnType(DataTable dt, string columnName, Type newType)
        {
            // The temporary name ends in "_new" so it can sit beside the original until the
            // original is removed and the name handed over.
            using (DataColumn dc = new DataColumn(columnName + "_new", newType))
            {
                // Add the new column which has the new type, and move it to the ordinal of the old column
                int ordinal = dt.Columns[columnName].Ordinal;
                dt.Columns.Add(dc);
                // SetOrdinal shifts the old column one place right, so after removal the new
                // column occupies the old position.
                dc.SetOrdinal(ordinal);
                // Get and convert the values of the old column, and insert them into the new
                foreach (DataRow dr in dt.Rows)
                    if (!(dr[columnName]?.ToString()??"").Equals(""))
                    dr[dc.ColumnName] = Convert.ChangeType(dr[columnName], newType);
                    
                // Remove the old column
                dt.Columns.Remove(columnName);
                // Give the new column the old column's name
                dc.ColumnName = columnName;
            }
        }

        /// <summary>
        /// Reads the store's database name and local address from daticentri, then returns the
        /// store's added-IMEI table with the two date columns retyped to DateTime. Any exception is
        /// swallowed, so the caller gets an empty or partly filled table instead of an error.
        /// </summary>
        [WebMethod]
        public DataTable dammi_imei_aggiunti(string idcentro)
        {
            DataTable dt = new DataTable();
            try
            {
                var myconnection = new Connessione(config_port).connessione();
                var sql = "select * from daticentri where numcodice=@idcentro";
                MySqlCommand mycommand = myconnection.CreateCommand();
                mycommand.CommandText = sql;
                mycommand.Parameters.AddWithValue("@idcentro", idcentro);
                MySqlDataReader Reader = mycommand.ExecuteReader();
                string nomedb = "";
                string ip = "";
                // If several rows share the code, the last one wins; with no row both strings stay
                // "" and are passed to connessione as they are.
                while (Reader.Read())
                {
                    nomedb = Reader["nomedb"]?.ToString() ?? "";
                    ip = Reader["iplocal"]?.ToString() ?? "";
                }
                Reader.Close();
                myconnection.Close();
                var myconnection_remoto = new Connessione(config_port).connessione(nomedb, ip);
                sql = "select * from imei_vodafone_aggiunti";
                MySqlDataAdapter mysqlDA = new MySqlDataAdapter(sql, myconnection_remoto);
                mysqlDA.Fill(dt);
                // A DataTable returned directly from a web method needs a TableName to be
                // serialized.
                dt.TableName = "IMEI";
                // Conversion is skipped for an empty table, so in that case the date columns keep
                // the type the adapter inferred.
                if (dt.Rows.Count > 0)
                {
                    ConvertColumnType(dt, "data_vendita", typeof(DateTime));
                    ConvertColumnType(dt, "data_importazione", typeof(DateTime));

                }
                myconnection_remoto.Close();
            }
            catch (Exception)
            {
            }

            return dt;
        }

        /// <summary>
        /// For each store in the compressed list and each article code, asks that store's database
        /// for the stock quantity and description. Only codes with a positive quantity produce a
        /// row (store name, description, code, quantity); everything comes back as one compressed
        /// table.
        /// </summary>
        [WebMethod]  
        public byte[] dammi_dispo_articoli(List<string> codici_articolo, byte[] elenco_negozi)
        {           
            var myConnection = new Connessione(config_port).connessione();
            // The whole store registry is loaded once, so each store in the list is matched in
            // memory instead of by a query per store.
            var sql = "select * from daticentri";
            MySqlDataAdapter mysqlDA = new MySqlDataAdapter(sql, myConnection);
            DataTable dt = new DataTable();
            mysqlDA.Fill(dt);
            myConnection.Dispose();
            DataTable dt_return = new DataTable();
            dt_return.Columns.Add("nomecentro");
            dt_return.Columns.Add("descrizione");
            dt_return.Columns.Add("codice");
            dt_return.Columns.Add("dispo");

            // elenco_negozi must be a DataSet compressed by the same CompressData library; only
            // its first table and its carscarkey column are read.
            DataSet neg = CompressData.CompressData.DecompressData(elenco_negozi);
            

            if (neg.Tables.Count > 0)
            {
                DataTable dt_neg = neg.Tables[0];

                foreach (DataRow r_neg in dt_neg.Rows)
                {
                    string idcentro = r_neg["carscarkey"].ToString();
                    // Only the first registry row whose numcodice equals the key is used; keys
                    // with no registry row are skipped without error.
                    DataRow[] rdaticentri = dt.Select("numcodice='" + idcentro + "'");
                    if (rdaticentri.Length > 0)
                    {
                        string ip = rdaticentri[0]["iplocal"]?.ToString() ?? "";
                        string nomedb = rdaticentri[0]["nomedb"]?.ToString() ?? "";
                        string nomecentro = rdaticentri[0]["nomecentro"]?.ToString() ?? "";
                        string numcodice = rdaticentri[0]["numcodice"]?.ToString() ?? "";
                        string online = rdaticentri[0]["online"]?.ToString() ?? "";
                        
                        MySqlConnection myConnection_remoto = new Connessione(config_port).connessione(nomedb, ip);
                       // One command is reused for every code at this store.
                       MySqlCommand mycommand = myConnection_remoto.CreateCommand();
                        foreach (string cod in codici_articolo)
                        {
                            sql = "select a.descrizione,disponibilita from magazzino as m join articolo as a on m.codice=a.codice where a.codice=@codice";
                            mycommand.CommandText = sql;
                            // Clearing is required because AddWithValue appends, and a second
                            // @codice on the same command would not replace the first.
                            mycommand.Parameters.Clear();
                            mycommand.Parameters.AddWithValue("@codice", cod);
                            MySqlDataReader Reader = mycommand.ExecuteReader();
                            // A code with no stock row leaves dispo at 0, so it is omitted from
                            // the result rather than reported as zero.
                            int dispo = 0;
                            string descrizione = "";
                            while (Reader.Read())
                            {
                                // When several rows match, the last row's values win; a NULL
                                // quantity makes Convert.ToInt32 throw.
                                dispo = Convert.ToInt32(Reader["disponibilita"]);
                                descrizione = Reader["descrizione"]?.ToString() ?? "";
                            }
                            Reader.Close();

                            if (dispo > 0)
                            {
                                DataRow r_ret = dt_return.NewRow();
                                r_ret["codice"] = cod;
                                r_ret["descrizione"] = descrizione;
                                r_ret["nomecentro"] = nomecentro;
                                r_ret["dispo"] = dispo;
                                dt_return.Rows.Add(r_ret);
                            }
                        }
                        myConnection_remoto.Dispose();

                    }
                }
            }
            DataSet ds_return = new DataSet();
            ds_return.Tables.Add(dt_return);
            return CompressData.CompressData.CompressDataset(ds_return);
        }

        /// <summary>
        /// For one article, returns two compressed tables. The first has one row per matched store
        /// with quantity, incoming quantity and the store's reservability code. The second lists
        /// that store's IMEIs with status 1 or -1, each carrying its own reservability flag.
        /// </summary>
        [WebMethod]
        public byte[] dammi_dispo_articolo(string codice_articolo, byte[] elenco_negozi)
        {
            var myConnection = new Connessione(config_port).connessione();
            var sql = "select * from daticentri";
            MySqlDataAdapter mysqlDA = new MySqlDataAdapter(sql, myConnection);
            DataTable dt = new DataTable();
            mysqlDA.Fill(dt);
            myConnection.Dispose();

            DataTable dt_return = new DataTable();
            dt_return.Columns.Add("nomecentro");
            dt_return.Columns.Add("dispo");
            dt_return.Columns.Add("arrivo");
            dt_return.Columns.Add("stato_pdv");

            DataTable dt_imei = new DataTable();
            dt_imei.Columns.Add("idcentro");
            dt_imei.Columns.Add("nomecentro");
            dt_imei.Columns.Add("imei");
            dt_imei.Columns.Add("data_acquisto");
            dt_imei.Columns.Add("mag_primoacquisto");
            dt_imei.Columns.Add("prenotabile");


            // Same input contract as dammi_dispo_articoli: a compressed DataSet whose first table
            // has a carscarkey column.
            DataSet neg = CompressData.CompressData.DecompressData(elenco_negozi);


            if (neg.Tables.Count > 0)
            {
                DataTable dt_neg = neg.Tables[0];
                foreach (DataRow r_neg in dt_neg.Rows)
                {
                    string idcentro = r_neg["carscarkey"].ToString();
                    DataRow[] rdaticentri = dt.Select("numcodice='" + idcentro + "'");
                    if (rdaticentri.Length > 0)
                    {
                        int prenotabile = 0;
                        string ip = rdaticentri[0]["iplocal"]?.ToString() ?? "";
                        string nomedb = rdaticentri[0]["nomedb"]?.ToString() ?? "";
                        string nomecentro = rdaticentri[0]["nomecentro"]?.ToString() ?? "";
                        string numcodice = rdaticentri[0]["numcodice"]?.ToString() ?? "";
                        string online = rdaticentri[0]["online"]?.ToString() ?? "";
                        string us_server = rdaticentri[0]["ultima_sincro_server"]?.ToString() ?? "";
                        string us_local = rdaticentri[0]["ultima_sincro"]?.ToString() ?? "";
                        // A missing sync time becomes 1 January 2000, always more than five
                        // minutes old, so controlla_prenotabile returns -1 for that store; the
                        // date reads the same in day-first and month-first cultures.
                        DateTime ultima_sincro_server = us_server.Equals("") ? Convert.ToDateTime("01/01/2000") : Convert.ToDateTime(us_server);
                        DateTime ultima_sincro_local = us_local.Equals("") ? Convert.ToDateTime("01/01/2000") : Convert.ToDateTime(us_local);
                        // The store connection is opened even for offline stores, because the
                        // stock query below runs for every matched store.
                        var myConnection_remoto = new Connessione(config_port).connessione(nomedb, ip);
                        // An online flag of "0" or empty marks the store -3, which skips the
                        // reservability check and, further down, the IMEI list.
                        if (online.Equals("0") || online.Equals(""))
                        {
                            prenotabile = -3;
                        }
                        else
                        prenotabile = controlla_prenotabile(numcodice, ultima_sincro_server, ultima_sincro_local);
                        
                        // A fresh command per store, so the single AddWithValue below never
                        // collides with an earlier @codice.
                        MySqlCommand mycommand = myConnection_remoto.CreateCommand();
                        sql = "select disponibilita,arrivo from magazzino where codice=@codice";
                        mycommand.CommandText = sql;
                        mycommand.Parameters.AddWithValue("@codice", codice_articolo);
                        MySqlDataReader Reader = mycommand.ExecuteReader();
                        int dispo = 0;
                        int arrivo = 0;
                        while (Reader.Read())
                        {
                            dispo = Convert.ToInt32(Reader["disponibilita"]);
                            arrivo = Convert.ToInt32(Reader["arrivo"]);
                        }
                        Reader.Close();
                        // Unlike dammi_dispo_articoli, a row is added for every matched store,
                        // even when quantity and incoming are both 0.
                        DataRow r_ret = dt_return.NewRow();
                        r_ret["nomecentro"] = nomecentro;
                        r_ret["dispo"] = dispo;
                        r_ret["arrivo"] = arrivo;
                        // stato_pdv is -3 for offline stores, otherwise 1 or -1 from
                        // controlla_prenotabile.
                        r_ret["stato_pdv"] = prenotabile.ToString();//nella schermata grafica se il negozio è prenotabile lo trovo qui
                        dt_return.Rows.Add(r_ret);

                        if (prenotabile != -3)
                        {
                            // Only IMEIs with status 1 or -1 are listed.
                            sql = "select imei,data_primoacquisto,stato,mag_primoacquisto" +
                                  " from imei_caricati where codice=@codice and (stato=1 or stato=-1)";
                            mycommand.CommandText = sql;
                            DataTable dtImei = new DataTable();
                            // The adapter runs its own command with its own @codice, independent
                            // of mycommand.
                            mysqlDA = new MySqlDataAdapter(sql, myConnection_remoto);
                            mysqlDA.SelectCommand.Parameters.AddWithValue("@codice", codice_articolo);
                            mysqlDA.Fill(dtImei);
                            foreach (DataRow rimei in dtImei.Rows)
                            {
                                DataRow r_ret_imei = dt_imei.NewRow();
                                r_ret_imei["idcentro"] = numcodice;
                                r_ret_imei["nomecentro"] = nomecentro;
                                r_ret_imei["imei"] = rimei["imei"];
                                r_ret_imei["mag_primoacquisto"] = rimei["mag_primoacquisto"];
                                string stato = rimei["stato"] ?.ToString()??"";
                                string dataacq = rimei["data_primoacquisto"] ?.ToString()??"";
                                // A purchase date is shown as dd/MM/yyyy, and a missing one as
                                // "NON DISPONIBILE".
                                if (!dataacq.Equals("")) 
                                    dataacq = Convert.ToDateTime(dataacq).ToString("dd/MM/yyyy");
                                else dataacq = "NON DISPONIBILE";

                                r_ret_imei["data_acquisto"] = dataacq;
                                r_ret_imei["imei"] = rimei["imei"];

                                    // Flags are given only when the IMEI count matches stock; e.g.
                                    // stock 3 with 3 rows, store 1 and IMEI status -1 gives "-2",
                                    // while stock 3 with 2 rows gives "0" for every row.
                                    // Combinations not covered leave the column DBNull.
                                    if (dtImei.Rows.Count == Convert.ToInt32(dispo))
                                {
                                    if (prenotabile == 1 && stato.Equals("1"))
                                        r_ret_imei["prenotabile"] = "1";
                                    else if (prenotabile == 1 && stato.Equals("-1"))
                                        r_ret_imei["prenotabile"] = "-2";
                                    else if (prenotabile == -1)
                                        r_ret_imei["prenotabile"] = "-1";
                                }
                                else
                                {
                                        r_ret_imei["prenotabile"] = "0";
                                }
                                dt_imei.Rows.Add(r_ret_imei);
                            }
                        }
                        myConnection_remoto.Dispose();
                    }
                }
            }

            DataSet ds_return = new DataSet();
            ds_return.Tables.Add(dt_return);
            ds_return.Tables.Add(dt_imei);
            return CompressData.CompressData.CompressDataset(ds_return);
        }
        /// <summary>
        /// Reports whether an electronic invoice exists for the sale id at the store. It returns
        /// false only when the password matches, the query succeeds and no matching log row has
        /// either file name filled. A wrong password or any exception returns true.
        /// </summary>
        [WebMethod]
        public bool fattura_elettronica_emessa(string password, int id, int idcentro)
        {
            bool status = false;
            if (password.Equals("<password>"))
            {
                try
                {
                    var myConnection = new Connessione(config_port).connessione();
                    // Both values are ints, so the concatenated text can only contain digits and a
                    // minus sign.
                    string sql = "select * from log_fatturazione where idcarscar=" + id.ToString() + " and idcentro=" + idcentro.ToString();
                    MySqlCommand mycommand = myConnection.CreateCommand();
                    mycommand.CommandText = sql;
                    MySqlDataReader Reader = mycommand.ExecuteReader();
                    while (Reader.Read())
                    {
                        string nome_file_generato = Reader["nome_file_generato"] ?.ToString()??"";
                        string nome_file_aruba = Reader["nome_file_aruba"] ?.ToString()??"";
                        // Any one row with either name non-empty is enough; later rows cannot
                        // reset status to false.
                        if (!nome_file_generato.Equals("") || !nome_file_aruba.Equals(""))
                            status = true;
                    }
                    Reader.Close();
                    myConnection.Close();
                }
                catch (Exception)
                {
                    status = true;
                }
            }
            else
                status = true;
            return status;
        }

        /// <summary>
        /// Returns -2 for a wrong password, otherwise the balance giftCard reports for the card.
        /// </summary>
        [WebMethod]
        public decimal dammi_saldo_giftcard(string password, string idgiftcard)
        {
            if (password.Equals("<password>"))
            {
                // With a non-empty port the address becomes ip_server plus ":" and the port; e.g.
                // port "3306" gives "localhost:3306". The same derivation is repeated in the
                // methods below.
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                // No store lists are passed, only the address.
                giftCard gf = new giftCard(ip, null, null);
                return gf.dammi_saldo_giftcard(idgiftcard);
            }
            else
                return -2;
        }

        /// <summary>
        /// A wrong password returns null rather than an empty table.
        /// </summary>
        [WebMethod]
        public DataTable dammi_movimenti_giftcard(string password, string idgiftcard)
        {
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.dammi_movimenti(idgiftcard);
            }
            else
                return null;
        }

        /// <summary>
        /// Password check and address derivation match dammi_saldo_giftcard; the return code comes
        /// straight from giftCard.spendi_giftcard.
        /// </summary>
        [WebMethod]
        public int spendi_giftcard(string password, string idgiftcard, decimal valore, int idcentro)
        {
            //-3 gift non attiva
            // -2 password errata
            //-1 tutto ok, però sono finiti i soldi
            //0 errore generico
            //1 tutto ok 
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.spendi_giftcard(idgiftcard, valore, idcentro);
            }
            else
                return -2;
        }


        /// <summary>
        /// Quando la giftcard aumenta di valore prigmenetne era stata registrata una seminusita così va aggiornata
        /// </summary>
        [WebMethod]
        public int aggiorna_vendita_giftcard(string password, string idgiftcard, int idmovimento_gift, int idmovimento_vendita)
        {
            //-3 gift non attiva
            // -2 password errata
            //-1 tutto ok, però sono finiti i soldi
            //0 errore generico
            //1 tutto ok 
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.aggiorna_vendita_giftcard(idgiftcard, idmovimento_gift, idmovimento_vendita);
                
            }
            else
                return -2;
        }
        /// <summary>
        /// A wrong password returns false, the same value as a refused activation, so callers
        /// cannot tell the two apart.
        /// </summary>
        [WebMethod]
        public bool attiva_giftcard(string password, string idgiftcard, int id, int idcentro)
        {
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.attiva_giftcard(idgiftcard, id, idcentro);
            }
            else
                return false;
        }

        /// <summary>
        /// Same gate and return convention as attiva_giftcard, delegating to
        /// giftCard.ripristino_credito_giftcard.
        /// </summary>
        [WebMethod]
        public bool ripristino_credito_giftcard(string password, string idgiftcard, int id, int idcentro)
        {
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.ripristino_credito_giftcard(idgiftcard, id, idcentro);
            }
            else
                return false;
        }


        /// <summary>
        /// Same gate and return convention as attiva_giftcard, passing the operator's id and name
        /// through.
        /// </summary>
        [WebMethod]
        public bool annulla_attivazione_giftcard(string password, string idgiftcard, int idoperatore, string operatore)
        {
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.annulla_attivazione_giftcard(idgiftcard, idoperatore, operatore);
            }
            else
                return false;
        }

        /// <summary>
        /// A wrong password returns false, the same value as a card that is not sellable.
        /// </summary>
        [WebMethod]
        public bool giftcard_vendibile(string password, string idgiftcard)
        {
            //lista negozi può essere null perchè entro nel caso attiva delle giftcard

            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                giftCard gf = new giftCard(ip, null, null);
                return gf.giftcard_vendibile(idgiftcard);
            }
            else
                return false;
        }

        /// <summary>
        /// Generates a card id for the store and, when one comes back, records the load of that
        /// single card. It returns the id, or "" for a wrong password or when generation yields
        /// nothing.
        /// </summary>
        [WebMethod]
        public string genera_giftcard(string password, string idcentro, string codice, string idoperatore, string operatore)
        {
            string id_gift_card = "";
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                DB_Utility db = new DB_Utility(ip, null);
                // An empty filter with no base table asks for the full store list, which both
                // giftCard instances receive as both list arguments.
                DataTable listanegozi = db.dammi_elenco_negozi_ByRagsoc("", null);
                giftCard gf = new giftCard(ip, listanegozi, listanegozi);
                id_gift_card = gf.genera_idGiftCard(idcentro, 1);
                // salva_carico_giftcard takes a list, so the single generated id is wrapped in a
                // one-element list.
                List<string> idgifts = new List<string>();
                idgifts.Add(id_gift_card);
                if (!id_gift_card.Equals(""))
                {
                    new giftCard(ip, listanegozi, listanegozi).salva_carico_giftcard(idcentro, codice, idgifts, idoperatore, operatore);
                }
            }
            return id_gift_card;
        }


        /// <summary>
        /// Works out whether the target is verticalized, picks the set of stores to evaluate from
        /// magazzino and idoperatore, then returns the compressed progress DataSet from
        /// target.getAvanzamentoTarget_sudata.
        /// </summary>
        [WebMethod]
        public byte[] dammi_avanzamento_target(string magazzino, string dal, string al, string id_target, string codice_target,
            string inizio_target, string fine_target, string idoperatore, bool avanzamento_dipendenti)
        {
            /// magazzino torna a stringa vuota o ragione sociale
            /// id target è l'id dalla tabella premi
            /// codice_target è la tipologia di target: APP IMEI DISATTIVAZIONI ASSICURAZIONI SEMINUDO UPGRADE CUMULO SEMAFORO AGGIUNTIVI
            /// inizio target e fine target sono di interesse quando il target è verticalizzato
            /// id_target incide sul premio generato
            /// possibilita anche di estrarre i consulenti di quel magazzino

            bool verticalizzato = false;
            string ip = ip_server;
            if (!config_port.Equals(""))
                ip = ip_server + ":" + config_port;
            var myConnection = new Connessione(config_port).connessione();
            MySqlCommand mycommand = myConnection.CreateCommand();
            string sql = "select * from premi where id=@id_target";
            mycommand.CommandText = sql;
            mycommand.Parameters.AddWithValue("@id_target", id_target);
            MySqlDataReader Reader = mycommand.ExecuteReader();
            // A tipo_soglia of "A" on the premi row sets verticalizzato; with no row, or any other
            // value, it stays false.
            while (Reader.Read())
            {
                string tipo_soglia = Reader["tipo_soglia"] ?.ToString()??"";
                if (tipo_soglia.Equals("A"))
                    verticalizzato = true;
            }
            Reader.Close();
            myConnection.Dispose();

            DB_Utility ws = new DB_Utility(ip, null);
            // The full store list is the default used when none of the branches below applies.
            DataTable dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
            // "$X$" with no operator narrows the full list to the stores of business name X.
            if (magazzino.StartsWith("$") && magazzino.EndsWith("$") && idoperatore.Equals(""))
            {
                //magazado una stringa che inizi e finisca con il $ sono gruppi di rete
                string magazzino_ragsoc = magazzino.Replace("$", "");
                dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc(magazzino_ragsoc, dt_ragsoc);
            }
            else if (magazzino.Equals("") && !idoperatore.Equals(""))
            {
                //QUESTA MODIFICA (DALL'ELSE IF SOTTOSTANTE) è STATA REALIZZATA PER IL MODULO ESTERNO OTTOBRE 2023
                //OTTENERE L'ELENCO DEI CENTRI DELLE RETI ABILITATE DALL'OPERATORE-COMPONENTE-AREA ECC.
                DataTable dtd = new DataTable();
                // An empty magazzino with an operator gives the stores enabled for that operator;
                // dtd only satisfies the ref parameter.
                dt_ragsoc = new operatori().carica_tabella_daticentri_abilitati(idoperatore, false, ref dtd);
            }
            else if (!magazzino.Equals("") && !idoperatore.Equals("") && magazzino.StartsWith("$"))
            {
                //QUESTA MODIFICA (DAL BLOCCO ELSE IF SOPRA INVIATO) è STATA REALIZZATA PER IL MODULO ESTERNO OTTOBRE 2023
                //OTTENGO I PUNTI VENDITA DELLA RAGIONE SOCIALE SELEZIONATA SOLO TRA QUELLI DELLE RETI ABILITATE DALL'OPERATORE-COMPONENTE-AREA ECC.
                DataTable dtd = new DataTable();
                // A "$X$" value with an operator lands here, since the first branch needs an empty
                // operator; the operator's enabled stores are filtered to business name X.
                dt_ragsoc = new operatori().carica_tabella_daticentri_abilitati(idoperatore, false, ref dtd);
                string rs = magazzino.Replace("$", "");
                DataRow[] righe = dt_ragsoc.Select("ragionesociale='" + rs.Replace("'", "''") + "'");
                // CopyToDataTable throws on an empty array, so no match yields Clone: the same
                // columns and no rows.
                dt_ragsoc = righe.Length > 0 ? righe.CopyToDataTable() : dt_ragsoc.Clone();
            }
            else if (!magazzino.Equals("") & verticalizzato)
            {

                //così non posso selezionare negozio singolo
                DataRow[] drpdvs = dt_ragsoc.Select("nomecentro='" + magazzino.Replace("'", "''") + "'");
                // When verticalized, a single store name is widened to every store sharing its
                // business name; an unknown name leaves the full list.
                if (drpdvs.Length > 0)
                {
                    string ragsoc = drpdvs[0]["ragionesociale"]?.ToString() ?? "";
                    dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc(ragsoc, dt_ragsoc);
                }


            }

            // The chosen store table is passed as both list arguments.
            target t = new target(ip, dt_ragsoc, dt_ragsoc);
            DataSet ds_target = t.getAvanzamentoTarget_sudata(magazzino, dal, al, id_target, codice_target, inizio_target, fine_target, avanzamento_dipendenti);
            return CompressData.CompressData.CompressDataset(ds_target);
        }

        /// <summary>
        /// Returns the IMEIs of a transfer order compressed; any exception is swallowed, and the
        /// caller gets a compressed DataSet with no tables.
        /// </summary>
        [WebMethod]
        public byte[] dammi_imei_trasferimento(string idordine, string idcentro_ordine)
        {
            DataSet rs_return = new DataSet();
            string ip = ip_server;
            try
            {
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                DB_Utility ws = new DB_Utility(ip, null);
                DataTable dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
                // download imei trasferimento
                DataTable dt_imei = new trasferimento(ip, dt_ragsoc, null, null).dammi_imei_trasferimento(idordine, idcentro_ordine);
                rs_return.Tables.Add(dt_imei);
            }
            catch (Exception)
            {
            }
            return CompressData.CompressData.CompressDataset(rs_return);
        }
        /// <summary>
        /// Returns -1 for a wrong password; otherwise logs the request and returns
        /// articolo.salva_articolo_ritirousato's result.
        /// </summary>
        [WebMethod]
        public int salva_nuovo_articolo_usato(string password, string idcentro, string codart, string descrizione, string iva_a,
            string iva_v, double prezzo, string idgruppo, string gruppo, string con_imei)
        {
            if (password.Equals("<password>"))
            {
                DataTable dt_ragsoc = new DataTable();
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                DB_Utility ws = new DB_Utility(ip, null);
                dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
                // One request at a time appends to the log, which can't be opened twice.
                lock (log_lock)
                    using (StreamWriter sw = new StreamWriter("c:\\tordevan\\ws_server\\logws.txt", true))
                        sw.WriteLine("2 - " + DateTime.Now.ToString() + " " + ip + " " + codart + " " + descrizione);
                // Each log line has the form "2 - ", timestamp, address, code and description,
                // appended in the shared text file.
                return new articolo(ip, dt_ragsoc, dt_ragsoc).salva_articolo_ritirousato(idcentro, codart, descrizione, iva_a,
            iva_v, prezzo, idgruppo.ToString(), gruppo, con_imei);
            }
            else
                return -1;
        }
       
        
        /// <summary>
        /// Returns the contacts extracted for the list id; a wrong password gives an empty table,
        /// still named CONTATTI.
        /// </summary>
        [WebMethod]
        public DataTable dammi_contatti_lista(string password, int id_lista)
        {
            DataTable dt_result = new DataTable();
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                DataTable dt_listanegozi = new DataTable();


                // id_lista + "" turns the int into its decimal text, as getContattiEstratti
                // expects.
                dt_result = new Lista_Contatti(ip, null, null).getContattiEstratti(id_lista + "");
            }
            // The name is set on both paths so the returned table can be serialized.
            dt_result.TableName = "CONTATTI";
            return dt_result;
        }
        /// <summary>
        /// A wrong password returns an empty table named DASHBOARD rather than null.
        /// </summary>
        [WebMethod]
        public DataTable dammi_dashboard_auto(string password)
        {
            DataTable dt_result = new DataTable();
            if (password.Equals("<password>"))
            {
                string ip = ip_server;
                if (!config_port.Equals(""))
                    ip = ip_server + ":" + config_port;
                dt_result = new Utility_dashboard().dammi_dashboard_auto(ip_server);
            }
            dt_result.TableName = "DASHBOARD";
            return dt_result;
        }

        /// <summary>
        /// Builds the full store list and returns the compressed DataSet from
        /// salvadanai.dammi_dati_pervisualizzazione_pdv for the store, employee and period.
        /// </summary>
        [WebMethod]
        public byte[] dammi_salvadanai_dipendente(int cod_magazzino, int id_dipendente, string dal, string al, bool attivi)
        {
            string ip = ip_server;
            if (!config_port.Equals(""))
                ip = ip_server + ":" + config_port;
            DataTable dt_ragsoc = new DataTable();
            DB_Utility ws = new DB_Utility(ip, null);
            dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
            salvadanai pnd = new salvadanai(ip, dt_ragsoc, dt_ragsoc);
            DataSet ds_result = pnd.dammi_dati_pervisualizzazione_pdv(cod_magazzino, id_dipendente,dal, al, attivi);
            return CompressData.CompressData.CompressDataset(ds_result);
        }

        /// <summary>
        /// Unlike most methods here, the DataSet is returned uncompressed.
        /// </summary>
        [WebMethod]
        public DataSet dammi_vendite_estese(string data, int idcentro, string idoperatore)
        {
            string ip = ip_server;
            if (!config_port.Equals(""))
                ip = ip_server + ":" + config_port;
            DataTable dt_ragsoc = new DataTable();
            DB_Utility ws = new DB_Utility(ip, null);
            dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
            return new vendite(ip, dt_ragsoc).dammi_vendite_perapp(data, idcentro, idoperatore);
            
        }

        /// <summary>
        /// Reassigns the operator on a sale and always returns "", so the caller gets no indication
        /// of the outcome.
        /// </summary>
        [WebMethod]
        public string modifica_operatore(string id, string idcentro, string idoperatore_vecchio, string idoperatore_nuovo, string operatore_vecchio, string operatore_nuovo, string idoperatore_modifica, string operatore_modifica)
        {
            string ip = ip_server;
            if (!config_port.Equals(""))
                ip = ip_server + ":" + config_port;
            DataTable dt_ragsoc = new DataTable();
            DB_Utility ws = new DB_Utility(ip, null);
            dt_ragsoc = ws.dammi_elenco_negozi_ByRagsoc("", null);
            // The callee takes idcentro before id and pairs each operator id with its name, an
            // order that differs from this method's signature.
            new vendite(ip,dt_ragsoc).modifica_operatore_vendita(idcentro, id, idoperatore_vecchio, operatore_vecchio,
                                     idoperatore_nuovo, operatore_nuovo, idoperatore_modifica, operatore_modifica);
            return "";
        }
    }
}
