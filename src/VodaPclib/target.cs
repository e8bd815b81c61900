using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class target
    {
        public target(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public DataTable target_2 { get { throw new NotImplementedException(); } }
        public DataSet getAvanzamentoTarget_sudata(string magazzino, string dal, string al, string id_target, string codice_target, string inizio_target, string fine_target, bool avanzamento_dipendenti) { throw new NotImplementedException(); }
    }
}
