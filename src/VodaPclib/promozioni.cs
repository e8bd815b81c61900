using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class promozioni
    {
        public promozioni(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public DataTable dammi_promozioniattive_cliente(string idcontatto, string idcentro_contatto, string cellulare, string cf, string fidelity_card) { throw new NotImplementedException(); }
    }
}
