using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class articolo
    {
        public articolo(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public int salva_articolo_ritirousato(string idcentro, string codart, string descrizione, string iva_a, string iva_v, double prezzo, string idgruppo, string gruppo, string con_imei) { throw new NotImplementedException(); }
    }
}
