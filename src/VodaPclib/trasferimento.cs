/*
 * Records transfers of goods between two shops in the sending shop's own database and reads back
 * their IMEIs. genera_trasferimento_daprenotazione reads a reservation from the central database,
 * then writes a trasferimenti header and one trasferimenti_imei row on da's database, leaving the
 * new id in numero. dammi_imei_trasferimento looks up a shop by code in elenco_negozi and reads a
 * transfer's IMEIs from that shop's database.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using WS_SERVER_CLIENTE;

namespace VodaPclib
{
    /// <summary>
    /// Transfers of goods from shop da (which holds them) to shop a, kept in da's database.
    /// </summary>
    public class trasferimento
    {
        string ip = "";
        DataTable elenco_negozi;
        /// <summary>
        /// The sending shop: its nomedb and ip pick the database the transfer is written to.
        /// </summary>
        daticentri da;
        daticentri a;
        /// <summary>
        /// Empty until a header is inserted, then that header's auto-increment id as text.
        /// </summary>
        public string numero = "";

        public trasferimento(string ip, DataTable elenco_negozi, daticentri da, daticentri a)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
            this.da = da;
            this.a = a;
        }

        /// <summary>
        /// Writes the transfer of the reserved IMEI into da's database; numero is its id.
        /// </summary>
        public void genera_trasferimento_daprenotazione(string id)
        {
            DataTable prenotazione = DB_Utility.leggi("PRENOTAZIONE", "npuntocassa", ip, "select imei_prenotato,codice from prenotazione_imei where id=@id", "@id", id);
            // An unknown reservation id writes nothing and leaves numero as it was.
            if (prenotazione.Rows.Count == 0) return;
            string imei = prenotazione.Rows[0]["imei_prenotato"] + "", codice = prenotazione.Rows[0]["codice"] + "";

            MySqlConnection locale = new Connessione("").connessione(da.nomedb, da.ip);
            MySqlCommand cmd_locale = locale.CreateCommand();
            // Both statements run in one command, so last_insert_id() is read on the same
            // connection right after the insert, and ExecuteScalar returns that id.
            cmd_locale.CommandText = "insert into trasferimenti(data,idcentro_destinazione,id_prenotazione) values(now(),@a,@id);select last_insert_id()";
            cmd_locale.Parameters.AddWithValue("@a", a.numcodice);
            cmd_locale.Parameters.AddWithValue("@id", id);
            numero = Convert.ToString(cmd_locale.ExecuteScalar());
            // The command is reused, so @a and @id stay attached beside the new parameters; numero
            // ties the IMEI row to the header just written.
            cmd_locale.CommandText = "insert into trasferimenti_imei(idtrasferimento,imei,codice) values(@numero,@imei,@codice)";
            cmd_locale.Parameters.AddWithValue("@numero", numero);
            cmd_locale.Parameters.AddWithValue("@imei", imei);
            cmd_locale.Parameters.AddWithValue("@codice", codice);
            cmd_locale.ExecuteNonQuery();
            locale.Dispose();
        }

        public DataTable dammi_imei_trasferimento(string idordine, string idcentro_ordine)
        {
            // The order's shop code is looked up in elenco_negozi to get the database name and
            // host to read from.
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro_ordine);
            return DB_Utility.leggi("IMEI", centro.nomedb, centro.ip, "select imei,codice from trasferimenti_imei where idtrasferimento=@idordine", "@idordine", idordine);
        }
    }
}
