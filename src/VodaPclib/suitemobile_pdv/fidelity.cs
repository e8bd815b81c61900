/*
 * Lists the contact lists from which a contact was extracted, read from the npuntocassa database
 * at the host given to the constructor.
 */
using System.Data;

namespace VodaPclib.suitemobile_pdv
{
    public class fidelity
    {
        string ip = "";

        public fidelity(string ip, string nomedb)
        {
            this.ip = ip;
        }

        /// <summary>
        /// The contact lists that extracted the contact.
        /// </summary>
        public DataTable get_lista_by_cliente(string idcontatto, string idcentro_contatto, string dal, string al)
        {
            // Each list is joined to its extraction rows, so a list appears once per extraction
            // row of the contact; the newest list comes first by l.data.
            return DB_Utility.leggi("LISTE", "npuntocassa", ip, "select l.* from liste_contatti as l join liste_contatti_estratti as e on e.idlista=l.id " +
                "where e.idcontatto=@idcontatto and e.idcentro_contatto=@idcentro_contatto order by l.data desc",
                "@idcontatto", idcontatto, "@idcentro_contatto", idcentro_contatto);
        }
    }
}
