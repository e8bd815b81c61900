using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class Jit
    {
        public Jit(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public DataTable dammi_jit_daaltripdv(string dal, string al, int codice_pdv) { throw new NotImplementedException(); }
    }
}
