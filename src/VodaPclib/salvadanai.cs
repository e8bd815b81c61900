using System;
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// Piggy banks: a prize for each unit of an article that a shop sells in their days.
    /// </summary>
    public class salvadanai
    {
        string ip = "";
        DataTable elenco_negozi;

        public salvadanai(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// The shop's piggy banks overlapping dal..al (only those valid today when attivi), with the
        /// units of their article sold in those days (by id_dipendente when over 0) and the prize.
        /// </summary>
        public DataSet dammi_dati_pervisualizzazione_pdv(int codicemagazzino, int id_dipendente, string dal, string al, bool attivi)
        {
            DateTime inizio = Convert.ToDateTime(dal).Date, fine = Convert.ToDateTime(al).Date;
            DataTable dt = DB_Utility.leggi("SALVADANAI", "npuntocassa", ip, "select s.*,d.nomecentro from salvadanai as s join daticentri as d on d.numcodice=s.idcentro " +
                "where s.idcentro=@idcentro and s.dal<=@al and s.al>=@dal and (@attivi=0 or curdate() between s.dal and s.al) order by s.id",
                "@idcentro", codicemagazzino, "@dal", inizio, "@al", fine, "@attivi", attivi ? 1 : 0);
            dt.Columns.Add("venduti", typeof(int));
            dt.Columns.Add("maturato", typeof(decimal));
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(codicemagazzino.ToString());
            foreach (DataRow r in dt.Rows)
            {
                r["venduti"] = Convert.ToInt32(DB_Utility.valore(centro.nomedb, centro.ip, "select coalesce(sum(quantita),0) from vendite " +
                    "where codice=@codice and date(data) between @dal and @al and (@iddipendente=0 or idoperatore=@iddipendente)",
                    "@codice", r["codice"], "@dal", inizio, "@al", fine, "@iddipendente", id_dipendente));
                r["maturato"] = Convert.ToDecimal(r["premio"]) * (int)r["venduti"];
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
