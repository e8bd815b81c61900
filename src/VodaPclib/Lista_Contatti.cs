using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib
{
    public class Lista_Contatti
    {
        public Lista_Contatti(string ip, DataTable elenco_negozi, DataTable dt_ragsoc) { throw new NotImplementedException(); }
        public DataTable getContattiEstratti(string idlista) { throw new NotImplementedException(); }
    }
}
