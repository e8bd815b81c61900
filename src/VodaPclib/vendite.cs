using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class vendite
    {
        public vendite(string ip, DataTable elenco_negozi) { throw new NotImplementedException(); }
        public DataSet dammi_vendite_perapp(string data, int idcentro, string idoperatore) { throw new NotImplementedException(); }
        public void modifica_operatore_vendita(string idcentro, string id, string idoperatore_vecchio, string operatore_vecchio, string idoperatore_nuovo, string operatore_nuovo, string idoperatore_modifica, string operatore_modifica) { throw new NotImplementedException(); }
    }
}
