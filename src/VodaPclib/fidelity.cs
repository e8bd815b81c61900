using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class fidelity
    {
        public fidelity(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public string dammi_fidelitycard() { throw new NotImplementedException(); }
    }
}
