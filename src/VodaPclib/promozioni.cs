/*
 * Reads a contact's promotions from the npuntocassa database at the host given to the constructor,
 * keeping only those whose dal..al range contains today.
 */
using System.Data;

namespace VodaPclib
{
    public class promozioni
    {
        string ip = "";

        public promozioni(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
        }

        /// <summary>
        /// The contact's promotions valid today.
        /// </summary>
        public DataTable dammi_promozioniattive_cliente(string idcontatto, string idcentro_contatto, string cellulare, string cf, string fidelity_card)
        {
            // The contact is matched on both idcontatto and idcentro_contatto, so the same id at
            // another shop finds nothing; rows are ordered by promotion id.
            return DB_Utility.leggi("PROMOZIONI", "npuntocassa", ip, "select p.* from promozioni as p join promozioni_contatti as pc on pc.idpromozione=p.id " +
                "where pc.idcontatto=@idcontatto and pc.idcentro_contatto=@idcentro_contatto and curdate() between p.dal and p.al order by p.id",
                "@idcontatto", idcontatto, "@idcentro_contatto", idcentro_contatto);
        }
    }
}
