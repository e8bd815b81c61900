using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class trasferimento
    {
        public string numero = "";
        public trasferimento(string ip, DataTable elenco_negozi, daticentri da, daticentri a) { throw new NotImplementedException(); }
        public void genera_trasferimento_daprenotazione(string id) { throw new NotImplementedException(); }
        public DataTable dammi_imei_trasferimento(string idordine, string idcentro_ordine) { throw new NotImplementedException(); }
    }
}
