using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class operatori
    {
        public string id = "";
        public string nome = "";
        public string cognome = "";
        public DataTable carica_tabella_daticentri_abilitati(string idoperatore, bool tutti, ref DataTable reti) { throw new NotImplementedException(); }
    }
}
