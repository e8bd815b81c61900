using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VodaPclib
{
    /// <summary>
    /// Gift cards in the central database; a card's balance is the sum of its movements.
    /// </summary>
    public class giftCard
    {
        string ip = "";
        DataTable elenco_negozi;

        public giftCard(string ip, DataTable elenco_negozi, DataTable dt_ragsoc)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        object valore_sql(string sql, string idgiftcard, params object[] parametri)
        {
            return DB_Utility.valore("npuntocassa", ip, sql, parametri.Concat(new object[] { "@id", idgiftcard }).ToArray());
        }

        int esegui(string sql, string idgiftcard, params object[] parametri)
        {
            return DB_Utility.esegui("npuntocassa", ip, sql, parametri.Concat(new object[] { "@id", idgiftcard }).ToArray());
        }

        bool attiva(string idgiftcard)
        {
            return Convert.ToInt32(valore_sql("select count(*) from giftcard where id=@id and attiva=1", idgiftcard)) > 0;
        }

        /// <summary>
        /// The shop code followed by a running number, the first one not yet in giftcard.
        /// </summary>
        public string genera_idGiftCard(string idcentro, int numero)
        {
            int progressivo = Convert.ToInt32(valore_sql("select count(*) from giftcard where idcentro=@idcentro", "", "@idcentro", idcentro)) + numero;
            string id = idcentro + progressivo.ToString("000000");
            while (Convert.ToInt32(valore_sql("select count(*) from giftcard where id=@id", id)) > 0)
                id = idcentro + (++progressivo).ToString("000000");
            return id;
        }

        /// <summary>
        /// Loads the cards, inactive, worth the price of article codice in shop idcentro.
        /// </summary>
        public void salva_carico_giftcard(string idcentro, string codice, List<string> idgifts, string idoperatore, string operatore)
        {
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro);
            decimal valore = Convert.ToDecimal(DB_Utility.valore(centro.nomedb, centro.ip, "select prezzo from articolo where codice=@codice", "@codice", codice));
            foreach (string id in idgifts)
                esegui("insert into giftcard(id,idcentro,codice,valore,attiva,data_carico,idoperatore,operatore) values(@id,@idcentro,@codice,@valore,0,now(),@idoperatore,@operatore)", id,
                    "@idcentro", idcentro, "@codice", codice, "@valore", valore, "@idoperatore", idoperatore, "@operatore", operatore);
        }

        public bool giftcard_vendibile(string idgiftcard)
        {
            return Convert.ToInt32(valore_sql("select count(*) from giftcard where id=@id and attiva=0", idgiftcard)) > 0;
        }

        /// <summary>
        /// Activates a sellable card with its sale and loads its value as the first movement.
        /// </summary>
        public bool attiva_giftcard(string idgiftcard, int id_vendita, int idcentro)
        {
            if (!giftcard_vendibile(idgiftcard)) return false;
            esegui("update giftcard set attiva=1,id_vendita=@id_vendita,idcentro_vendita=@idcentro,data_attivazione=now() where id=@id;" +
                "insert into giftcard_movimenti(idgiftcard,data,importo,idcentro,id_vendita) select id,now(),valore,@idcentro,@id_vendita from giftcard where id=@id", idgiftcard,
                "@id_vendita", id_vendita, "@idcentro", idcentro);
            return true;
        }

        /// <summary>
        /// The balance, -1 for an unknown or inactive card.
        /// </summary>
        public decimal dammi_saldo_giftcard(string idgiftcard)
        {
            if (!attiva(idgiftcard)) return -1;
            return Convert.ToDecimal(valore_sql("select coalesce(sum(importo),0) from giftcard_movimenti where idgiftcard=@id", idgiftcard));
        }

        public DataTable dammi_movimenti(string idgiftcard)
        {
            return DB_Utility.leggi("MOVIMENTI", "npuntocassa", ip, "select * from giftcard_movimenti where idgiftcard=@id order by id", "@id", idgiftcard);
        }

        /// <summary>
        /// -3 inactive card, 0 when valore is over the balance, else 1, or -1 when the card is
        /// left empty.
        /// </summary>
        public int spendi_giftcard(string idgiftcard, decimal valore, int idcentro)
        {
            // A balance below 0 is dammi_saldo_giftcard's answer for an inactive card.
            decimal saldo = dammi_saldo_giftcard(idgiftcard);
            if (saldo < 0) return -3;
            if (valore > saldo) return 0;
            esegui("insert into giftcard_movimenti(idgiftcard,data,importo,idcentro) values(@id,now(),@importo,@idcentro)", idgiftcard, "@importo", -valore, "@idcentro", idcentro);
            return saldo - valore == 0 ? -1 : 1;
        }

        public int aggiorna_vendita_giftcard(string idgiftcard, int idmovimento_gift, int id_vendita)
        {
            if (!attiva(idgiftcard)) return -3;
            return esegui("update giftcard_movimenti set id_vendita=@id_vendita where id=@idmovimento and idgiftcard=@id", idgiftcard,
                "@id_vendita", id_vendita, "@idmovimento", idmovimento_gift) > 0 ? 1 : 0;
        }

        /// <summary>
        /// Gives back what the card paid in sale id_vendita of shop idcentro.
        /// </summary>
        public bool ripristino_credito_giftcard(string idgiftcard, int id_vendita, int idcentro)
        {
            return esegui("delete from giftcard_movimenti where idgiftcard=@id and id_vendita=@id_vendita and idcentro=@idcentro and importo<0", idgiftcard,
                "@id_vendita", id_vendita, "@idcentro", idcentro) > 0;
        }

        /// <summary>
        /// An active card becomes sellable again, without movements.
        /// </summary>
        public bool annulla_attivazione_giftcard(string idgiftcard, int idoperatore, string operatore)
        {
            if (!attiva(idgiftcard)) return false;
            esegui("update giftcard set attiva=0,id_vendita=null,idcentro_vendita=null,data_attivazione=null,idoperatore_annulla=@idoperatore,operatore_annulla=@operatore,data_annullamento=now() where id=@id;" +
                "delete from giftcard_movimenti where idgiftcard=@id", idgiftcard, "@idoperatore", idoperatore, "@operatore", operatore);
            return true;
        }
    }
}
