/*
 * Reads and changes sold lines in one shop's database. Each call finds the shop's database name
 * and host by looking its code up in the shop list given at construction. One call returns a day's
 * lines, for every operator or for one. The other moves a sale to another operator and logs the
 * change in the same SQL batch.
 */
using System;
using System.Data;

namespace VodaPclib
{
    /// <summary>
    /// The sold lines of a shop's database.
    /// </summary>
    public class vendite
    {
        string ip = "";
        DataTable elenco_negozi;

        public vendite(string ip, DataTable elenco_negozi)
        {
            this.ip = ip;
            this.elenco_negozi = elenco_negozi;
        }

        /// <summary>
        /// That day's sold lines of the shop with their payment; one operator's when idoperatore
        /// is given.
        /// </summary>
        public DataSet dammi_vendite_perapp(string data, int idcentro, string idoperatore)
        {
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro.ToString());
            DataSet ds = new DataSet();
            // An empty idoperatore, with null turned into empty first, makes the first test true
            // and returns every operator's lines; rows come ordered by sale id, then line number.
            ds.Tables.Add(DB_Utility.leggi("VENDITE", centro.nomedb, centro.ip, "select * from vendite where date(data)=@data and (@idoperatore='' or idoperatore=@idoperatore) order by id,riga",
                "@data", Convert.ToDateTime(data).Date, "@idoperatore", idoperatore ?? ""));
            return ds;
        }

        /// <summary>
        /// Sale id passes from the old operator to the new one; who did it is logged.
        /// </summary>
        public void modifica_operatore_vendita(string idcentro, string id, string idoperatore_vecchio, string operatore_vecchio, string idoperatore_nuovo, string operatore_nuovo, string idoperatore_modifica, string operatore_modifica)
        {
            daticentri centro = new daticentri(elenco_negozi);
            centro.caricaMagazzinoPercodice(idcentro);
            // The update matches only while the sale still belongs to the old operator.
            // row_count() then tells the insert whether anything changed, so the log row is
            // written only in that case. Every line with that sale id changes, but only one log
            // row is written. A second identical call matches nothing, because the sale now has
            // the new operator, and logs nothing.
            DB_Utility.esegui(centro.nomedb, centro.ip, "update vendite set idoperatore=@idoperatore_nuovo,operatore=@operatore_nuovo where id=@id and idoperatore=@idoperatore_vecchio;" +
                "insert into log_modifiche_operatore(idvendita,idoperatore_vecchio,operatore_vecchio,idoperatore_nuovo,operatore_nuovo,idoperatore_modifica,operatore_modifica,data) " +
                "select @id,@idoperatore_vecchio,@operatore_vecchio,@idoperatore_nuovo,@operatore_nuovo,@idoperatore_modifica,@operatore_modifica,now() from dual where row_count()>0",
                "@id", id, "@idoperatore_vecchio", idoperatore_vecchio, "@operatore_vecchio", operatore_vecchio, "@idoperatore_nuovo", idoperatore_nuovo,
                "@operatore_nuovo", operatore_nuovo, "@idoperatore_modifica", idoperatore_modifica, "@operatore_modifica", operatore_modifica);
        }
    }
}
