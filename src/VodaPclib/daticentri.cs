/*
 * Finds a shop by its code in a shop list and keeps where its database lives: its database name,
 * its local address and its remote address.
 */
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// One shop of the list: where its database and its own server are.
    /// </summary>
    public class daticentri
    {
        DataTable elenco_negozi;
        public string numcodice = "";
        public string nomedb = "";
        public string ip = "";
        public string ip_remoto = "";

        public daticentri(DataTable elenco_negozi)
        {
            this.elenco_negozi = elenco_negozi;
        }

        public void caricaMagazzinoPercodice(string codice)
        {
            // The fields are cleared first, so an unknown code leaves all four empty rather than
            // holding the previous shop's values; with a duplicated code the last matching row
            // wins.
            numcodice = nomedb = ip = ip_remoto = "";
            foreach (DataRow r in elenco_negozi.Rows)
                if ((r["numcodice"] + "").Equals(codice))
                {
                    numcodice = codice;
                    nomedb = r["nomedb"] + "";
                    ip = r["iplocal"] + "";
                    ip_remoto = r["ipremoto"] + "";
                }
        }
    }
}
