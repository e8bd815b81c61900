using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class giftCard
    {
        public giftCard(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public string genera_idGiftCard(string idcentro, int numero) { throw new NotImplementedException(); }
        public void salva_carico_giftcard(string idcentro, string codice, List<string> idgifts, string idoperatore, string operatore) { throw new NotImplementedException(); }
        public bool giftcard_vendibile(string idgiftcard) { throw new NotImplementedException(); }
        public bool attiva_giftcard(string idgiftcard, int id_vendita, int idcentro) { throw new NotImplementedException(); }
        public decimal dammi_saldo_giftcard(string idgiftcard) { throw new NotImplementedException(); }
        public DataTable dammi_movimenti(string idgiftcard) { throw new NotImplementedException(); }
        public int spendi_giftcard(string idgiftcard, decimal valore, int idcentro) { throw new NotImplementedException(); }
        public int aggiorna_vendita_giftcard(string idgiftcard, int idmovimento_gift, int id_vendita) { throw new NotImplementedException(); }
        public bool ripristino_credito_giftcard(string idgiftcard, int id_vendita, int idcentro) { throw new NotImplementedException(); }
        public bool annulla_attivazione_giftcard(string idgiftcard, int idoperatore, string operatore) { throw new NotImplementedException(); }
    }
}
