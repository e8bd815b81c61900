using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class UtilityServer
    {
        public UtilityServer(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public int trasferimento_Vendita_altropdv(string id, string idcentro, List<string> elenco_articoli, string idcentro_altropdv, string idoperatore, string operatore, string codice_iva, string tipodoc) { throw new NotImplementedException(); }
    }
}
