/*
 * Moves chosen lines of a sale from one shop's database to another's. The lines become a new sale
 * in the other shop, whose stock goes down by their quantity, while the first shop gets the
 * quantity back and loses the lines. Both shops are found in the shop list by code, and one open
 * connection to each carries all the statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using WS_SERVER_CLIENTE;

namespace VodaPclib
{
    public class UtilityServer
    {
        string ip = "";
        DataTable elenco_negozi;

        public UtilityServer(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// Moves the lines of sale id of shop idcentro whose codice or imei is listed into a new
        /// sale of shop idcentro_altropdv, with their stock; returns the new sale's id, 0 when
        /// nothing moved.
        /// </summary>
        public int trasferimento_Vendita_altropdv(string id, string idcentro, List<string> elenco_articoli, string idcentro_altropdv, string idoperatore, string operatore, string codice_iva, string tipodoc)
        {
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro);
            daticentri altro = new daticentri(elenco_negozi);
            altro.caricaMagazzinoPercodice(idcentro_altropdv);

            // The sale's lines are read first, in riga order, so the new sale numbers them in that
            // same order.
            DataTable righe = DB_Utility.leggi("VENDITE", centro.nomedb, centro.ip, "select * from vendite where id=@id order by riga", "@id", id);
            MySqlConnection conn_centro = new Connessione("").connessione(centro.nomedb, centro.ip);

            MySqlConnection conn_altro = new Connessione("").connessione(altro.nomedb, altro.ip);
            MySqlCommand cmd_altro = conn_altro.CreateCommand();
            MySqlCommand cmd_centro = conn_centro.CreateCommand();
            int nuovo_id = 0;
            int riga = 0;
            foreach (DataRow r in righe.Rows)
            {
                // A line moves when its codice or its imei is in the list: an article code moves
                // every line of that article, while an imei picks only the lines carrying it.
                if (!elenco_articoli.Contains(r["codice"] + "") && !elenco_articoli.Contains(r["imei"] + ""))
                    continue;
                // The new id is taken only at the first line that moves, as the other shop's
                // highest sale id plus one (1 when it has none); if no line moves, nothing is
                // written and 0 is returned.
                if (nuovo_id == 0)
                {
                    cmd_altro.CommandText = "select coalesce(max(id),0)+1 from vendite";
                    nuovo_id = Convert.ToInt32(cmd_altro.ExecuteScalar());
                }
                riga++;
                cmd_altro.CommandText = "insert into vendite(id,riga,data,idoperatore,operatore,codice,imei,quantita,prezzo,classificazione,tipologia,idcontatto,idcentro_contatto,cellulare,pagamento,tipodoc,codice_iva) " +
                    "values(@id,@riga,@data,@idoperatore,@operatore,@codice,@imei,@quantita,@prezzo,@classificazione,@tipologia,@idcontatto,@idcentro_contatto,@cellulare,@pagamento,@tipodoc,@codice_iva)";
                cmd_altro.Parameters.Clear();
                cmd_altro.Parameters.AddWithValue("@id", nuovo_id);
                cmd_altro.Parameters.AddWithValue("@riga", riga);
                // The original sale date is kept, but operator, tipodoc and codice_iva come from
                // the caller instead of the old line.
                cmd_altro.Parameters.AddWithValue("@data", Convert.ToDateTime(r["data"]));
                cmd_altro.Parameters.AddWithValue("@idoperatore", idoperatore);
                cmd_altro.Parameters.AddWithValue("@operatore", operatore);
                foreach (string campo in new[] { "codice", "imei", "quantita", "prezzo", "classificazione", "tipologia", "idcontatto", "idcentro_contatto", "cellulare", "pagamento" })
                    cmd_altro.Parameters.AddWithValue("@" + campo, r[campo]);
                cmd_altro.Parameters.AddWithValue("@tipodoc", tipodoc);
                cmd_altro.Parameters.AddWithValue("@codice_iva", codice_iva);
                cmd_altro.ExecuteNonQuery();

                // The goods left the other shop, not this one.
                cmd_altro.CommandText = "update magazzino set disponibilita=disponibilita-@quantita where codice=@codice";
                // This update reuses the @quantita and @codice values already set for the insert
                // above.
                cmd_altro.ExecuteNonQuery();
                // The first shop gets the quantity back, and the moved line is deleted by the sale
                // id and its original riga, as one command of two statements.
                cmd_centro.CommandText = "update magazzino set disponibilita=disponibilita+@quantita where codice=@codice;delete from vendite where id=@id and riga=@riga";
                cmd_centro.Parameters.Clear();
                cmd_centro.Parameters.AddWithValue("@quantita", r["quantita"]);
                cmd_centro.Parameters.AddWithValue("@codice", r["codice"]);
                cmd_centro.Parameters.AddWithValue("@id", id);
                cmd_centro.Parameters.AddWithValue("@riga", r["riga"]);
                cmd_centro.ExecuteNonQuery();
            }
            conn_altro.Dispose();
            conn_centro.Dispose();
            return nuovo_id;
        }
    }
}
