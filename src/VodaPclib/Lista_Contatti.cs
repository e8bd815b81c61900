/*
 * Reads from the central database the contacts that one contact list extracted.
 */
using System.Data;

namespace VodaPclib
{
    public class Lista_Contatti
    {
        string ip = "";

        public Lista_Contatti(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
        }

        /// <summary>
        /// The contacts that list idlista extracted.
        /// </summary>
        public DataTable getContattiEstratti(string idlista)
        {
            // The join matches both idcontatto and idcentro_contatto, so a contact is the pair of
            // its id and its shop; rows come sorted by surname, then name.
            return DB_Utility.leggi("CONTATTI", "npuntocassa", ip, "select c.* from contatti as c join liste_contatti_estratti as e on e.idcontatto=c.id and e.idcentro_contatto=c.idcentro " +
                "where e.idlista=@idlista order by c.cognome,c.nome", "@idlista", idlista);
        }
    }
}
