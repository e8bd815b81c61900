using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class Suitemobile_APP
    {
        public Suitemobile_APP(string host, string porta) { throw new NotImplementedException(); }
        public operatori login_operatore(string user, string password) { throw new NotImplementedException(); }
        public DataTable elenco_pdv(string idoperatore) { throw new NotImplementedException(); }
        public DataTable dammi_incasso(string idoperatore, string data) { throw new NotImplementedException(); }
        public DataSet dammi_incassato_negozi_perclassificazione(DataTable pdv, string data) { throw new NotImplementedException(); }
        public DataSet dammi_salvadanaivendite(string dal, string al, DataTable pdv) { throw new NotImplementedException(); }
        public DataTable dammi_appuntamenti_negozio(string idcentro, string dal, string al, string idcontatto, string idcentro_contatto, int lavorati) { throw new NotImplementedException(); }
        public DataTable dammi_richieste_trasferimento(string idoperatore) { throw new NotImplementedException(); }
        public DataTable dammi_dettagli_richiestatrasferimento(string idrichiesta, string idoperatore, string idcentro, string idcentro_destinazione) { throw new NotImplementedException(); }
        public bool sblocca_richiesta_trasferimento(string idrichiesta, string idcentro, string idoperatore, string operatore, string note) { throw new NotImplementedException(); }
        public string annulla_richiesta_trasferimento(string idrichiesta, string idcentro, string idoperatore) { throw new NotImplementedException(); }
    }
}
