using System;
using System.Collections.Generic;
using System.Data;

namespace VodaPclib.suitemobile_pdv
{
    public class fidelity
    {
        public fidelity(string ip, string nomedb) { throw new NotImplementedException(); }
        public DataTable get_lista_by_cliente(string idcontatto, string idcentro_contatto, string dal, string al) { throw new NotImplementedException(); }
    }
}
