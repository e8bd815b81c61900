/*
 * Registers a trade-in article in one shop's own database, with the shop found in the shop list by
 * its code.
 */
using System;
using System.Data;

namespace VodaPclib
{
    public class articolo
    {
        string ip = "";
        DataTable elenco_negozi;

        public articolo(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// Adds the trade-in article to shop idcentro: 1, or 0 when its code is already there.
        /// </summary>
        public int salva_articolo_ritirousato(string idcentro, string codart, string descrizione, string iva_a, string iva_v, double prezzo, string idgruppo, string gruppo, string con_imei)
        {
            // The code is looked up in the list given to the constructor; with a duplicated code
            // the last matching row gives the database and address.
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro);
            // The insert selects from dual under not exists, so a code already present inserts no
            // row and gives 0, while a new code gives 1.
            return DB_Utility.esegui(centro.nomedb, centro.ip, "insert into articolo(codice,descrizione,iva_acquisto,iva_vendita,prezzo,idgruppo,gruppo,con_imei) " +
                "select @codice,@descrizione,@iva_a,@iva_v,@prezzo,@idgruppo,@gruppo,@con_imei from dual where not exists (select 1 from articolo where codice=@codice)", "@codice", codart, "@descrizione", descrizione, "@iva_a", iva_a,
                "@iva_v", iva_v, "@prezzo", prezzo, "@idgruppo", idgruppo, "@gruppo", gruppo, "@con_imei", con_imei) > 0 ? 1 : 0;
        }
    }
}
