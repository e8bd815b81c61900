/*
 * Answers the operators' app from the central npuntocassa database at one address and, for
 * per-shop figures, from each shop's own database found through the shop list. The takings methods
 * loop over the operator's shops or over a given shop table and merge one result per shop into a
 * single table. Transfer requests go from open (stato 0) to worked (1) or cancelled (-1), and each
 * update applies only while the request is still open.
 */
using System;
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// What the operators' app asks: its login, the shops of the operator's networks and their
    /// day, piggy banks, appointments and transfer requests.
    /// </summary>
    public class Suitemobile_APP
    {
        string ip = "";

        public Suitemobile_APP(string host, string porta)
        {
            // Host and port are joined into the single address that every query here uses, e.g.
            // "host" and "3306" give "host:3306".
            ip = host + ":" + porta;
        }

        public operatori login_operatore(string user, string password)
        {
            DataTable dt = DB_Utility.leggi("OPERATORI", "npuntocassa", ip, "select id,nome,cognome from operatori where utente=@utente and password=@password",
                "@utente", user, "@password", password);
            // A wrong user or password gives null; with several matching rows the first one wins.
            if (dt.Rows.Count == 0) return null;
            return new operatori { id = dt.Rows[0]["id"] + "", nome = dt.Rows[0]["nome"] + "", cognome = dt.Rows[0]["cognome"] + "" };
        }

        public DataTable elenco_pdv(string idoperatore)
        {
            DataTable reti = new DataTable();
            return new operatori { ip = ip }.carica_tabella_daticentri_abilitati(idoperatore, false, ref reti);
        }

        /// <summary>
        /// Per shop of the operator: the sales of that day and their takings.
        /// </summary>
        public DataTable dammi_incasso(string idoperatore, string data)
        {
            DataTable dt = new DataTable("INCASSO");
            // Each shop is read in its own database, with its code and name echoed as constants so
            // the merged rows can be told apart. With no group by, a shop with no sales that day
            // still gives one row with 0 and 0. With no catch here, a shop that can't be reached
            // ends the whole call.
            foreach (DataRow pdv in elenco_pdv(idoperatore).Rows)
                dt.Merge(DB_Utility.leggi("INCASSO", pdv["nomedb"] + "", pdv["iplocal"] + "", "select @numcodice as numcodice,@nomecentro as nomecentro," +
                    "count(distinct id) as vendite,coalesce(sum(quantita*prezzo),0) as incasso from vendite where date(data)=@data",
                    "@numcodice", pdv["numcodice"] + "", "@nomecentro", pdv["nomecentro"] + "", "@data", Convert.ToDateTime(data).Date));
            // Merge without a primary key appends, so there is one row per shop of the operator.
            return dt;
        }

        /// <summary>
        /// Per shop of pdv and classificazione: the takings of that day.
        /// </summary>
        public DataSet dammi_incassato_negozi_perclassificazione(DataTable pdv, string data)
        {
            DataTable dt = new DataTable("INCASSATO");
            // Grouping by classificazione means a shop with no sales that day adds no rows, and a
            // shop selling in three classes adds three.
            foreach (DataRow negozio in pdv.Rows)
                dt.Merge(DB_Utility.leggi("INCASSATO", negozio["nomedb"] + "", negozio["iplocal"] + "", "select @numcodice as numcodice,@nomecentro as nomecentro," +
                    "classificazione,coalesce(sum(quantita*prezzo),0) as incasso from vendite where date(data)=@data group by classificazione order by classificazione",
                    "@numcodice", negozio["numcodice"] + "", "@nomecentro", negozio["nomecentro"] + "", "@data", Convert.ToDateTime(data).Date));
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        public DataSet dammi_salvadanaivendite(string dal, string al, DataTable pdv)
        {
            // The whole shop list (an empty ragsoc means every company) is read once and given to
            // salvadanai as both of its tables.
            DataTable elenco = new DB_Utility(ip).dammi_elenco_negozi_ByRagsoc("", null);
            DataSet ds = new DataSet();
            // Each shop's DataSet is merged into one, so tables with the same name gather the rows
            // of all shops.
            foreach (DataRow negozio in pdv.Rows)
                ds.Merge(new salvadanai(ip, elenco, elenco).dammi_dati_pervisualizzazione_pdv(Convert.ToInt32(negozio["numcodice"]), 0, dal, al, false));
            return ds;
        }

        /// <summary>
        /// The shop's appointments in dal..al with lavorato = lavorati; only the contact's when
        /// idcontatto is given.
        /// </summary>
        public DataTable dammi_appuntamenti_negozio(string idcentro, string dal, string al, string idcontatto, string idcentro_contatto, int lavorati)
        {
            // A null idcontatto becomes "" and turns the contact filter off; otherwise both the
            // contact id and its shop must match. Dates compare on their day, both ends included.
            return DB_Utility.leggi("APPUNTAMENTI", "npuntocassa", ip, "select a.*,c.nome,c.cognome,c.cellulare from appuntamenti as a " +
                "left join contatti as c on c.id=a.idcontatto and c.idcentro=a.idcentro_contatto where a.idcentro=@idcentro and date(a.data) between @dal and @al " +
                "and a.lavorato=@lavorati and (@idcontatto='' or (a.idcontatto=@idcontatto and a.idcentro_contatto=@idcentro_contatto)) order by a.data",
                "@idcentro", idcentro, "@dal", Convert.ToDateTime(dal).Date, "@al", Convert.ToDateTime(al).Date, "@lavorati", lavorati,
                "@idcontatto", idcontatto ?? "", "@idcentro_contatto", idcentro_contatto);
        }

        /// <summary>
        /// The open requests to or from the operator's shops.
        /// </summary>
        public DataTable dammi_richieste_trasferimento(string idoperatore)
        {
            // A request is listed when its origin or destination shop belongs to a company of one
            // of the operator's networks in operatori_reti; stato 0 keeps only open ones.
            return DB_Utility.leggi("RICHIESTE", "npuntocassa", ip, "select r.* from richieste_trasferimento as r where r.stato=0 and exists (select 1 from daticentri as d " +
                "join operatori_reti as o on o.ragionesociale=d.ragionesociale where o.idoperatore=@idoperatore and d.numcodice in (r.idcentro,r.idcentro_destinazione)) order by r.data",
                "@idoperatore", idoperatore);
        }

        /// <summary>
        /// The request's lines, each with the stock of its article in the destination shop.
        /// </summary>
        public DataTable dammi_dettagli_richiestatrasferimento(string idrichiesta, string idoperatore, string idcentro, string idcentro_destinazione)
        {
            DataTable dt = DB_Utility.leggi("DETTAGLI", "npuntocassa", ip, "select * from richieste_trasferimento_righe where idrichiesta=@idrichiesta and idcentro=@idcentro",
                "@idrichiesta", idrichiesta, "@idcentro", idcentro);
            dt.Columns.Add("disponibilita", typeof(int));
            // The destination shop is looked up in the whole shop list; an unknown code leaves its
            // nomedb and ip empty.
            daticentri destinazione = new daticentri(new DB_Utility(ip).dammi_elenco_negozi_ByRagsoc("", null));
            destinazione.caricaMagazzinoPercodice(idcentro_destinazione);
            // Stock is summed over all magazzino rows of the line's code in the destination shop,
            // 0 when there are none; this is one query per line.
            foreach (DataRow r in dt.Rows)
                r["disponibilita"] = Convert.ToInt32(DB_Utility.valore(destinazione.nomedb, destinazione.ip,
                    "select coalesce(sum(disponibilita),0) from magazzino where codice=@codice", "@codice", r["codice"]));
            return dt;
        }

        public bool sblocca_richiesta_trasferimento(string idrichiesta, string idcentro, string idoperatore, string operatore, string note)
        {
            // The stato=0 guard makes the unlock happen once: a missing request, or one already
            // worked, changes no row and gives false.
            return DB_Utility.esegui("npuntocassa", ip, "update richieste_trasferimento set stato=1,note=@note,idoperatore_lavora=@idoperatore,operatore_lavora=@operatore," +
                "data_lavorazione=now() where id=@idrichiesta and idcentro=@idcentro and stato=0",
                "@note", note, "@idoperatore", idoperatore, "@operatore", operatore, "@idrichiesta", idrichiesta, "@idcentro", idcentro) > 0;
        }

        /// <summary>
        /// "" when the open request is cancelled, else why not.
        /// </summary>
        public string annulla_richiesta_trasferimento(string idrichiesta, string idcentro, string idoperatore)
        {
            int righe = DB_Utility.esegui("npuntocassa", ip, "update richieste_trasferimento set stato=-1,idoperatore_lavora=@idoperatore,data_lavorazione=now() " +
                "where id=@idrichiesta and idcentro=@idcentro and stato=0", "@idoperatore", idoperatore, "@idrichiesta", idrichiesta, "@idcentro", idcentro);
            // Same guard as the unlock, moving stato to -1; the message is the only sign of
            // failure, and "" means done.
            return righe > 0 ? "" : "RICHIESTA NON TROVATA O GIA' LAVORATA";
        }
    }
}
