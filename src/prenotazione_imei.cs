/*
 * Manages IMEI reservations between centri. avvia_prenotazione reserves an IMEI at a destination
 * centro, blocca_imei and sblocca_imei set or clear a reservation directly, and a sales transfer
 * is passed through to UtilityServer. The constructor loads the negozi list once through
 * DB_Utility, and every daticentri, DB_Utility, trasferimento and UtilityServer built later
 * receives that table to resolve a centro code to its database name and address. Local writes go
 * through Connessione at the configured port. avvia_prenotazione also writes into the
 * destination's database and hands its statements to DB_Utility as literal SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;
using VodaPclib;
using WS_SERVER_CLIENTE;

namespace WS_SERVER_CLIENTE
{
    public class Prenotazione_imei
    {
        string config_port = "";
        /// <summary>
        /// The constructor sets this to "localhost:" plus the port, and it is passed in that form
        /// to DB_Utility, UtilityServer and trasferimento.
        /// </summary>
        string ip_server = "localhost";
        System.Data.DataTable elenco_negozi = new System.Data.DataTable();

        DB_Utility obj_db = null;
        public Prenotazione_imei(string port)
        {
            try
            {
                config_port = port;
                ip_server = "localhost:" + port;
            }
            catch (Exception ex) { }

            // A first DB_Utility without a negozi list is needed to load that list. It is then
            // replaced by one built with the list, which the later scriviSqlInLocale and
            // scriviInSql calls use.
            obj_db = new DB_Utility(ip_server);
            elenco_negozi = obj_db.dammi_elenco_negozi_ByRagsoc("", null);
            obj_db = new DB_Utility(ip_server, elenco_negozi);
        }

        /// <summary>
        /// Builds a UtilityServer with elenco_negozi in both table arguments and returns its result
        /// unchanged.
        /// </summary>
        public int trasferimento_Vendita_altropdv(string id, string idcentro, List<string> elenco_articoli, string idcentro_altropdv, string idoperatore, string operatore, string codice_iva, string tipodoc)
        {
            UtilityServer obj_server = new UtilityServer(ip_server, elenco_negozi, elenco_negozi);
            int esito = obj_server.trasferimento_Vendita_altropdv(id, idcentro, elenco_articoli, idcentro_altropdv, idoperatore, operatore, codice_iva, tipodoc);
            return esito;
        }

        /// <summary>
        /// Records a reservation with a caller-chosen id and marks the IMEI reserved, all on the
        /// local server. Returns true only when all three statements ran; on any exception the
        /// connection is disposed and false is returned. The statements run without a transaction,
        /// so writes done before a failure stay in place.
        /// </summary>
        public bool blocca_imei(string idpartenza, string imei, string codice, string id_operatore, string operatore, string idprenotazione)
        {
            bool ret = false;
            MySqlConnection remoto = null;
            try
            {
                daticentri partenza = new daticentri(elenco_negozi);
                // Resolves idpartenza to the centro whose nomedb qualifies the first insert and
                // the update.
                partenza.caricaMagazzinoPercodice(idpartenza);

                Connessione conn_remoto = new Connessione(config_port);
                remoto = conn_remoto.connessione();
                MySqlCommand cmd_remoto = remoto.CreateCommand();

                string sql = "";

                sql = "insert into " + partenza.nomedb + ".prenotazione_imei(id,data_prenotazione,imei_prenotato,idcentro_prenota,idoperatore_prenota,codice,operatore) values(@id,now(),@imei,@idpartenza,@idoperatore,@codice,@operatore)";
                cmd_remoto.CommandText = sql;
                cmd_remoto.Parameters.Clear();
                cmd_remoto.Parameters.AddWithValue("@id", idprenotazione);
                cmd_remoto.Parameters.AddWithValue("@imei", imei);
                cmd_remoto.Parameters.AddWithValue("@idpartenza", idpartenza);
                cmd_remoto.Parameters.AddWithValue("@idoperatore", id_operatore);
                cmd_remoto.Parameters.AddWithValue("@codice", codice);
                cmd_remoto.Parameters.AddWithValue("@operatore", operatore);
                cmd_remoto.ExecuteNonQuery();
                // This table name is unqualified, so the row lands in the connection's default
                // database npuntocassa. The previous insert's parameters are reused because they
                // were not cleared.
                sql = "insert into prenotazione_imei(id,data_prenotazione,imei_prenotato,idcentro_prenota,idoperatore_prenota,codice,operatore) values(@id,now(),@imei,@idpartenza,@idoperatore,@codice,@operatore)";
                cmd_remoto.CommandText = sql;
                cmd_remoto.ExecuteNonQuery();

                // stato=-1 and prenotato=1 are the reserved markers that sblocca_imei sets back to
                // 0.
                sql = "update " + partenza.nomedb + ".imei_caricati set stato=-1,prenotato=1,data_prenotazione=now(),id_prenotazione=@id where imei=@imei";
                cmd_remoto.CommandText = sql;
                cmd_remoto.Parameters.Clear();
                cmd_remoto.Parameters.AddWithValue("@id", idprenotazione);
                cmd_remoto.Parameters.AddWithValue("@imei", imei);
                cmd_remoto.ExecuteNonQuery();
                remoto.Dispose();

                ret = true;
            }
            catch (Exception ex) { remoto?.Dispose(); }
            return ret;
        }

        /// <summary>
        /// Reverses blocca_imei in the centro's database. It flags the reservation row matching
        /// both id and IMEI as released, then resets the IMEI row to stato 0, prenotato 0, no date
        /// and id_prenotazione 0. It returns true or false and handles exceptions the same way as
        /// blocca_imei.
        /// </summary>
        public bool sblocca_imei(string idpartenza, string imei, string codice, string id_operatore, string operatore, string idprenotazione)
        {
            bool ret = false;
            MySqlConnection remoto = null;
            try
            {
                daticentri partenza = new daticentri(elenco_negozi);
                partenza.caricaMagazzinoPercodice(idpartenza);

                Connessione conn_remoto = new Connessione(config_port);
                remoto = conn_remoto.connessione();
                MySqlCommand cmd_remoto = remoto.CreateCommand();

                string sql = "";

                sql = "update " + partenza.nomedb + ".prenotazione_imei set prenotazione_sbloccata=1,data_sblocco=now(),idoperatore_sblocca=@idoperatore,operatore_sblocca=@operatore where id=@id and imei_prenotato=@imei";
                cmd_remoto.CommandText = sql;
                cmd_remoto.Parameters.Clear();
                cmd_remoto.Parameters.AddWithValue("@idoperatore", id_operatore);
                cmd_remoto.Parameters.AddWithValue("@operatore", operatore);
                cmd_remoto.Parameters.AddWithValue("@id", idprenotazione);
                cmd_remoto.Parameters.AddWithValue("@imei", imei);
                cmd_remoto.ExecuteNonQuery();

                sql = "update " + partenza.nomedb + ".imei_caricati set stato=0,prenotato=0,data_prenotazione=null,id_prenotazione=0 where imei=@imei";
                cmd_remoto.CommandText = sql;
                cmd_remoto.Parameters.Clear();
                cmd_remoto.Parameters.AddWithValue("@imei", imei);
                cmd_remoto.ExecuteNonQuery();
                remoto.Dispose();

                ret = true;
            }
            catch (Exception ex) { remoto?.Dispose(); }
            return ret;
        }

        /// <summary>
        /// Decides whether the destination centro can take a reservation: its daticentri row must
        /// have online "1", and SuiteMobile.controlla_prenotabile must return 1 for the sync times
        /// read. The ref values are filled even when the result is false, so the caller can pick
        /// the reason.
        /// </summary>
        bool controllo_online(string idcentro, ref string online, ref DateTime ultima_sincro_server, ref DateTime ultima_sincro_pdv)
        {
            bool ret = false;
            Connessione conn = new Connessione(config_port);
            MySqlConnection connessione = conn.connessione();
            try
            {
                string sqlc = "Select online,nomedb,iplocal,ultima_sincro,ultima_sincro_server from daticentri where numcodice=@numcodice";
                MySqlCommand cmd = connessione.CreateCommand();
                cmd.CommandText = sqlc;
                cmd.Parameters.AddWithValue("@numcodice", idcentro);
                MySqlDataReader rd = cmd.ExecuteReader();
                // These defaults apply when no row matches: online is empty and both times are ten
                // years back, which the caller reads as a stale sync. If several rows match, the
                // last one wins.
                online = "";
                ultima_sincro_server = DateTime.Now.AddYears(-10);
                ultima_sincro_pdv = DateTime.Now.AddYears(-10);
                while (rd.Read())
                {
                    online = rd["online"] + "";

                    // A NULL sync time becomes 1 January 2000 and is likewise treated as stale.
                    ultima_sincro_server = Convert.IsDBNull(rd["ultima_sincro_server"]) ? Convert.ToDateTime("01/01/2000") : Convert.ToDateTime(rd["ultima_sincro_server"]);
                    ultima_sincro_pdv = Convert.IsDBNull(rd["ultima_sincro"]) ? Convert.ToDateTime("01/01/2000") : Convert.ToDateTime(rd["ultima_sincro"]);
                }
                rd.Close();
            }
            finally
            {
                // The connection is released before SuiteMobile is called, and also when the query
                // throws, in which case the exception reaches the caller.
                connessione.Dispose();
            }
            SuiteMobile sm = new SuiteMobile(config_port);
            int controllo_signal = sm.controlla_prenotabile(idcentro, ultima_sincro_server, ultima_sincro_pdv);
            if (online.Equals("1") && controllo_signal == 1)
                ret = true;
            else
                ret = false;
            return ret;
        }

        /// <summary>
        /// Returns the new reservation id (&gt;0) on success and -1 if the insert yielded no id.
        /// Returns -2 if the destination is flagged offline, -3 if its server sync is 5 minutes old
        /// or more, and -4 if its pdv sync is. Returns 0 when the check failed for another reason,
        /// such as controlla_prenotabile alone refusing. Exceptions from the database steps are not
        /// caught here.
        /// </summary>
        public int avvia_prenotazione(string idpartenza, string imei, string codice, string id_operatore, string operatore, string idcentro_destinazione)
        {
            int new_id = 0;
            Connessione conn = new Connessione(config_port);
            MySqlConnection connessione = conn.connessione();
            MySqlCommand cmd = connessione.CreateCommand();
            string online = "";
            // Placeholder values; controllo_online overwrites all three through ref.
            DateTime ultima_sincro_server = DateTime.Now.AddYears(-10);
            DateTime ultima_sincro_pdv = DateTime.Now.AddYears(-10);
            bool bpossibile = controllo_online(idcentro_destinazione, ref online, ref ultima_sincro_server, ref ultima_sincro_pdv);
            
            if (bpossibile)
            {

                daticentri partenza = new daticentri(elenco_negozi);
                partenza.caricaMagazzinoPercodice(idpartenza);

                daticentri destinazione = new daticentri(elenco_negozi);
                destinazione.caricaMagazzinoPercodice(idcentro_destinazione);

                // The escaped copies are for the statements built as literal text below, which go
                // to DB_Utility as plain strings rather than as parameterised commands.
                string imei_sql = MySqlHelper.EscapeString(imei);
                string idpartenza_sql = MySqlHelper.EscapeString(idpartenza);
                string idoperatore_sql = MySqlHelper.EscapeString(id_operatore);
                string iddestinazione_sql = MySqlHelper.EscapeString(idcentro_destinazione);
                string codice_sql = MySqlHelper.EscapeString(codice);
                string operatore_sql = MySqlHelper.EscapeString(operatore);

                string sql = "";
                // The insert and last_insert_id run in one command on the same session, so
                // ExecuteScalar returns the id just generated.
                sql = "insert into prenotazione_imei(data_prenotazione,imei_prenotato,idcentro_prenota,idoperatore_prenota,idcentro_destinazione,codice,operatore) values(now(),@imei,@idpartenza,@idoperatore,@idcentro_destinazione,@codice,@operatore);select last_insert_id()";
                cmd.CommandText = sql;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@imei", imei);
                cmd.Parameters.AddWithValue("@idpartenza", idpartenza);
                cmd.Parameters.AddWithValue("@idoperatore", id_operatore);
                cmd.Parameters.AddWithValue("@idcentro_destinazione", idcentro_destinazione);
                cmd.Parameters.AddWithValue("@codice", codice);
                cmd.Parameters.AddWithValue("@operatore", operatore);
                new_id = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.Parameters.Clear();
                if (new_id > 0)
                {
                    // Rebuilds the insert with the explicit new_id, so the copy written by
                    // scriviSqlInLocale carries the same id as the local row.
                    sql = "insert into prenotazione_imei(id,data_prenotazione,imei_prenotato,idcentro_prenota,idoperatore_prenota,idcentro_destinazione,codice,operatore) values(" + new_id.ToString() + ",now(),'" + imei_sql + "','" + idpartenza_sql + "','" + idoperatore_sql + "','" + iddestinazione_sql + "','" + codice_sql + "','" + operatore_sql + "')";
                    obj_db.scriviSqlInLocale(sql);

                    Connessione conne = new Connessione(config_port);
                    // Connects to the destination centro's own database; a destinazione.ip such as
                    // "srv:3307" supplies its own port.
                    MySqlConnection remoto = conne.connessione(destinazione.nomedb, destinazione.ip);
                    MySqlCommand cmd_remoto = remoto.CreateCommand();

                    // Marks the IMEI reserved in the destination's database with the new id. The
                    // same text then goes to scriviInSql with the local connection and
                    // partenza.ip_remoto.
                    sql = "update imei_caricati set stato=-1,prenotato=1,data_prenotazione=now(),id_prenotazione=" + new_id.ToString() + " where imei='" + imei_sql + "'";
                    cmd_remoto.CommandText = sql;
                    cmd_remoto.ExecuteNonQuery();
                    obj_db.scriviInSql(sql, connessione, partenza.ip_remoto);
                    remoto.Dispose();

                    // Generates the transfer from the reservation id, passing destinazione before
                    // partenza.
                    trasferimento trasf = new trasferimento(ip_server, elenco_negozi, destinazione, partenza);
                    trasf.genera_trasferimento_daprenotazione(new_id.ToString());
                    // A numero of "" or "0" means no transfer was produced, so id_tr stays unset
                    // and new_id is still returned.
                    if (!trasf.numero.Equals("") && !trasf.numero.Equals("0"))
                    {
                        sql = "update prenotazione_imei set id_tr='" + MySqlHelper.EscapeString(trasf.numero) + "' where id='" + new_id.ToString() + "'";
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                        obj_db.scriviSqlInLocale(sql);

                    }
                }
                else
                    new_id = -1;
            }
            else
            {

                // Example: at 12:00 with online "1", a server sync at 11:54 gives -3 because 11:55
                // >= 11:54. A server sync at 11:58 with a pdv sync at 11:50 gives -4. A centro
                // missing from daticentri leaves online empty and the ten-years-back time, so the
                // result is -3.
                if (online.Equals("0"))
                    new_id = -2; // Centro non online
                else if (DateTime.Now.AddMinutes(-5) >= ultima_sincro_server)
                    new_id = -3; // Centro online ma non connesso
                else if (DateTime.Now.AddMinutes(-5) >= ultima_sincro_pdv)
                    new_id = -4; // Centro online ma non connesso
            }
            // Closes the local connection opened at the start; the remote one was already disposed
            // after its update.
            connessione.Dispose();
            return new_id;
        }

    }
}
