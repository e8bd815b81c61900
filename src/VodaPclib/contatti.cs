/*
 * Updates and reads the central contacts, keyed by the pair of contact id and shop, and gathers a
 * contact's sales from every shop's database.
 */
using System;
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// The chain's contacts (central contatti) and what they did in the shops.
    /// </summary>
    public class contatti
    {
        string ip = "";

        public contatti(string ip)
        {
            this.ip = ip;
        }

        /// <summary>
        /// Empty dates become NULL; false when the contact doesn't exist.
        /// </summary>
        public bool aggiorna_contatto(string id, string idcentro, string cf, string nome, string cognome, string cell, string email, int abilita_sms, int abilita_mail, string data_ricontatto, string note, int stato_privacy, string data_privacy)
        {
            // Every field is overwritten, not just the ones that changed; the two date strings go
            // through data_o_null.
            return DB_Utility.esegui("npuntocassa", ip, "update contatti set cf=@cf,nome=@nome,cognome=@cognome,cellulare=@cell,email=@email,abilita_sms=@abilita_sms,abilita_mail=@abilita_mail," +
                "data_ricontatto=@data_ricontatto,note=@note,stato_privacy=@stato_privacy,data_privacy=@data_privacy where id=@id and idcentro=@idcentro",
                "@cf", cf, "@nome", nome, "@cognome", cognome, "@cell", cell, "@email", email, "@abilita_sms", abilita_sms, "@abilita_mail", abilita_mail,
                "@data_ricontatto", data_o_null(data_ricontatto), "@note", note, "@stato_privacy", stato_privacy, "@data_privacy", data_o_null(data_privacy),
                "@id", id, "@idcentro", idcentro) > 0;
        }

        static object data_o_null(string data)
        {
            // Null and "" both give DBNull; any other text is parsed by Convert.ToDateTime, which
            // throws when it isn't a date.
            return (data ?? "").Equals("") ? (object)DBNull.Value : Convert.ToDateTime(data);
        }

        /// <summary>
        /// The sold lines of every shop for the contact or, when numtel is given, that phone number.
        /// </summary>
        public DataTable dammi_vendite_contatto(string idcontatto, string idcentro_contatto, string numtel)
        {
            DataTable dt = new DataTable("VENDITE");
            // The whole shop list is read on each call and every shop's vendite is queried in
            // turn, each row carrying its shop's name. When numtel is null or "", lines are
            // matched by contact id and shop; otherwise they are matched only by cellulare,
            // whatever the contact.
            foreach (DataRow negozio in new DB_Utility(ip).dammi_elenco_negozi_ByRagsoc("", null).Rows)
                dt.Merge(DB_Utility.leggi("VENDITE", negozio["nomedb"] + "", negozio["iplocal"] + "",
                    "select @nomecentro as nomecentro,v.* from vendite as v where (@numtel='' and idcontatto=@idcontatto and idcentro_contatto=@idcentro_contatto) or (@numtel<>'' and cellulare=@numtel) order by data",
                    "@nomecentro", negozio["nomecentro"] + "", "@numtel", numtel ?? "", "@idcontatto", idcontatto, "@idcentro_contatto", idcentro_contatto));
            // Rows are sorted by date within each shop, not across shops, since each shop's block
            // is appended in list order.
            return dt;
        }

        public DataTable dammi_storico_contatto(string idcontatto, string idcentro_contatto)
        {
            // Newest history rows come first.
            return DB_Utility.leggi("STORICO", "npuntocassa", ip, "select * from storico_contatti where idcontatto=@idcontatto and idcentro_contatto=@idcentro_contatto order by data desc",
                "@idcontatto", idcontatto, "@idcentro_contatto", idcentro_contatto);
        }
    }
}
