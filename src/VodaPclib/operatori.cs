using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// An operator of the operators' app; the networks (ragionesociale) it may see are in
    /// operatori_reti.
    /// </summary>
    public class operatori
    {
        public string id = "";
        public string nome = "";
        public string cognome = "";
        internal string ip = "localhost";

        /// <summary>
        /// Fills reti with the operator's networks and returns the shops of those networks.
        /// </summary>
        public DataTable carica_tabella_daticentri_abilitati(string idoperatore, bool tutti, ref DataTable reti)
        {
            reti = DB_Utility.leggi("RETI", "npuntocassa", ip, "select * from operatori_reti where idoperatore=@idoperatore", "@idoperatore", idoperatore);
            return DB_Utility.leggi("PDV", "npuntocassa", ip, "select d.* from daticentri as d join operatori_reti as r on r.ragionesociale=d.ragionesociale " +
                "where r.idoperatore=@idoperatore order by d.numcodice", "@idoperatore", idoperatore);
        }
    }
}
