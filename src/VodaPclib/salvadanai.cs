using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class salvadanai
    {
        public salvadanai(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public DataSet dammi_dati_pervisualizzazione_pdv(int codicemagazzino, int id_dipendente, string dal, string al, bool attivi) { throw new NotImplementedException(); }
    }
}
